using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
    /// <summary>
    /// Exception that will be raised when a background process 
    /// encountered a severe but not critical error
    /// </summary>
    [Serializable()]
    [PrivateAttribute]
    public class BackgroundProcessStartException : RecoverableException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundProcessStartException"/> class.
        /// </summary>
        public BackgroundProcessStartException()
            : base()
        {
            // No code here
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundProcessStartException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public BackgroundProcessStartException(string message)
            : base(message)
        {
            // No code here
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundProcessStartException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        public BackgroundProcessStartException(string message, Exception innerException)
            : base(message, innerException)
        {
            // No code here
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundProcessStartException"/> class.
        /// </summary>
        /// <param name="serializationInfo">Serialized object data.</param>
        /// <param name="streamingContext">Contextual information about the source or destination.</param>
#if !SILVERLIGHT
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
#endif
        protected BackgroundProcessStartException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // No code here
        }
    }
}
