using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when <code>IStreamStateService</code> is oversteeping
    ///     the maximum length of a path.
    /// </summary>
    /// <remarks>
    ///     <p>
    ///         <custom item="PathTooLongException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_FILENAME_EXCED_RANGE (111)
    ///         </custom>
    ///     </p>
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    [PublicUse]
    public class PathTooLongException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public PathTooLongException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public PathTooLongException(string message)
            : base(message)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public PathTooLongException(string message, Exception innerException)
            : base(message, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public PathTooLongException(string path, string message, WinIOErrors errorCode)
            : base(path, message, errorCode)
        {
        }


        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public PathTooLongException(string path, string message, WinIOErrors errorCode, Exception innerException)
            : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected PathTooLongException(SerializationInfo serializationInfo, StreamingContext streamingContext)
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
            // PathTooLongException is also the short name of System.IO.PathTooLongException.
            // Within this namespace the unqualified name binds to this class, and the id string
            // carries no namespace to tell them apart. The literal equals the custom item name in
            // the remarks and stays fixed if the class is renamed. It is the same for every
            // instance, including those built by the constructors that take no error code.
            get { return "PathTooLongException"; }
        }

        #endregion
    }
}
