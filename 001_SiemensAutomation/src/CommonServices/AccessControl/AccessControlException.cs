using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.AccessControl
{
    /// <summary>
    /// AccessControlException is thrown to applications using the Data Security API when exceptional situations occur.
    /// </summary>
    /// <remarks>@VulcanPublicType</remarks>
    [Serializable]
    [PublicUse]
    public sealed class AccessControlException : AutomationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public AccessControlException()
        {
        }

        /// <summary>
        /// Constructor with message parameter.
        /// </summary>
        /// <param name="message">Error message.</param>
        public AccessControlException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor with message and innerException as parameters.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner exception.</param>
        public AccessControlException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// This constructor is needed to deserialize a [Serializable] exception. Private is enough
        /// because the class is sealed.
        /// </summary>
        private AccessControlException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
