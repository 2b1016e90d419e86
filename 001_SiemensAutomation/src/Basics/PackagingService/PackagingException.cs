using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.PackagingService
{
    /// <summary>
    /// Thrown when a file or package of the installation cannot be found or read.
    /// </summary>
    [Serializable, PublicUse]
    public class PackagingException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PackagingException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public PackagingException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PackagingException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected PackagingException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
