using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a file could not be accessed because the file
    ///     has already been deleted (open with DeleteOnClose).
    /// </summary>
    /// <remarks>
    ///     CR 347829
    ///     Instead of returning a <code>FILE_NOT_FOUND</code> error Win32 API
    ///     returns <code>INVALID_HANDLE</code>. Will not compile in .NET 1.1.
    ///     <p>
    ///         <custom item="InvalidFileException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_INVALID_HANDLE (6)
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class InvalidFileException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidFileException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidFileException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidFileException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InvalidFileException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected InvalidFileException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
