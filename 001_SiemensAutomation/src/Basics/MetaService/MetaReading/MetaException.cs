/*
 * Declares an internal, serializable exception for meta reading that derives from
 * NonRecoverableException; each constructor only forwards its arguments to the matching base
 * constructor.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    [Serializable]
    internal class MetaException : NonRecoverableException
    {
        #region Construction

        public MetaException()
        {
        }

        public MetaException(string message) : base(message)
        {
        }

        public MetaException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Used when a serialized instance is rebuilt; the base restores the stored state.
        /// </summary>
        protected MetaException(SerializationInfo serializationInfo,
                                StreamingContext streamingContext) :
            base(serializationInfo, streamingContext)
        {
        }

        #endregion
    }
}
