/*
 * Abstract base for exceptions raised when a path fails validation. It adds no members to
 * RobustFileServiceException and only forwards each constructor to the base.
 */
namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    using System;
    using System.Runtime.Serialization;
    using Exceptions.Recoverable;

    /// <summary>
    /// Exception thrown when path validation fails.
    /// </summary>
    internal abstract class PathValidationFailedException : RobustFileServiceException
    {
        protected PathValidationFailedException()
        {
        }

        protected PathValidationFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passes the path, message and inner exception on to the base class.
        /// </summary>
        protected PathValidationFailedException(string path, string message, Exception innerException)
            : base(path, message, innerException)
        {
        }

        protected PathValidationFailedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            if (serializationInfo == null)
            {
                throw new ArgumentNullException("serializationInfo");
            }
        }
    }
}
