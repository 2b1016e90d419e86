namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// What the file system exception handler does after a failed file action.
    /// </summary>
    [InternalUse]
    internal enum RetryActionStrategy
    {
        /// <summary>
        /// The action is tried again.
        /// </summary>
        Retry,

        /// <summary>
        /// The exception is passed on to the caller.
        /// </summary>
        Rethrow,

        /// <summary>
        /// The process is ended.
        /// </summary>
        Terminate
    }
}
