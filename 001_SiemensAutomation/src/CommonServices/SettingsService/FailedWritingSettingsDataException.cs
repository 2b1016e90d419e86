/*
 * Signals a failure while writing settings data, as a settings data exception that can also carry
 * a multilingual reason. None of the constructors accept a reason, so it is set through the
 * property after construction. The constructors only pass the message and inner exception on to
 * the base type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;

namespace Siemens.Automation.CommonServices.SettingsService
{
    [Serializable]
    internal sealed class FailedWritingSettingsDataException : SettingsDataException
    {
        #region Properties

        /// <summary>
        /// Holds null until a caller assigns Reason, and only the property reads or writes it.
        /// </summary>
        private MultilingualText m_Reason;

        internal MultilingualText Reason
        {
            get
            {
                return m_Reason;
            }
            set
            {
                m_Reason = value;
            }
        }

        #endregion

        #region Constructors and Destructors

        internal FailedWritingSettingsDataException()
        {
        }

        internal FailedWritingSettingsDataException(string message)
            : base(message)
        {
        }

        internal FailedWritingSettingsDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        private FailedWritingSettingsDataException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
        #endregion
    }
}
