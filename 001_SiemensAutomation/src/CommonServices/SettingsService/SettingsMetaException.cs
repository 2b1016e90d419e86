using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// Thrown when someone tried to access the settings service in a non supported way. Something that should never happen.
    /// </summary>
    [Serializable]
    [PublicUse]
    public class SettingsMetaException : NonRecoverableException
    {
        /// <summary>
        /// Non-recoverable, since this signals the service being used in an unsupported way.
        /// </summary>
        public SettingsMetaException()
        {
        }

        public SettingsMetaException(string message)
            : base(message)
        {
        }

        public SettingsMetaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Protected so subclasses can chain their deserialization constructors here.
        /// </summary>
        protected SettingsMetaException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
