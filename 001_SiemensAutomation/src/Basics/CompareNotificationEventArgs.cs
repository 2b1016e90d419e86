/*
 * Event data holding one CompareNotification value. The only constructor overwrites the field's
 * EndCompare initializer, so the value is always the one passed in.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
   [PublicUse]
   public class CompareNotificationEventArgs : EventArgs
   {
      private CompareNotification m_CompareNotification = CompareNotification.EndCompare;

      public CompareNotificationEventArgs(CompareNotification notification)
      {
          m_CompareNotification = notification;
      }

      public CompareNotification CurrentCompareNotification
      {
         get { return m_CompareNotification; }
      }
   }
}
