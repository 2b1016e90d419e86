namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Defines the signature of a method that gives a project merger the target of a drag.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The event data.</param>
    public delegate void GetTargetEventHandler(object sender, GetTargetEventArgs e);
}
