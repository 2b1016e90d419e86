namespace Siemens.Automation.CommonServices
{
	using System;

    using Siemens.Automation.Basics;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// This is returned from the DisplayHelpCallback handler.
    /// </summary>
    /// <hidden/>
    [PrivateAttribute]
    public class DisplayHelpEventArgs : EventArgs
    {
        private readonly IMessageCell m_Cell;
        private readonly IFeedbackContext m_Context;
        private readonly string m_HelpFileName;
        private readonly int m_HelpId;
        /// <summary>
        /// This is the only mutable field. A handler sets it to report back to the raiser that help
        /// was shown.
        /// </summary>
        private bool m_HelpDisplayed;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="context"></param>
        /// <param name="helpFileName"></param>
        /// <param name="helpId"></param>
        public DisplayHelpEventArgs(IMessageCell cell, IFeedbackContext context, string helpFileName, int helpId)
        {
            m_Cell = cell;
            m_Context = context;
            m_HelpFileName = helpFileName;
            m_HelpId = helpId;
            // The flag starts false, so a raiser that sees no handler set it can treat the help as
            // not displayed.
            m_HelpDisplayed = false;
        }

        /// <exclude/>
        public IMessageCell Cell 
        {
            get { return m_Cell; }
        }

        /// <exclude/>
        public IFeedbackContext Context
        {
            get { return m_Context; }
        }

        /// <exclude/>
        public string HelpFileName 
        {
            get { return m_HelpFileName; }
        }

        /// <exclude/>
        public int HelpId
        {
            get { return m_HelpId; }
        }

        /// <summary>
        /// Determines whether a help display was requested.
        /// </summary>
		/// <value><c>True</c> if a display of the help message was requested, or <c>False</c> otherwise.</value>
        public bool HelpDisplayed
        {
            get { return m_HelpDisplayed; }
            set { m_HelpDisplayed = value; }
        }
    }
}
