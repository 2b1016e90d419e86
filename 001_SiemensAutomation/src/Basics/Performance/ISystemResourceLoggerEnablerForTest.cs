namespace Siemens.Automation.Basics.Performance
{
    /// <summary>
    /// Switches the system resource manager's logging to the event source and off again.
    /// </summary>
    internal interface ISystemResourceLoggerEnablerForTest
    {
        /// <summary>
        /// Forwards the observed figures to the event source.
        /// </summary>
        void ActivateEventSource();

        /// <summary>
        /// Drops the observed figures.
        /// </summary>
        void DeactivateEventSource();
    }
}
