/*
 * Signals a lost file connection because the disk was not ready, adding to its abstract base only
 * a fixed reason key and constructors that forward the path, message and inner exception.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable;
    using Siemens.Automation.ComponentContracts;
    using System;
    using System.Runtime.Serialization;

    [InternalUse]
    [Serializable]
    internal class DiskNotReadyException : FileConnectionLostException
    {
        public DiskNotReadyException()
        {
        }

        public DiskNotReadyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passes a null path, so only the message and inner exception reach the base.
        /// </summary>
        public DiskNotReadyException(string message, Exception innerException)
            : base(null, message, innerException)
        {
        }

        /// <summary>
        /// Wraps an existing file service exception under a path, with an empty message instead of
        /// a custom one.
        /// </summary>
        public DiskNotReadyException(string path, RobustFileServiceException ex)
            : base(path, string.Empty, ex)
        {
        }

        protected DiskNotReadyException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
        {
        }

        protected override string ReasonResourceId
        {
            get
            {
                // Fixed key that sets this reason apart from the media and network share cases.
                return "DiskNotReadyException";
            }
        }
    }
}
