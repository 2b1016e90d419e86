namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Handles an event about an HMI object.
    /// </summary>
    public delegate void HmiObjectEventHandler(object sender, HmiObjectEventArgs args);
}
