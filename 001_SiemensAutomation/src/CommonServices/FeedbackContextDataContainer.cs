/*
 * Remembers the two most recent feedback messages of a context and forwards message creation,
 * logged-event notification and message-box display to the service it was built with.
 * SetLastMessage moves the previous last message into the penultimate slot, so after logging A and
 * then B, LastMessage is B and PenultimateMessage is A. ResetLastMessage clears both slots.
 */
#pragma warning disable 1591
namespace Siemens.Automation.CommonServices
{
    internal class FeedbackContextDataContainer
    {
        private IFeedbackMessageInternal m_LastMessage;
        private IFeedbackMessageInternal m_PenultimateMessage;

        private readonly FeedbackServiceDlc m_FeedbackService;

        public FeedbackContextDataContainer(FeedbackServiceDlc service)
        {
            m_FeedbackService = service;
            // Both slots start empty.
            this.ResetLastMessage();
        }

        public IMessageCell LastMessage
        {
            get
            {
                return m_LastMessage;
            }
        }

        public IMessageCell PenultimateMessage
        {
            get
            {
                return m_PenultimateMessage;
            }
        }

        public void SetLastMessage(IFeedbackMessageInternal message)
        {
            // Save the last message as the penultimate message
            m_PenultimateMessage = m_LastMessage;

            // Save the message as the last message
            m_LastMessage = message;
        }

        public void ResetLastMessage()
        {
            m_LastMessage = null;
            m_PenultimateMessage = null;
        }

        public void FireFeedbackLoggedEvent(IMessageCell message, IFeedbackContext feedbackContext)
        {
            m_FeedbackService.SendFeedbackLoggedEvent(message, feedbackContext);
        }

        public IFeedbackMessageInternal CreateMessage(string serviceId, string messageId, MessageCellParameters messageCellParameters, string[] attributes)
        {
            // No title is passed, and the cast yields null when the created cell is not an
            // IFeedbackMessageInternal.
            return m_FeedbackService.CreateMessage(serviceId, messageId, null, messageCellParameters, attributes) as IFeedbackMessageInternal;
        }

        public void ShowMessageBox(IMessageCell message, IFeedbackContext feedbackContext)
        {
            m_FeedbackService.MessageBoxLog(message, feedbackContext);
        }
    }
}
