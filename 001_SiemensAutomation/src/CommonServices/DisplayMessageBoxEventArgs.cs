namespace Siemens.Automation.CommonServices
{
	using System;

    using Siemens.Automation.Basics;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// This is returned from the DisplayMessageBoxCallback handler.
    /// </summary>
    /// <hidden/>
    [PrivateAttribute]
	public class DisplayMessageBoxEventArgs : EventArgs
	{
	    private readonly IMessageCell m_Cell;
	    private readonly IFeedbackContext m_Context;
	    /// <summary>
	    /// This is mutable so that an event handler can tell the raiser whether it showed a message
	    /// box.
	    /// </summary>
	    private bool m_MessageBoxDisplayed;

	    /// <summary>
	    /// For internal use only.
	    /// </summary>
	    /// <param name="cell"></param>
	    /// <param name="context"></param>
	    public DisplayMessageBoxEventArgs(IMessageCell cell, IFeedbackContext context)
		{
			m_Cell = cell;
			m_Context = context;
			// The flag starts false, so "no handler acted" reads as "no message box shown".
			m_MessageBoxDisplayed = false;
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

        /// <summary>
        /// Determines whether a notification using a message box was requested.
        /// </summary>
		/// <value><c>True</c> if a notification using a message box was requested,or <c>False</c> otherwise.</value>
		public bool MessageBoxDisplayed
		{
			get { return m_MessageBoxDisplayed; }
			set { m_MessageBoxDisplayed = value; }
		}
	}
}
