/*
 * Declares the public, serializable meta service exception, marked PublicUse and derived from
 * NonRecoverableException; its constructors add no state and pass the message, inner exception or
 * serialization data straight to the base.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.Basics.MetaService
{
	/// <summary>
	/// Exceptin thrown at the meta service
	/// </summary>
    [Serializable]
    [PublicUse]
    public class MetaServiceException : NonRecoverableException
    {
        public MetaServiceException()
        {
        }
        public MetaServiceException(string message) : base(message)
        {
        }
        public MetaServiceException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; being protected, derived exception types can chain to it.
        /// </summary>
        protected MetaServiceException(SerializationInfo serializationInfo,
                                StreamingContext streamingContext) :
            base(serializationInfo, streamingContext)
        {
        }
    }
    
}
