using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.Threading
{
    /// <summary>
    /// The Exception that is thrown when a method is called from a thread that shouldn' be the caller.
    /// </summary>
    [Serializable()]
    class TaskQueueException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the TaskQueueException class.
        /// </summary>
        public TaskQueueException()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the TaskQueueException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TaskQueueException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskQueueException"/> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public TaskQueueException(Exception exception)
            : base("", exception)
        { }

        /// <summary>
        /// Initializes a new instance of the TaskQueueException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException paramter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public TaskQueueException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the TaskQueueException class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected TaskQueueException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
