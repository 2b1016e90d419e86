using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a partition could not be opened by a process
    ///     because another process has opened the same partition for exclusive
    ///     use. 
    /// </summary>
    /// <remarks>
    ///     CR 442362
    ///     In .NET 1.1 the exception derives from <code>Win32ErrorCodeException</code>.
    ///
    ///     <p>
    ///         <custom item="SharingViolationException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_SHARING_VIOLATION (32) (TestedWithGUI).
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class SharingViolationException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SharingViolationException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SharingViolationException(string message)
            : base(message)
        {
        }

        
        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SharingViolationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        
        
        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SharingViolationException(string path, string message, WinIOErrors errorCode) : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public SharingViolationException(string path, string message, WinIOErrors errorCode, Exception innerException) : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected SharingViolationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        #endregion

        #region properties

        /// <summary>
        ///     Getter for sub-class-specific <code>ReasonResourceId</code> property.
        /// </summary>
        protected override string ReasonResourceId
        {
            // ERROR_SHARING_VIOLATION (32) is listed in the remarks of both this class and
            // SharingPausedException. Only this class overrides ReasonResourceId, so a
            // SharingPausedException carrying code 32 keeps the base class id, not this one. The
            // literal equals the class name and the custom item name, stays fixed if the class is
            // renamed, and ignores ErrorCode. Instances built without a code return it too.
            get { return "SharingViolationException"; }
        }

        #endregion
    }
}
