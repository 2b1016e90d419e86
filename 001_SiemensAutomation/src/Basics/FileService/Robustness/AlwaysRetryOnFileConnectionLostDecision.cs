namespace Siemens.Automation.Basics.FileService.Robustness
{
    /// <summary>
    /// Retries without asking anyone as long as the connection to the file is lost; any other
    /// cause is rethrown.
    /// </summary>
    internal class AlwaysRetryOnFileConnectionLostDecision : IRetryActionDecision
    {
        RetryActionStrategy IRetryActionDecision.DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException)
        {
            if (caughtException.InnerException is FileConnectionLostException)
            {
                return RetryActionStrategy.Retry;
            }

            return RetryActionStrategy.Rethrow;
        }
    }
}
