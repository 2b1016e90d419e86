/*
 * General non-recoverable exception for the settings service. Its constructors only forward the
 * message, inner exception or serialization state to the base type and add no state of their own.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    [Serializable]
    [PublicUse]
    public class SettingsServiceException : NonRecoverableException
    {
        #region Constructors and Destructors

        public SettingsServiceException()
        {
        }

        public SettingsServiceException(string message)
            : base(message)
        {
        }

        public SettingsServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Protected so that derived serializable types can chain to it when deserializing; it
        /// restores only base exception state.
        /// </summary>
        protected SettingsServiceException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
        #endregion
    }
}
