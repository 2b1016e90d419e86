namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics.Multilingual;

    /// <summary>
    /// Factory to create decisions for retries concerning write access denied problems using the usual user interaction and message boxes
    /// </summary>
    [InternalUse]
    internal static class RetryActionOnWriteAccessDeniedDecisionFactory
    {
        /// <summary>
        /// Creates a <see cref="IRetryActionDecision"/> implementation that will ask the user for prompt user interaction in case a write access denied error occurs.
        /// </summary>
        public static IRetryActionDecision CreateAskUserDecision(IWorkingContext viewWorkingContext, MultilingualText messageBoxTitle, MultilingualText coreTextInMessageBox)
        {
            // This load matches the other factories, so every ask-user decision talks to the same
            // feedback service.
            var feedbackService = (Automation.CommonServices.IFeedbackService)viewWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
            // The instance asks the user only when the wrapped cause is an access-denied error.
            var askUserDecision = new AskUserOnWriteAccessDeniedDecision(feedbackService, messageBoxTitle, coreTextInMessageBox);
            return askUserDecision;
        }
    }
}
