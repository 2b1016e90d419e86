using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    /// <summary>
    /// Extends the IFeedbackContext for additional functionality.
    /// </summary>
    public static class FeedbackContextExtension
    {
        /// <summary>
        /// Show custom build message boxes.
        /// </summary>
        /// <param name="feedbackContext">IFeedbackContext object.</param>
        /// <param name="title">Dialog title.</param>
        /// <param name="feedbackServiceId">Id of the message (can be customized for this feedback service).</param>
        /// <param name="feedbackId">Feedback Id.</param>
        public static ConfirmationResult ShowMessageBox(
          this IFeedbackContext feedbackContext,
          MultiLanguageString title,
          string feedbackServiceId,
          string feedbackId)
        {
            return ShowMessageBox(
              feedbackContext,
              title,
              feedbackServiceId,
              feedbackId,
              new object[] { });
        }

        /// <summary>
        /// Show custom build message boxes.
        /// </summary>
        /// <param name="feedbackContext">IFeedbackContext object.</param>
        /// <param name="title">Dialog title.</param>
        /// <param name="feedbackServiceId">Id of the message (can be customized for this feedback service).</param>
        /// <param name="feedbackId">Feedback Id.</param>
        /// <param name="messageParameters">The array of parameters used to replace placeholders &lt;1&gt;, &lt;2&gt; ... in the message to be displayed. Only the first element is used if feedbackCellWithOutList.Message is of type MultiLanguageMessage. Pass an empty array if no message parameters are required.</param>
        /// <returns>The user's modal dialog choice - one of COK, CCancel, CYes, CNo.</returns>
        private static ConfirmationResult ShowMessageBox(
          IFeedbackContext feedbackContext,
          MultiLanguageString title,
          string feedbackServiceId,
          string feedbackId,
          object[] messageParameters
        )
        {
            if (feedbackContext == null)
            {
                throw new ArgumentNullException("feedbackContext");
            }

            if (title == null)
            {
                throw new ArgumentNullException("title");
            }

            // Empty IDs are rejected as well, though the exception type says null.
            if (string.IsNullOrEmpty(feedbackServiceId))
            {
                throw new ArgumentNullException("feedbackServiceId");
            }

            if (string.IsNullOrEmpty(feedbackId))
            {
                throw new ArgumentNullException("feedbackId");
            }

            // The title and message-box flags are set on the shared context before Log and
            // restored afterwards.
            feedbackContext.TitleMultiLanguageString = title;
            feedbackContext.SetShallDisplayMessageBox(true);
            // Keeps the dialog out of the message list. This flag is not restored afterwards, and
            // nothing is restored if Log throws.
            feedbackContext.SetShallAddToMessageList(false);

            IMessageCell messageCellWithOutList = feedbackContext.Log(feedbackServiceId,
                feedbackId,
                DisplayStrategy.MessageBoxForce,
                new MessageCellParameters(null, string.Empty, false, messageParameters));

            // A null cell would leave no confirmation to return, so this is treated as failure.
            if (messageCellWithOutList == null)
            {
                throw new InvalidOperationException("IFeedbackService message box failed");
            }

            feedbackContext.TitleMultiLanguageString = null;
            feedbackContext.SetShallDisplayMessageBox(false);
            return messageCellWithOutList.ConfirmationResult;
        }
    }
}
