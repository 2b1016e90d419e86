using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a I/O written failed because device refuse to accept the command.
    /// </summary>
    /// <remarks>
    ///     CR 316728
    ///     Will not compile in .NET 1.1.
    ///     <p>
    ///         <custom item="DiskOperationFailedException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_OPERATION_ABORTED (995) or ERROR_DEVICE_SUPPORT_IN_PROGRESS (1303)
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class DiskOperationFailedException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskOperationFailedException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskOperationFailedException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskOperationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskOperationFailedException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskOperationFailedException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected DiskOperationFailedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
