namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics.Multilingual;

    /// <summary>
    /// Factory to create decisions for retries concerning common access problems using the usual user interaction and message boxes
    /// </summary>
    [InternalUse]
    internal static class RetryActionOnCommonAccessProblemsDecisionFactory
    {
        /// <summary>
        /// Creates a <see cref="IRetryActionDecision"/> implementation that will ask the user for prompt user interaction in case a write access denied error,
        /// a lost file connection or a sharing violation occurs.
        /// </summary>
        /// <param name="messageBoxTitle">The title of the message box</param>
        /// <param name="coreTextInMessageBox">The core text in the message box that will NOT be appended by further "AskToTerminateAndRetry" texts</param>
        /// <returns>An ask user decision instance that can be used to log a retry action when trying to recover from file connection lost problems or any other RobustFileServiceException</returns>
        public static IRetryActionDecision CreateAskUserDecision(IWorkingContext viewWorkingContext, MultilingualText messageBoxTitle, MultilingualText coreTextInMessageBox)
        {
            // Each of the three decisions loads the feedback service on its own, so the same
            // service is looked up three times.
            var askUserOnWriteAccessDeniedDecision = RetryActionOnWriteAccessDeniedDecisionFactory.CreateAskUserDecision(viewWorkingContext,
                messageBoxTitle, coreTextInMessageBox);
            var askUserOnFileConnectionLostDecision = RetryActionOnConnectionLostDecisionFactory.CreateAskUserOnFileConnectionLost(viewWorkingContext,
                messageBoxTitle, coreTextInMessageBox);
            var askUserOnSharingViolationDecision = RetryActionOnSharingViolationDecisionFactory.CreateAskUserDecision(viewWorkingContext,
                messageBoxTitle, coreTextInMessageBox);

            // Order matters only if more than one member wants to act; each member rethrows for
            // error kinds it does not own, so at most one of these three asks the user.
            var aggregatingDecision =
                new AggregatingRetryActionDecision(new IRetryActionDecision[]
                { askUserOnWriteAccessDeniedDecision, askUserOnFileConnectionLostDecision, askUserOnSharingViolationDecision });
            // Returned as the general interface, so callers cannot tell the aggregate from a
            // single decision.
            return aggregatingDecision;
        }
    }
}
