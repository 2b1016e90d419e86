/*
 * Asks the user whether to retry when a file-system operation fails with access denied, and leaves
 * every other failure to the caller. The explicit DecideOnRetryStrategy checks the inner
 * exception, prompts through a message box in a new subcontext of the feedback service's default
 * context, and translates the answer. It follows the same steps as the sharing-violation decision,
 * differing only in the exception type it reacts to and the message resource it logs.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions;
    using Siemens.Automation.Basics.Multilingual;
    using Siemens.Automation.CommonServices;

    internal class AskUserOnWriteAccessDeniedDecision : IRetryActionDecision
    {
        private readonly IFeedbackService m_FeedbackService;
        private readonly MultilingualText m_MessageBoxTitle;
        private readonly MultilingualText m_CoreTextInMessageBox;

        public AskUserOnWriteAccessDeniedDecision(IFeedbackService feedbackService, MultilingualText messageBoxTitle,
            MultilingualText coreTextInMessageBox)
        {
            m_FeedbackService = feedbackService;
            m_MessageBoxTitle = messageBoxTitle;
            m_CoreTextInMessageBox = coreTextInMessageBox;
        }

        #region IRetryActionDecision Members

        RetryActionStrategy IRetryActionDecision.DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException)
        {
            // A FileSystemException whose inner exception is not an AccessDeniedException yields
            // Rethrow, which the handler loops answer by rethrowing the caught exception
            // unchanged.
            if (!(caughtException.InnerException is AccessDeniedException))
            {
                return RetryActionStrategy.Rethrow;
            }

            var retryDecision = AskUserForRetryStrategyDecision(caughtException);
            // Yes becomes Retry, so the action runs again. Any other result becomes Terminate,
            // which makes the handler loops kill the process.
            if (retryDecision == CommonServices.FeedbackService.ConfirmationResult.Yes)
            {
                return RetryActionStrategy.Retry;
            }

            return RetryActionStrategy.Terminate;
        }

        #endregion

        private CommonServices.FeedbackService.ConfirmationResult AskUserForRetryStrategyDecision(FileSystemException caughtException)
        {
            IMessageCell retryDecisionMessageCell;
            // Do not use the view working context's feedback context because it might do some execution and is not suitable in this case!
            using (var feedbackContext = m_FeedbackService.DefaultContext.CreateSubcontext())
            {
                feedbackContext.SetShallDisplayMessageBox(true);
                // We have to specify the title explicitly otherwise a context with this property not set will search for a parent that makes the task really lengthy
                feedbackContext.TitleMultiLanguageString = (MultiLanguageString)m_MessageBoxTitle;
                // The message cell returned by Log holds the confirmation result. It is assigned
                // inside the using block and read after the subcontext is disposed, with the core
                // text and the exception's Reason as message parameters.
                retryDecisionMessageCell = feedbackContext.Log("Siemens.Automation.Basics.FileService.RetryWriteAccessDenied.FeedbackMessages",
                    "RetryWriteAccessDeniedMessage", DisplayStrategy.Default,
                    new MessageCellParameters((ILocationNavigator)null, string.Empty, false, m_CoreTextInMessageBox, caughtException.Reason));
            }

            var retryDecision = retryDecisionMessageCell.ConfirmationResult;
            return retryDecision;
        }
    }
}
