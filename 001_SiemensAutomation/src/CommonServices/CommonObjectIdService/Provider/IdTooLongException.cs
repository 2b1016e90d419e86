/*
 * A serializable exception derived from NonRecoverableException with no fields of its own; every
 * constructor hands its message and inner exception straight to the base class.
 */
using System;
using System.Runtime.Serialization;
#pragma warning disable 1591

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    [Serializable]
    [ComponentContracts.PublicUse]
	public class IdTooLongException : Siemens.Automation.Basics.NonRecoverableException
    {
        public IdTooLongException()
        {
        }

        public IdTooLongException(string message)
            : base(message)
        {
        }

        public IdTooLongException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization looks for this constructor signature to rebuild the exception; it
        /// restores only what the base class stored.
        /// </summary>
        protected IdTooLongException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
