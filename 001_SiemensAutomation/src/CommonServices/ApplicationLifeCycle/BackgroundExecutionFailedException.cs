#if !SILVERLIGHT
using System;
using Siemens.Automation.ComponentContracts;
using System.Runtime.Serialization;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
    /// <summary>
    /// Exception to be thrown when the background execution failed
    /// </summary>
    [PrivateAttribute]
    public class BackgroundExecutionFailedException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BackgroundExecutionFailedException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Excpetion message</param>
        public BackgroundExecutionFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public BackgroundExecutionFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">Serialized object data.</param>
        /// <param name="context">Contextual information about the source or destination.</param>
        protected BackgroundExecutionFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
#endif
