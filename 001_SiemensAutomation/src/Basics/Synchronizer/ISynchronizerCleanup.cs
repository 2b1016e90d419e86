namespace Siemens.Automation.Basics.Synchronizer
{
    /// <summary>
    /// Internal interface for thread synchronization.
    /// </summary>
    /// <remarks>
    /// Simplifies replacement of synchronizer.
    /// </remarks>
    internal interface ISynchronizerCleanup
    {
        /// <summary>
        /// De-initializs synchronizer in case the checkpoint done before MessageLoop is reached.
        /// </summary>
        void Cleanup();
    }
}
