/*
 * Turns a file-system failure into a retry strategy by asking the user, but only when the failure
 * wraps a sharing violation. DecideOnRetryStrategy filters on the inner exception type.
 * AskUserForRetryStrategyDecision then shows a message box through a fresh feedback subcontext,
 * and the user's answer is mapped back to a strategy. The feedback service and both texts are
 * fixed at construction and reused for every prompt.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions;
    using Siemens.Automation.Basics.Multilingual;
    using Siemens.Automation.CommonServices;

    internal class AskUserOnSharingViolationDecision : IRetryActionDecision
    {
        private readonly IFeedbackService m_FeedbackService;
        private readonly MultilingualText m_MessageBoxTitle;
        private readonly MultilingualText m_CoreTextInMessageBox;

        public AskUserOnSharingViolationDecision(IFeedbackService feedbackService, MultilingualText messageBoxTitle,
            MultilingualText coreTextInMessageBox)
        {
            m_FeedbackService = feedbackService;
            m_MessageBoxTitle = messageBoxTitle;
            m_CoreTextInMessageBox = coreTextInMessageBox;
        }

        RetryActionStrategy IRetryActionDecision.DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException)
        {
            // Other failures come back as Rethrow, so the retry loops in
            // FileSystemExceptionHandler rethrow the caught exception instead of prompting.
            if (!(caughtException.InnerException is SharingViolationException))
            {
                return RetryActionStrategy.Rethrow;
            }

            var retryDecision = AskUserForRetryStrategyDecision(caughtException);
            // Only an explicit Yes retries. Any other confirmation result becomes Terminate, on
            // which the FileSystemExceptionHandler loops kill the current process.
            if (retryDecision == CommonServices.FeedbackService.ConfirmationResult.Yes)
            {
                return RetryActionStrategy.Retry;
            }

            return RetryActionStrategy.Terminate;
        }

        private CommonServices.FeedbackService.ConfirmationResult AskUserForRetryStrategyDecision(FileSystemException caughtException)
        {
            IMessageCell retryDecisionMessageCell;
            // Do not use the view working context's feedback context because it might do some execution and is not suitable in this case!
            using (var feedbackContext = m_FeedbackService.DefaultContext.CreateSubcontext())
            {
                feedbackContext.SetShallDisplayMessageBox(true);
                // We have to specify the title explicitly otherwise a context with this property not set will search for a parent that makes the task really lengthy
                feedbackContext.TitleMultiLanguageString = (MultiLanguageString)m_MessageBoxTitle;
                // Logs the resource message with the core text and the exception's Reason as
                // parameters. The returned cell carries the user's answer, which is read only
                // after the subcontext has been disposed.
                retryDecisionMessageCell = feedbackContext.Log("Siemens.Automation.Basics.FileService.SharingViolation.FeedbackMessages",
                    "SharingViolationMessage", DisplayStrategy.Default,
                    new MessageCellParameters((ILocationNavigator)null, string.Empty, false, m_CoreTextInMessageBox, caughtException.Reason));
            }

            var retryDecision = retryDecisionMessageCell.ConfirmationResult;
            return retryDecision;
        }
    }
}
