using System;
using System.Runtime.Serialization;
using Siemens.Automation.CommonServices.FeedbackService.Private;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    /// <summary>
    /// Class for providing parameters for opening progress dialogs.
    /// </summary>
    [Serializable]
    [PublicUse]
    public class ProgressParameters : MessageParametersBase, ISerializable
    {
        /// <summary>
        /// Initialized empty; null is allowed and means an empty success text per the remarks.
        /// </summary>
        private object[] m_SuccessCoreTextParams = new object[0];
        private object[] m_SuccessDetailedTextParams = new object[0];

        /// <summary>
        /// Creates a new progress params instance.
        /// </summary>
        public ProgressParameters(int serviceNumber, int messageNumber) :
            base(serviceNumber, messageNumber)
        {
        }

        #region Public API

        /// <summary>
        /// The parameters for the core text success message.
        /// </summary>
        /// <remarks>
        /// If this value is null, the text will be empty.
        /// </remarks>
        public object[] SuccessCoreTextParams
        {
            get { return m_SuccessCoreTextParams; }
            set { m_SuccessCoreTextParams = value; }
        }

        /// <summary>
        /// The parameters for the detailed success text message.
        /// </summary>
        /// <remarks>
        /// If this value is null, the detailed text will be empty.
        /// </remarks>
        public object[] SuccessDetailedTextParams
        {
            get { return m_SuccessDetailedTextParams; }
            set { m_SuccessDetailedTextParams = value; }
        }

        #endregion

        #region Private API

        /// <summary>
        /// The flag is given during Open, it is only used for background progress message.
        /// </summary>
        internal bool IsInBackground
        {
            get { return m_Background; }
            set { m_Background = value; }
        }

        /// <summary>
        /// The ID used for registered background progress settings.
        /// </summary>
        internal int BackgroundId
        {
            get { return m_BackgroundId; }
            set { m_BackgroundId = value; }
        }


        private bool m_Background;
        private int m_BackgroundId;

        private const string s_SuccessCoreTextParamsConst = "SuccessCoreTextParams";
        private const string s_SuccessDetailedTextParamsConst = "SuccessDetailedTextParams";
        private const string s_BackgroundConst = "BackgroundConst";
        private const string s_BackgroundId = "BackgroundId";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressParameters"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        protected ProgressParameters(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            m_SuccessCoreTextParams = (object[])info.GetValue(s_SuccessCoreTextParamsConst, typeof(string[]));
            m_SuccessDetailedTextParams = (object[])info.GetValue(s_SuccessDetailedTextParamsConst, typeof(string[]));
            // The key value differs from the constant's name. Only the string value matters for
            // compatibility.
            m_Background = info.GetBoolean(s_BackgroundConst);
            m_BackgroundId = info.GetInt32(s_BackgroundId);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Writes the base class fields through its accessible GetObjectData before adding this
            // class's own.
            GetObjectData(info, context);

            if (m_SuccessCoreTextParams != null)
            {
                string[] tempArray = new string[m_SuccessCoreTextParams.Length];
                for (int i = 0; i < m_SuccessCoreTextParams.Length; ++i)
                {
                    // A null element is stored as a null string.
                    tempArray[i] = m_SuccessCoreTextParams[i]?.ToString();
                }

                info.AddValue(s_SuccessCoreTextParamsConst, tempArray);
            }
            else
            {
                // Null is stored explicitly, so the deserializing constructor always finds the
                // key.
                info.AddValue(s_SuccessCoreTextParamsConst, null);
            }

            if (m_SuccessDetailedTextParams != null)
            {
                string[] tempArray = new string[m_SuccessDetailedTextParams.Length];
                for (int i = 0; i < m_SuccessDetailedTextParams.Length; ++i)
                {
                    tempArray[i] = m_SuccessDetailedTextParams[i]?.ToString();
                }

                info.AddValue(s_SuccessDetailedTextParamsConst, tempArray);
            }
            else
            {
                info.AddValue(s_SuccessDetailedTextParamsConst, null);
            }

            info.AddValue(s_BackgroundConst, m_Background);
            info.AddValue(s_BackgroundId, m_BackgroundId);
        }

        #endregion
    }
}
