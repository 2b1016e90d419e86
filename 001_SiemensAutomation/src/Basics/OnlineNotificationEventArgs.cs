/*
 * Event data for an online notification, with an optional connector state. The one-argument
 * constructor leaves State null. Both constructors overwrite the Offline initializer with the
 * notification passed in, so the initializer never survives construction.
 */
using System;
using SELRABEXComponentContracts = Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
   /// <devgroup>SELRABEXBasics</devgroup>
   [SELRABEXComponentContracts.PublicUse]
   public class OnlineNotificationEventArgs : EventArgs
   {
      private OnlineNotification m_OnlineNotification = OnlineNotification.Offline;
      private IOnlineConnectorState m_OnlineState;

      public OnlineNotificationEventArgs(OnlineNotification notification)
      {
         m_OnlineNotification = notification;
      }

      public OnlineNotificationEventArgs(OnlineNotification notification, IOnlineConnectorState onlineState)
      {
         m_OnlineNotification = notification;
         m_OnlineState = onlineState;
      }

      /// <devgroup>SELRABEXBasics</devgroup>
      public OnlineNotification CurrentOnlineNotification
      {
         get { return m_OnlineNotification; }
      }

      public IOnlineConnectorState State
      {
          get { return m_OnlineState; }
      }
   }
}
