using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when read-only access while a process tried read-write access.
    /// </summary>
    /// <remarks>
    ///     CR 316728
    ///     <p>
    ///         <custom item="InsufficientFilePermissionsException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_ACCESS_DENIED (5) or ERROR_WRITE_PROTECT (19)
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class InsufficientFilePermissionsException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InsufficientFilePermissionsException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InsufficientFilePermissionsException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InsufficientFilePermissionsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InsufficientFilePermissionsException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public InsufficientFilePermissionsException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected InsufficientFilePermissionsException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion

        #region properties

        /// <summary>
        ///     Getter for sub-class-specific <code>ReasonResourceId</code> property.
        /// </summary>
        protected override string ReasonResourceId
        {
            // The remarks map both ERROR_ACCESS_DENIED (5) and ERROR_WRITE_PROTECT (19) to this
            // type, and this getter ignores ErrorCode, so both cases yield the same id. Code that
            // must tell read-only media from denied access has to read ErrorCode instead.
            // Instances built without an error code return this id as well. The string is a
            // literal matching the class name and the custom item name, so renaming the class does
            // not change it.
            get { return "InsufficientFilePermissionsException"; }
        }

        #endregion
    }
}
