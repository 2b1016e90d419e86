using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when when a public service could not be accessed.
    /// </summary>
    /// <remarks>
    ///     <p>
    ///         <custom item="NetworkAccessDeniedException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_NETWORK_ACCESS_DENIED (65), ERROR_INVALID_NETWORK_RESPONSE (1870) or
    ///             ERROR_USER_MAPPED_FILE (1224).
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class NetworkAccessDeniedException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NetworkAccessDeniedException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NetworkAccessDeniedException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NetworkAccessDeniedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NetworkAccessDeniedException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NetworkAccessDeniedException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected NetworkAccessDeniedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
