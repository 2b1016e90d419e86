/*
 * Abstract middle layer for exceptions about a lost file connection. It adds no state and forwards
 * each constructor unchanged to the file service base, so the disk, media and network share cases
 * below can be caught through one type.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable;
    using Siemens.Automation.ComponentContracts;
    using System;
    using System.Runtime.Serialization;

    [InternalUse]
    internal abstract class FileConnectionLostException : RobustFileServiceException
    {
        protected FileConnectionLostException()
        {
        }

        protected FileConnectionLostException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Subclasses reach this with a null path from their message-and-inner overload, or with an
        /// empty message when wrapping another exception.
        /// </summary>
        protected FileConnectionLostException(string path, string message, Exception innerException)
            : base(path, message, innerException)
        {
        }

        protected FileConnectionLostException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
