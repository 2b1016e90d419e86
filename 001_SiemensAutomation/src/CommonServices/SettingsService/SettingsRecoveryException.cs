using System;
using System.Runtime.Serialization;

using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// Special Exception to be thrown when the SettingsService is unable to load a user or createProject profile
    /// and also unable to restore the application on its defaults.
    /// </summary>
    [Serializable]
    [Siemens.Automation.ComponentContracts.PrivateAttribute]
    public class SettingsRecoveryException : NonRecoverableException
    {
        /// <summary>
        /// Adds no state of its own; every constructor only forwards to the base.
        /// </summary>
        public SettingsRecoveryException()
        {
        }

        public SettingsRecoveryException(string message)
            : base(message)
        {
        }

        public SettingsRecoveryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Required for deserialization: without this constructor a [Serializable] exception cannot
        /// be rebuilt from a stream or across application domains.
        /// </summary>
        protected SettingsRecoveryException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
