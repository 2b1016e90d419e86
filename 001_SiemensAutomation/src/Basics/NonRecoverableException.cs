using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Base of the exceptions that report a fault the program can't recover from: the operation that raised it is broken off.
    /// </summary>
    [PublicUse]
    [Serializable]
    public class NonRecoverableException : Exception
    {
        /// <summary>
        /// Initializes a new instance with a default message.
        /// </summary>
        public NonRecoverableException()
        {
        }

        /// <summary>
        /// Initializes a new instance with the message.
        /// </summary>
        public NonRecoverableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance with the message and the exception that caused it.
        /// </summary>
        public NonRecoverableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance from serialized data.
        /// </summary>
        protected NonRecoverableException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
