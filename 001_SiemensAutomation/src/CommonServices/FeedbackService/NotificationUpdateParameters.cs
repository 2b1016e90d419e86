using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    /// <summary>
    /// Class describing an Update Notification.
    /// </summary>
    /// <remarks>
    /// All parameter members set to null won't affect the progress dialog.
    /// </remarks>
    [Serializable]
    [PublicUse]
    public class NotificationUpdateParameters : ISerializable
    {
        private string m_AlternateMessageName;
        /// <summary>
        /// Default to empty arrays rather than null; null is a separate, meaningful setting per the
        /// remarks.
        /// </summary>
        private object[] m_CoreTextParams = new object[0];
        private object[] m_DetailedTextParams = new object[0];

        #region Public API

        /// <summary>
        /// The message key of an alternate message to be shown instead of the one specified in the progress' metafile.
        /// </summary>
        /// <remarks>
        /// If this value is null or an empty string, the original message will be shown.
        /// If this parameter is set, the Text parameter is ignored. If you want change the text as well,
        /// you can use parameter Text after switching to the new message completely.
        /// </remarks>
        public string AlternateMessageName
        {
            get { return m_AlternateMessageName; }
            set { m_AlternateMessageName = value; }
        }

        /// <summary>
        /// The parameters for the core text message.
        /// </summary>
        /// <remarks>
        /// If this value is null, the original progress text will be shown.
        /// </remarks>
        public object[] CoreTextParams
        {
            get { return m_CoreTextParams; }
            set { m_CoreTextParams = value; }
        }

        /// <summary>
        /// The parameters for the detailed text message.
        /// </summary>
        /// <remarks>
        /// If this value is null, the original progress detailed text will be shown.
        /// </remarks>
        public object[] DetailedTextParams
        {
            get { return m_DetailedTextParams; }
            set { m_DetailedTextParams = value; }
        }
        #endregion

        #region Serializable

        private const string s_AlternateMessageNameConst = "AlternateMessageName";
        private const string s_CoreTextParamsConst = "CoreTextParams";
        /// <summary>
        /// The key spelling is part of the serialized format. Renaming it breaks reading data
        /// written earlier.
        /// </summary>
        private const string s_DetailtTextParamsConst = "DetailtTextParams";

        /// <summary>
        /// Creates a new progress update params instance.
        /// </summary>
        public NotificationUpdateParameters()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationUpdateParameters"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        protected NotificationUpdateParameters(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            m_AlternateMessageName = info.GetString(s_AlternateMessageNameConst);
            // Parameters are stored as strings, so after deserialization every element is a string
            // or null, whatever its original type.
            m_CoreTextParams = (object[])info.GetValue(s_CoreTextParamsConst, typeof(string[]));
            m_DetailedTextParams = (object[])info.GetValue(s_DetailtTextParamsConst, typeof(string[]));
        }

        /// <summary>
        /// Gets all object data.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue(s_AlternateMessageNameConst, m_AlternateMessageName);
            // Null arrays stay null, and null elements become null strings.
            info.AddValue(s_CoreTextParamsConst, ConvertObjectArrayToStringArray(m_CoreTextParams));
            info.AddValue(s_DetailtTextParamsConst, ConvertObjectArrayToStringArray(m_DetailedTextParams));
        }

        private string[] ConvertObjectArrayToStringArray(IEnumerable<object> messageParameters)
        {
            // Null input returns null instead of throwing.
            return messageParameters?.Select(param => param?.ToString()).ToArray();
        }
        #endregion
    }
}
