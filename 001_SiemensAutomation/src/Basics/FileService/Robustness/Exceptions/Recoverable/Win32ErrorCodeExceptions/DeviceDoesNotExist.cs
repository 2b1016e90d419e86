using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    /// Exception with the meaning of: "WinIOErrors.DeviceDoesNotExist"
    /// </summary>
    [Serializable]
    [PublicUse]
    public class DeviceDoesNotExist : Win32ErrorCodeException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDoesNotExist"/> class.
        /// </summary>
        public DeviceDoesNotExist()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDoesNotExist"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DeviceDoesNotExist(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDoesNotExist"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public DeviceDoesNotExist(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDoesNotExist" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="message">The message.</param>
        /// <param name="errorCode">The error code.</param>
        public DeviceDoesNotExist(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDoesNotExist" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="message">The message.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="innerException">The inner exception.</param>
        public DeviceDoesNotExist(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDoesNotExist"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected DeviceDoesNotExist(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
