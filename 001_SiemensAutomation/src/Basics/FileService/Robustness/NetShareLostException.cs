/*
 * Signals a lost file connection because a network share became unreachable, with the same
 * constructor set as the disk and media cases and only its reason key differing.
 */
namespace Siemens.Automation.Basics.FileService.Robustness
{
    using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable;
    using Siemens.Automation.ComponentContracts;
    using System;
    using System.Runtime.Serialization;

    [InternalUse]
    [Serializable]
    internal class NetShareLostException : FileConnectionLostException
    {
        public NetShareLostException()
        {
        }

        public NetShareLostException(string message)
            : base(message)
        {
        }

        public NetShareLostException(string message, Exception innerException)
            : base(null, message, innerException)
        {
        }

        /// <summary>
        /// The wrapped exception becomes the inner exception and the message is empty, so the path
        /// and the inner exception carry the detail.
        /// </summary>
        public NetShareLostException(string path, RobustFileServiceException ex)
            : base(path, string.Empty, ex)
        {
        }

        protected NetShareLostException(SerializationInfo serializationInfo, StreamingContext streamingContext) 
            : base(serializationInfo, streamingContext)
        {
        }

        protected override string ReasonResourceId
        {
            get
            {
                // Constant key, the same for every instance whatever path or message was given.
                return "NetShareLostException";
            }
        }
    }
}
