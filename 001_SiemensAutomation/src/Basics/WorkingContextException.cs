namespace Siemens.Automation.Basics
{
    using System;
    using System.Runtime.Serialization;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Represents a generic WorkingContext-exception.
    /// </summary>
    [Serializable, PublicUse]
    public class WorkingContextException : AutomationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingContextException"/> class.
        /// </summary>
        public WorkingContextException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingContextException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public WorkingContextException(string message): base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingContextException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public WorkingContextException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingContextException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected WorkingContextException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkingContextException"/> class.
        /// </summary>
        public WorkingContextException(string message, object argument)
            : base(message, argument)
        {
        }
    }
}
