namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Defines the signature of a method that handles a drop on a project merger.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The event data.</param>
    public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);
}
