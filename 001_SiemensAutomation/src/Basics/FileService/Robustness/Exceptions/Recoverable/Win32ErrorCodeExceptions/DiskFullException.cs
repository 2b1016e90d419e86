using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a file operation failed because the disk is full.
    /// </summary>
    /// <remarks>
    ///     CR 316728
    ///     <p>
    ///         <custom item="DiskFullException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_DISK_FULL (112)
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class DiskFullException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskFullException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskFullException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskFullException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskFullException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public DiskFullException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected DiskFullException(SerializationInfo serializationInfo, StreamingContext streamingContext)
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
            // The id is a literal equal to the class name and to the custom item name in the
            // remarks, so renaming the class leaves it unchanged. It ignores ErrorCode: every
            // DiskFullException returns this same id whatever code it carries. This includes
            // instances built by the parameterless or message-only constructors, which set no
            // code. Subclasses that do not override this property return whatever the base class
            // gives.
            get { return "DiskFullException"; }
        }

        #endregion
    }
}
