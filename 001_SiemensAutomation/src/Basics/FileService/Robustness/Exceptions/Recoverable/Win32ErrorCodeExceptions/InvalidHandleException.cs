using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when an I/O operation is accessed by an invalid file handle. 
    /// </summary>
    /// <remarks>
    ///     CR 501520
    ///     In .NET 1.1 the exception derives from <code>Win32ErrorCodeException</code>.
    ///     
    ///     <p>
    ///         <custom item="InvalidHandleException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_INVALID_HANDLE (6).
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class InvalidHandleException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidHandleException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidHandleException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidHandleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidHandleException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidHandleException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected InvalidHandleException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
