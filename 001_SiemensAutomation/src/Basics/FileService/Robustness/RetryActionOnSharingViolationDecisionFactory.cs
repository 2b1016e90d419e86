namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics.Multilingual;

    /// <summary>
    /// Factory to create decisions for retries concerning sharing violations using the usual user interaction and message boxes
    /// </summary>
    [InternalUse]
    internal static class RetryActionOnSharingViolationDecisionFactory
    {
        /// <summary>
        /// Creates a <see cref="IRetryActionDecision"/> implementation that will ask the user for prompt user interaction in case a sharing violation occurs.
        /// </summary>
        /// <param name="messageBoxTitle">The title of the message box</param>
        /// <param name="coreTextInMessageBox">The core text in the message box that will NOT be appended by further "AskToTerminateAndRetry" texts</param>
        /// <returns>An ask user decision instance that can be used to log a retry action when trying to recover from sharing violations</returns>
        public static IRetryActionDecision CreateAskUserDecision(IWorkingContext viewWorkingContext, MultilingualText messageBoxTitle, MultilingualText coreTextInMessageBox)
        {
            // The service is loaded through the caller's working context, but the dialog later
            // uses that service's default context, not the view's feedback context.
            var feedbackService = (Automation.CommonServices.IFeedbackService)viewWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
            // The instance asks the user only when the wrapped cause is a sharing violation.
            var askUserDecision = new AskUserOnSharingViolationDecision(feedbackService, messageBoxTitle, coreTextInMessageBox);
            return askUserDecision;
        }
    }
}
