namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This interface is for internal test purposes only
    /// </summary>
    interface IWorkingContextLoggerEnablerForTest
    {
        /// <summary>
        /// Write-only switch that turns event source logging of working contexts on or off.
        /// </summary>
        bool EnableEventSource { set; }
    }
}
