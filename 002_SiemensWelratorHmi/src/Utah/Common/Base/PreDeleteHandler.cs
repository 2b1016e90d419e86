using System;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Sends pre delete events for objects.
	/// </summary>
	public class PreDeleteHandler : ILoadable
	{
		#region private fields
		IContext m_Context;
		/// <summary>
		/// True between the first pre-delete of a command and the end of that command; keeps
		/// CommonPreDeleteEvent to one raise per command.
		/// </summary>
		bool m_AlreadySentEvents;
		#endregion

		#region ILoadable
		bool ILoadable.Attach(IContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			m_Context = context;
			return true;
		}

		void ILoadable.PostAttach()
		{
		}

		PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
		{
			return PreDetachResult.CanClose;
		}

		void ILoadable.Detach()
		{
		}
		#endregion


        /// <summary>
		/// Will be called when an object is deleted.
		/// </summary>
		/// <param name="deletedHmiObject">deleted object which is sent to others</param>
		public void OnPreDelete(IHmiObject deletedHmiObject)
		{
			if (deletedHmiObject == null)
			{
				throw new ArgumentNullException("deletedHmiObject");
			}
		
            //if this class already sent an event for an other object
			if (!m_AlreadySentEvents)
			{
				// Subscribing before raising the event means the flag is still cleared when the
				// command finishes, even if a handler of the event throws.
				m_Context.CommandProcessor.Executed += HandleExecuted;
				m_AlreadySentEvents = true;

                //fire CommonPreDelete event once per command
				if (this.CommonPreDeleteEvent != null)
				{
					this.CommonPreDeleteEvent(this, EventArgs.Empty);
				}
			}

			//OnPreDelete is only sent to objects created by this assembly (notifies objects and sends events for them)
			((HmiObject)deletedHmiObject.BaseHmiObject).OnPreDelete();
		}
		
        #region public events
		/// <summary>
		/// event raised once before a delete operation
		/// </summary>
		public event EventHandler CommonPreDeleteEvent;
		#endregion

		#region private methods
		/// <summary>
		/// Runs once per command: unsubscribes itself so the handler is not stacked, and rearms the
		/// one-shot event for the next command.
		/// </summary>
		private void HandleExecuted(object sender, CommandCancelEventArgs args)
		{
			m_AlreadySentEvents = false;
			m_Context.CommandProcessor.Executed -= HandleExecuted;
		}
		#endregion
	}
}
