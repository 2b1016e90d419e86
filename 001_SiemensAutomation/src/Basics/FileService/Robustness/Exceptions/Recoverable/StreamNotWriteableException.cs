using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable
{
    /// <summary>
    /// The recoverable exception that is thrown when a stream is not writeable
    /// </summary>
    [Serializable]
    [PublicUse]
    public class StreamNotWriteableException : RobustFileServiceException
    {
        #region Initialization

        /// <summary>
        /// Initializes an empty instance of <see cref="StreamNotWriteableException"/>
        /// </summary>
        public StreamNotWriteableException()
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="StreamNotWriteableException"/> class.
        ///</summary>
        ///
        ///<param name="message">The error message that explains the reason for the exception. </param>
        public StreamNotWriteableException(string message)
            : base(message)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="StreamNotWriteableException"/> class.
        ///</summary>
        ///
        ///<param name="message">The error message that explains the reason for the exception. </param>
        ///<param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference
        ///(Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        public StreamNotWriteableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="StreamNotWriteableException"/> class.
        /// </summary>
        ///
        /// <param name="path">The path on which stream is not writeable occurred</param>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        public StreamNotWriteableException(string path, string message)
            : base(path, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="StreamNotWriteableException"/> class.
        /// </summary>
        ///
        /// <param name="path">The path on which stream is not writeable occurred</param>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="innerException">The exception that caused this exception.</param>
        public StreamNotWriteableException(string path, string message, Exception innerException)
            : base(path, message, innerException)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="StreamNotWriteableException"/> class.
        ///</summary>
        ///
        ///<param name="serializationInfo">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        ///<param name="streamingContext">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected StreamNotWriteableException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
        #endregion
    }
}
