/*
 * Event data that carries the newly created child WorkingContext to handlers; the context is fixed
 * at construction and may be null.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
   [PublicUse]
   public class ChildCreatedEventArgs : EventArgs
   {
      private readonly WorkingContext m_ChildContext;

      public ChildCreatedEventArgs(WorkingContext childContext)
      {
         m_ChildContext = childContext;
      }

      public WorkingContext ChildContext
      {
         get
         {
            return m_ChildContext;
         }
      }
   }
}
