namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Decides what the file system exception handler does after a failed file action.
    /// </summary>
    [InternalUse]
    internal interface IRetryActionDecision
    {
        /// <summary>
        /// Decides whether the failed action is retried, the exception rethrown or the process ended.
        /// </summary>
        /// <param name="affectedPath">The file path on the file system that was being accessed</param>
        /// <param name="caughtException">The exception that wraps the cause of the failure</param>
        /// <returns>The strategy to follow</returns>
        RetryActionStrategy DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException);
    }
}
