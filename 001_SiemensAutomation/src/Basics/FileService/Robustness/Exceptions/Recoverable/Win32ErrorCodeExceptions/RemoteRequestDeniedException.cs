using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a remote file access has been dinied by remote side.
    /// </summary>
    /// <remarks>
    ///     <p>
    ///         <custom item="RemoteRequestDeniedException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_REM_NOT_LIST (51).
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class RemoteRequestDeniedException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public RemoteRequestDeniedException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public RemoteRequestDeniedException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public RemoteRequestDeniedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public RemoteRequestDeniedException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public RemoteRequestDeniedException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected RemoteRequestDeniedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
