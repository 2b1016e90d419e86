namespace Siemens.Automation.CommonServices
{
	using System;

    using Siemens.Automation.Basics;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// This is returned from the
    /// <see cref="IFeedbackService.FeedbackLogged">FeedbackLogged</see> event.
    /// </summary>
    /// <hidden/>
    [PrivateAttribute]
	public class FeedbackLoggedEventArgs : EventArgs
	{
		/// <summary>
		/// Both values are only read back and are never validated, so either may be null.
		/// </summary>
		private readonly IMessageCell m_Cell;
		private readonly IFeedbackContext m_Context;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="context"></param>
        public FeedbackLoggedEventArgs(IMessageCell cell, IFeedbackContext context)
		{
			// These are stored as given with no null checks. Subscribers must tolerate null
			// values.
			m_Cell = cell;
			m_Context = context;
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
	}
}
