namespace Siemens.Automation.Basics.GCModeController
{
    /// <summary>
    /// Lets callers request a garbage collection and turn autonomous collection on or off.
    /// </summary>
    [ComponentContracts.PublicUseAttribute]
    public interface IGCModeController
    {
        /// <summary>
        /// Schedules the  garbage collection.
        /// There must not be more Async DLCs as specified by the SchedulerAsyncDLCWaterMark
        /// </summary>
        void ScheduleGarbageCollection();

        /// <summary>
        /// Get/Set acceptance for Autonomous GarbageCollection
        /// </summary>
        bool AutonomousGarbageCollection { get; set; }
    }
}
