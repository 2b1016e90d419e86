using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions
{
    /// <summary>
    ///     Exception thrown when a file could not be found. 
    /// </summary>
    /// <remarks>
    ///     CR 498326
    ///     Will not compile in .NET 1.1.
    ///     <p>
    ///         <custom item="FileNotFoundException">
    ///             When Win32 API for file operations returns the error code
    ///             ERROR_FILE_NOT_FOUND (2)
    ///         </custom>
    ///     </p>
    ///     Note, that in case of System.IO.FileNotFoundException and any other
    ///     exception the path should not contain the full qualified resource name
    ///     (always without mountpoint. e.g. /MMC/...).
    ///     Otherwise this would lade to errors in path name conversion (cause the mount
    ///     point will also appear twice in the resulting path)
    /// </remarks>
    /// \ingroup g_robis_exceptions
    [Serializable]
    internal class FileNotFoundException : Win32ErrorCodeException
    {
        #region construction and destruction

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        public FileNotFoundException()
        {
        }

        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="message"> Exception's message. </param>
        public FileNotFoundException(string message)
            : base(message)
        {
        }

        
        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="message"> Exception's message. </param>
        /// <param name="innerException"> The inner exception. </param>
        public FileNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        
        
        /// <summary>
        ///     Constructs a new exception.
        /// </summary>
        /// <param name="path"> File system path to resource concerned. </param>
        /// <param name="message"> Exception's message. </param>
        /// <param name="errorCode"> Win32 API originating error code. </param>
        /// <param name="innerException"> The inner exception. </param>
        public FileNotFoundException(string path, string message, WinIOErrors errorCode, Exception innerException) : base(path, message, errorCode, innerException)
        {
        }


        /// <summary>
        ///     Constructs a new exception with content from a given serializationInfo.
        /// </summary>
        /// <param name="serializationInfo"> Serialization info. </param>
        /// <param name="streamingContext"> Streaming context. </param>
        protected FileNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }

        #endregion

        #region properties

        /// <summary>
        ///     Getter for sub-class-specific <code>ReasonResourceId</code> property.
        /// </summary>
        protected override string ReasonResourceId
        {
            // This type is internal, but its id is the bare name FileNotFoundException. That is
            // also the short name of System.IO.FileNotFoundException, and the string carries no
            // namespace, so the id alone cannot tell the two apart. Inside this namespace the
            // unqualified name binds to this class, not the System.IO one. The literal stays fixed
            // if the class is renamed and does not vary with ErrorCode. This class has no (path,
            // message, errorCode) constructor, so a code is only ever set together with an inner
            // exception.
            get { return "FileNotFoundException"; }
        }

        #endregion
    }
}
