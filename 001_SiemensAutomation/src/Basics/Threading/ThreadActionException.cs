using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Threading
{
   /// <summary>
   /// Exception for ActionThread
   /// </summary>
   [
   Serializable,
   PublicUse
   ]
   public class ThreadActionException : Exception
   {
      /// <summary>
      /// Default constructor.
      /// </summary>
      public ThreadActionException()
      {
      }

      /// <summary>
      /// Constructor for a specified message.
      /// </summary>
      /// <param name="message"></param>
      public ThreadActionException(string message)
         : base(message)
      {
      }

      /// <summary>
      /// Constructor for a specified message and a reference to the inner exception.
      /// </summary>
      public ThreadActionException(string message, Exception inner)
         : base(message, inner)
      {
      }

      #region Serialization
      /// <summary>
      /// Creates new exception.
      /// </summary>
      /// <param name="info"></param>
      /// <param name="context"></param>
      protected ThreadActionException(SerializationInfo info,
          StreamingContext context)
          : base(info, context)
      {
      }
      #endregion
   }
}
