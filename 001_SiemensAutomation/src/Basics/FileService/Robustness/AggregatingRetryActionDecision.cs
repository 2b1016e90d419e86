/*
 * Lets several retry decisions act as one IRetryActionDecision, passing each the same path and
 * caught exception until one of them gives an answer.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Asks its decisions in order; the first that does not rethrow decides. If all rethrow, the
    /// exception is rethrown.
    /// </summary>
    internal class AggregatingRetryActionDecision : IRetryActionDecision
    {
        /// <summary>
        /// Stored as given and enumerated again on every call, so its order sets priority; an empty
        /// sequence always yields Rethrow.
        /// </summary>
        private readonly IEnumerable<IRetryActionDecision> m_Decisions;

        public AggregatingRetryActionDecision(IEnumerable<IRetryActionDecision> decisions)
        {
            if (decisions == null)
            {
                throw new ArgumentNullException("decisions");
            }

            m_Decisions = decisions;
        }

        RetryActionStrategy IRetryActionDecision.DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException)
        {
            foreach (var decision in m_Decisions)
            {
                var strategy = decision.DecideOnRetryStrategy(affectedPath, caughtException);
                if (strategy != RetryActionStrategy.Rethrow)
                {
                    return strategy;
                }
            }

            return RetryActionStrategy.Rethrow;
        }
    }
}
