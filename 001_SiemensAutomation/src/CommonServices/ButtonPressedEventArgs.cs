namespace Siemens.Automation.CommonServices
{
	using System;

	using Siemens.Automation.Basics;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// This is returned from the ButtonPressedCallback handler.
    /// </summary>
    /// <remarks>
    /// For internally used message boxes and messages only. For user applications,
    /// use the Feedback UI API.
    /// </remarks>
    /// <hidden/>
    [PrivateAttribute]
    public class ButtonPressedEventArgs : EventArgs
    {
        private readonly IMessageBox m_MessageBox;
        private readonly IMessageCell m_MessageCell;
        private readonly IFeedbackContext m_FeedbackContext;
        private readonly MultiLanguageString m_ButtonText;
        private readonly int m_ButtonIndex;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="messageCell"></param>
        /// <param name="feedbackContext"></param>
        /// <param name="buttonText"></param>
        /// <param name="buttonIndex"></param>
        public ButtonPressedEventArgs(
            IMessageBox messageBox,
            IMessageCell messageCell,
            IFeedbackContext feedbackContext,
            MultiLanguageString buttonText,
            int buttonIndex
            )
        {
            m_MessageBox = messageBox;
            m_MessageCell = messageCell;
            m_FeedbackContext = feedbackContext;
            m_ButtonText = buttonText;
            m_ButtonIndex = buttonIndex;
        }

        /// <exclude/>
        public IMessageBox MessageBox
        {
            get { return m_MessageBox; }
        }

        /// <exclude/>
        public IMessageCell MessageCell
        {
            get { return m_MessageCell; }
        }

        /// <exclude/>
        public IFeedbackContext FeedbackContext
        {
            get { return m_FeedbackContext; }
        }

        /// <exclude/>
        public MultiLanguageString ButtonText
        {
            get { return m_ButtonText; }
        }

        /// <exclude/>
        public int ButtonIndex
        {
            get { return m_ButtonIndex; }
        }
    }
}
