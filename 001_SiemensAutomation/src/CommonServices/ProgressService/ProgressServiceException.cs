using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// The exception class for progress service exceptions.
    /// </summary>
    [Serializable]
    [InternalUse]
    public class ProgressServiceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the

        /// <see cref="ProgressServiceException"/> class.

        /// </summary>
        public ProgressServiceException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the

        /// <see cref="ProgressServiceException"/> class.

        /// </summary>
        /// <param name="message">

        /// The message.

        /// </param>
        public ProgressServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the

        /// <see cref="ProgressServiceException"/> class.

        /// </summary>
        /// <param name="message">

        /// The message.

        /// </param>
        /// <param name="innerException">

        /// The inner exception.

        /// </param>
        public ProgressServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressServiceException"/> class.

        /// </summary>
        /// <param name="serializationInfo">

        /// Serialization info

        /// </param>
        /// <param name="streamingContext">

        /// The streaming Context

        /// </param>
        protected ProgressServiceException(SerializationInfo serializationInfo,
            StreamingContext streamingContext)

            : base(serializationInfo, streamingContext)
        {
        }
    }
}
