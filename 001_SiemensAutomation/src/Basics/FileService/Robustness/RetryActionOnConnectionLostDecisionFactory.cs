namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics.Multilingual;

    /// <summary>
    /// Factory to create decisions for retries concerning file connection lost problems using the usual user interaction and message boxes
    /// </summary>
    [InternalUse]
    internal static class RetryActionOnConnectionLostDecisionFactory
    {
        /// <summary>
        /// Creates a <see cref="IRetryActionDecision"/> implementation that will ask the user for prompt user interaction in case of a recoverable error.
        /// </summary>
        /// <param name="messageBoxTitle">The title of the message box</param>
        /// <param name="coreTextInMessageBox">The core text in the message box that will NOT be appended by further "AskToTerminateAndRetry" texts</param>
        /// <returns>An ask user decision instance that can be used to log a retry action when trying to recover from file connection lost problems or any other RobustFileServiceException</returns>
        public static IRetryActionDecision CreateAskUserOnFileConnectionLost(IWorkingContext viewWorkingContext, MultilingualText messageBoxTitle,
            MultilingualText coreTextInMessageBox)
        {
            // The second argument asks the loader to create the service if it is not yet loaded;
            // the cast assumes the loaded object implements IFeedbackService.
            var feedbackService = (Automation.CommonServices.IFeedbackService)viewWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
            // The title and core text are kept as given and shown unchanged each time this
            // decision asks the user.
            var askUserDecision = new AskUserOnFileConnectionLostDecision(feedbackService, messageBoxTitle, coreTextInMessageBox);
            return askUserDecision;
        }

        /// <summary>
        /// This decision retries without asking the user.
        /// </summary>
        public static IRetryActionDecision CreateAlwaysRetryOnFileConnectionLost()
        {
            return new AlwaysRetryOnFileConnectionLostDecision();
        }

        /// <summary>
        /// Each call returns a new instance with its own retry budget of three tries, 10 ms apart,
        /// so separate operations never share a counter.
        /// </summary>
        public static IRetryActionDecision CreateRetryWithFixedCountAndDelay()
        {
            return new RetryWithFixedCountAndDelayDecision();
        }
    }
}
