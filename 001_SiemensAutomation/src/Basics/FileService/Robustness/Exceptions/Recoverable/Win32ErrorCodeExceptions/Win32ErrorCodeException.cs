using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Base class for exceptions thrown from file operations which provide a
    ///     Win32 API error code.
    /// </summary>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public abstract class Win32ErrorCodeException : RobustFileServiceException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        protected Win32ErrorCodeException()
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="message"> Exception's message. </param>
        protected Win32ErrorCodeException(string message) : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="message"> Exception's message. </param>
        /// <param name="innerException"> The inner exception. </param>
        protected Win32ErrorCodeException(string message, Exception innerException) : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="path"> File system path to resource concerned. </param>
        /// <param name="message"> Exception's message. </param>
        /// <param name="errorCode"> Win32 API originating error code. </param>
        protected Win32ErrorCodeException(string path, string message, WinIOErrors errorCode) : base (path, message)
        {
            // Only the two path-taking constructors assign ErrorCode; the parameterless and
            // message-only ones leave it at the zero value of WinIOErrors.
            ErrorCode = errorCode;
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="path"> File system path to resource concerned. </param>
        /// <param name="message"> Exception's message. </param>
        /// <param name="errorCode"> Win32 API originating error code. </param>
        /// <param name="innerException"> The inner exception. </param>
        protected Win32ErrorCodeException(string path, string message, WinIOErrors errorCode, Exception innerException) : base(path, message, innerException)
        {
            ErrorCode = errorCode;
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected Win32ErrorCodeException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            // The base constructor has already run with this same info; this check guards the read
            // below.
            if (serializationInfo == null)
            {
                throw new ArgumentNullException("serializationInfo");
            }
            
            // The key and type must match GetObjectData, which writes an Int32 under "ErrorCode".
            // A stream without that entry makes GetInt32 throw SerializationException.
            ErrorCode = (WinIOErrors)serializationInfo.GetInt32("ErrorCode");
        }

        #endregion

        #region properties

        /// <summary>
        ///     Getter for the <code>ErrorCode</code> property.
        /// </summary>
        public WinIOErrors ErrorCode
        {
            // Because the setter is private, only this class's constructors assign the code;
            // subclasses can only pass it through base.
            get; private set;
        }

        #endregion

        #region methods

        /// <summary>
        ///     Support for custom serialization.
        /// </summary>
        /// <param name="info"> The SerializationInfo. </param>
        /// <param name="context"> The StreamingContext. </param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            
            // Stored as a plain Int32 (a code of 112 is written as 112) so the deserializing
            // constructor can cast it back.
            info.AddValue("ErrorCode", (int)ErrorCode);

            // The "ErrorCode" key must not clash with any name the base adds, since AddValue
            // throws SerializationException on a duplicate name.
            base.GetObjectData(info, context);
        }

        #endregion
    }
}
