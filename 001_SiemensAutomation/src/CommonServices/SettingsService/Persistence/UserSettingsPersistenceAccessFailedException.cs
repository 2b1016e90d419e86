/*
 * Reports that the settings service could not read or write user settings, as a recoverable
 * exception whose text comes from a required multilingual reason. Both reason-taking constructors
 * reject null, so Message normally renders the reason in the invariant culture. The base message
 * is used only when the reason is null. That is the state the serialization constructor leaves,
 * because it does not assign the field.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService.Persistence
{
    /// <summary>
    /// The settings service failed in doing something that is usually easy, notably reading and writing settings.
    /// </summary>
    [Serializable]
    [PublicUse]
    public sealed class UserSettingsPersistenceAccessFailedException : RecoverableException
    {
        #region Fields

        private readonly MultilingualText m_Reason;

        #endregion

        #region Constructors and Destructors


        /// <summary>
        /// Creates an instance of UserSettingsPersistenceAccessFailedException
        /// </summary>
        /// <param name="reason">The reason for the user settings access failure</param>
        public UserSettingsPersistenceAccessFailedException(MultilingualText reason)
        {
            // Rejecting null here means every instance built through this public constructor takes
            // the reason path in Message.
            if (reason == null)
            {
                throw new ArgumentNullException(nameof(reason));
            }

            m_Reason = reason;
        }

        /// <summary>
        /// Passes a fixed placeholder message to the base, but Message returns the reason text
        /// instead, so the placeholder is reachable only through base.Message.
        /// </summary>
        internal UserSettingsPersistenceAccessFailedException(MultilingualText reason, Exception innerException)
            : base("Message", innerException)
        {
            if (reason == null)
            {
                throw new ArgumentNullException(nameof(reason));
            }

            m_Reason = reason;
        }

        private UserSettingsPersistenceAccessFailedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        #endregion

        #region Exception members

        public MultilingualText Reason
        {
            get
            {
                return m_Reason;
            }
        }

        public override string Message
        {
            get
            {
                return Reason != null ? Reason.ToString(CultureInfo.InvariantCulture) : base.Message;
            }
        }
        #endregion
    }
}
