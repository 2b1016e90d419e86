using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when the call of a method (e.g. SeekOnStreamState) tried to
    ///     set the file pointer beyond the beginning of the file (calculation of new
    ///     position before resulted in an negative position).
    /// </summary>
    /// <remarks>
    ///     CR 361842
    ///     <p>
    ///         <custom item="NegativeSeekException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_SEEK_ON_DEVICE (132)
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class NegativeSeekException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NegativeSeekException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NegativeSeekException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NegativeSeekException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NegativeSeekException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public NegativeSeekException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected NegativeSeekException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
