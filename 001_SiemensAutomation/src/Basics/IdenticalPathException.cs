/*
 * Serializable project exception whose constructors forward message and inner exception to
 * ProjectBaseException, and which can also attach a message cell after base construction.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Exception thrown if two paths are identical, but different instances.
    /// </summary>
    [Serializable]
    [PublicUse]
    public class IdenticalPathException : ProjectBaseException
    {
        public IdenticalPathException() { }
        /// <summary>
        /// The base one-argument constructor does not record the message as a message id, so
        /// MessageId stays null here unless SetMessageId is called.
        /// </summary>
        public IdenticalPathException(string message) : base(message) { }
        /// <summary>
        /// The base stores this message as the message id as well.
        /// </summary>
        public IdenticalPathException(string message, Exception innerException) : base(message, innerException) { }
        public IdenticalPathException(string message, Exception innerException, IMessageCell messageCell) : base(message, innerException)
        {
            SetMessageCell(messageCell);
        }
        protected IdenticalPathException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
