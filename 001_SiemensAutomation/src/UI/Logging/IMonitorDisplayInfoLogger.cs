namespace Siemens.Automation.UI.Logging
{
    /// <summary>
    /// Interface to implement a service that logs information about the connected displays.
    /// For each connected display, the geometry (resolution, scaling) and setting are logged.
    /// To retrieve the setting, it is necessary to call an interop method that catches exceptions related to a
    /// broken Nvidia driver on some computers which has the effect that the graphics card is blocked. A try-catch statement is not sufficient to
    /// catch the exception. Thus, it is necessary to call this method from a separate process that can be safely
    /// killed and thus does not block the graphics card.
    /// </summary>
    interface IMonitorDisplayInfoLogger
    {
        /// <summary>
        /// Logs the information about the displays geometry and settings.
        /// </summary>
        void LogDisplayDetails();
    }
}
