using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when the call of a method (e.g. SeekOnStreamState) failed
    ///     cause the device driver of the underlying physical media does not support
    ///     seek operations. (e.g. pipes).
    /// </summary>
    /// <remarks>
    ///     CR 501520
    ///     'virtual' media devices might be automatically unplugged during suspend
    ///     which can also lead to this error.
    ///
    ///     In .NET 1.1 the exception derives from <code>Win32ErrorCodeException</code>.
    ///
    ///     <p>
    ///         <custom item="SeekOnDeviceFailedException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_SEEK_ON_DEVICE (132).
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class SeekOnDeviceFailedException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SeekOnDeviceFailedException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SeekOnDeviceFailedException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SeekOnDeviceFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SeekOnDeviceFailedException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SeekOnDeviceFailedException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected SeekOnDeviceFailedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
