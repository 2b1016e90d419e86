using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Base of the exceptions that report a fault the user or the program can recover from: the work can go on.
    /// </summary>
    [PublicUse]
    [Serializable]
    public class RecoverableException : Exception
    {
        /// <summary>
        /// Initializes a new instance with a default message.
        /// </summary>
        public RecoverableException()
        {
        }

        /// <summary>
        /// Initializes a new instance with the message.
        /// </summary>
        public RecoverableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance with the message and the exception that caused it.
        /// </summary>
        public RecoverableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance from serialized data.
        /// </summary>
        protected RecoverableException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
