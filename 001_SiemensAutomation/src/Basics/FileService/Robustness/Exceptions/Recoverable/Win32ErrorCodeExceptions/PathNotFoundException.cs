using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a file could not be found. 
    /// </summary>
    /// <remarks>
    ///     CR 500243
    ///     In .NET 1.1 the exception will derive from Win32ErrorCodeException, and map to
    ///     .NET IO exception System.IO.PathNotFoundException.
    ///
    ///     Use this exception instead of FileNotFoundException, because Win 32 API
    ///     sometimes returns wrong error codes for cases meaning path not found.
    ///     <p>
    ///     <custom item="PathNotFoundException">
    ///         When Win32 API for file operations returns the error code
    ///         ERROR_PATH_NOT_FOUND (3).
    ///     </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    internal class PathNotFoundException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public PathNotFoundException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="message"> Exception's message. </param>
        /// <param name="inner"> The inner exception. </param>
        public PathNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        
        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="message"> Exception's message. </param>
        public PathNotFoundException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="path"> File system path to resource concerned. </param>
        /// <param name="message"> Exception's message. </param>
        /// <param name="errorCode"> Win32 API originating error code. </param>
        /// <param name="innerException"> The inner exception. </param>
        public PathNotFoundException(string path, string message, WinIOErrors errorCode, Exception innerException) : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected PathNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
