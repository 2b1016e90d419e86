/*
 * Decides to retry a failed file operation a limited number of times, sleeping before each retry,
 * and then to rethrow. The remaining count is instance state that only decreases, so one instance
 * shares a single retry budget across all calls made with it.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using System;
    using System.Threading;

    internal class RetryWithFixedCountAndDelayDecision : IRetryActionDecision
    {
        internal static readonly int DefaultRetryCount = 3;
        internal static readonly int DefaultRetryDelay = 10;

        private readonly int m_DelayInMilliseconds;
        private int m_RetryCount;

        public RetryWithFixedCountAndDelayDecision()
            : this(DefaultRetryCount, DefaultRetryDelay)
        {
        }

        public RetryWithFixedCountAndDelayDecision(int retryCount, int retryDelayInMilliseconds)
        {
            if (retryCount <= 0)
            {
                throw new ArgumentOutOfRangeException("retryCount");
            }
            // A zero or negative delay is rejected, just like a zero or negative count.
            if (retryDelayInMilliseconds <= 0)
            {
                throw new ArgumentOutOfRangeException("retryDelayInMilliseconds");
            }

            m_RetryCount = retryCount;
            m_DelayInMilliseconds = retryDelayInMilliseconds;
        }

        RetryActionStrategy IRetryActionDecision.DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException)
        {
            // With the defaults, the first three failures each sleep 10 ms and return Retry. The
            // fourth finds the count at zero and returns Rethrow, giving four attempts in all.
            if (m_RetryCount == 0)
            {
                return RetryActionStrategy.Rethrow;
            }

            m_RetryCount--;
            Thread.Sleep(m_DelayInMilliseconds);
            return RetryActionStrategy.Retry;
        }
    }
}
