using System;
using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    /// The recoverable exception that is thrown when the network path is not available or if is not specified relative to UNC
    /// </summary>
    [Serializable]
    [PublicUse]
    public class BadNetworkPathException : Win32ErrorCodeException
    {
        #region Initialization

        /// <summary>
        /// Initializes an empty instance of <see cref="BadNetworkPathException"/>
        /// </summary>
        public BadNetworkPathException()
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="BadNetworkPathException"/> class.
        ///</summary>
        ///
        ///<param name="message">The error message that explains the reason for the exception. </param>
        public BadNetworkPathException(string message)
            : base(message)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="BadNetworkPathException"/> class.
        ///</summary>
        ///
        ///<param name="message">The error message that explains the reason for the exception. </param>
        ///<param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference
        ///(Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        public BadNetworkPathException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="BadNetworkPathException"/> class.
        /// </summary>
        ///
        /// <param name="path">The path on which the window api call was being made</param>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="errorCode">The windows api error code for this error, usually acquired from <see cref="System.Runtime.InteropServices.Marshal.GetLastWin32Error"/></param>
        public BadNetworkPathException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the<see cref="BadNetworkPathException"/> class.
        /// </summary>
        ///
        /// <param name="path">The path on which the window api call was being made</param>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="innerException">The exception that caused this exception.</param>
        /// <param name="errorCode">The windows api error code for this error, usually acquired from <see cref="System.Runtime.InteropServices.Marshal.GetLastWin32Error"/></param>
        public BadNetworkPathException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }

        ///<summary>
        ///Initializes a new instance of the <see cref="BadNetworkPathException"/> class.
        ///</summary>
        ///
        ///<param name="serializationInfo">The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        ///<param name="streamingContext">The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected BadNetworkPathException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
        #endregion
    }
}
