/*
 * Turns a lost file connection into a question for the user. The decision checks the type of the
 * inner exception, then logs a confirmation message through a feedback subcontext that is set to
 * show a message box. The user's answer is then mapped to a retry strategy.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.Basics.Multilingual;

    /// <summary>
    /// Asks the user whether to retry when the connection to the file is lost. Yes means retry;
    /// any other answer ends the process.
    /// </summary>
    internal class AskUserOnFileConnectionLostDecision : IRetryActionDecision
    {
        private readonly IFeedbackService m_FeedbackService;
        private readonly MultilingualText m_MessageBoxTitle;
        private readonly MultilingualText m_CoreTextInMessageBox;

        public AskUserOnFileConnectionLostDecision(IFeedbackService feedbackService, MultilingualText messageBoxTitle,
            MultilingualText coreTextInMessageBox)
        {
            m_FeedbackService = feedbackService;
            m_MessageBoxTitle = messageBoxTitle;
            m_CoreTextInMessageBox = coreTextInMessageBox;
        }

        RetryActionStrategy IRetryActionDecision.DecideOnRetryStrategy(string affectedPath, FileSystemException caughtException)
        {
            // Only a FileConnectionLostException as the inner exception is handled here; any other
            // cause returns Rethrow so that another decision or the caller deals with it.
            if (!(caughtException.InnerException is FileConnectionLostException))
            {
                return RetryActionStrategy.Rethrow;
            }

            if (AskUserForRetryStrategyDecision(caughtException) == CommonServices.FeedbackService.ConfirmationResult.Yes)
            {
                return RetryActionStrategy.Retry;
            }

            // Any ConfirmationResult other than Yes maps to Terminate, not to Rethrow.
            return RetryActionStrategy.Terminate;
        }

        private CommonServices.FeedbackService.ConfirmationResult AskUserForRetryStrategyDecision(FileSystemException caughtException)
        {
            IMessageCell retryDecisionMessageCell;
            using (var feedbackContext = m_FeedbackService.DefaultContext.CreateSubcontext())
            {
                // Turning on the message box makes the logged message a question to the user; the
                // subcontext is disposed when the using block ends.
                feedbackContext.SetShallDisplayMessageBox(true);
                feedbackContext.TitleMultiLanguageString = (MultiLanguageString)m_MessageBoxTitle;
                retryDecisionMessageCell = feedbackContext.Log("Siemens.Automation.Basics.FileService.FileConnectionLost.FeedbackMessages",
                    "FileConnectionLostMessage", DisplayStrategy.Default,
                    new MessageCellParameters((ILocationNavigator)null, string.Empty, false, m_CoreTextInMessageBox, caughtException.Reason));
            }

            // The answer is read from the message cell returned by Log, after the subcontext has
            // been disposed.
            return retryDecisionMessageCell.ConfirmationResult;
        }
    }
}
