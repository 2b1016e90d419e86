using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Thrown by the DlcManager when a DLC fails while it is created, attached or detached.
    /// </summary>
    [Serializable, PublicUse]
    public class DlcManagerInitException : DlcManagerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DlcManagerInitException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DlcManagerInitException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcManagerInitException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public DlcManagerInitException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcManagerInitException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected DlcManagerInitException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
