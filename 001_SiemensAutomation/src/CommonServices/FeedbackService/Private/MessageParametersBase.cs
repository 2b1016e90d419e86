/*
 * Holds the service and message numbers of a feedback message plus two parameter arrays, and
 * serializes them by hand through ISerializable. GetObjectData writes the two numbers and turns
 * each parameter array into strings, and the protected deserialization constructor reads the same
 * four keys back. After a round trip the parameters are therefore strings (or null), not their
 * original objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    /// <summary>
    /// Class to encapsulate all infos for a feedback message
    /// </summary>
    [Serializable]
    [Private]
    public abstract class MessageParametersBase : ISerializable
    {
        protected MessageParametersBase(int serviceNumber, int messageNumber)
        {
            m_ServiceNumber = serviceNumber;
            m_MessageNumber = messageNumber;
        }

        /// <summary>
        /// Deserialization constructor; it must read exactly the keys that GetObjectData writes.
        /// </summary>
        protected MessageParametersBase(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            m_ServiceNumber = info.GetInt32(s_ServiceNumerConst);
            m_MessageNumber = info.GetInt32(s_MessageNumberConst);
            // The value is stored as string[] and cast to object[] through array covariance, so
            // storing a non-string element into this array later throws
            // ArrayTypeMismatchException.
            m_CoreTextParams = (object[])info.GetValue(s_CoreTextParamsConst, typeof(string[]));
            m_DetailedTextParams = (object[])info.GetValue(s_DetailtTextParamsConst, typeof(string[]));
        }


        /// <summary>
        /// Get the service number of this message.
        /// </summary>
        public int ServiceNumber
        {
            get
            {
                return m_ServiceNumber;
            }
        }


        /// <summary>
        /// Get the message number.
        /// </summary>
        public int MessageNumber
        {
            get
            {
                return m_MessageNumber;
            }
        }

        /// <summary>
        /// These key strings are shared by writing and reading; renaming one stops earlier
        /// serialized data from loading.
        /// </summary>
        private const string s_MessageNumberConst = "MessageNumber";
        private const string s_ServiceNumerConst = "ServiceNumber";
        private const string s_CoreTextParamsConst = "CoreTextParams";
        private const string s_DetailtTextParamsConst = "DetailtTextParams";

        private readonly int m_ServiceNumber;
        private readonly int m_MessageNumber;
        /// <summary>
        /// Start as empty arrays, but the setters and deserialization can replace them with null.
        /// </summary>
        private object[] m_CoreTextParams = new object[0];
        private object[] m_DetailedTextParams = new object[0];


        /// <summary>
        /// Serialized some message members - handled by the ISerializable interface
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // The two numbers are written as plain Int32 values.
            info.AddValue(s_ServiceNumerConst, m_ServiceNumber);
            info.AddValue(s_MessageNumberConst, m_MessageNumber);

            // we cannot do Serialize (cannot cast to IFormattable)
            info.AddValue(s_CoreTextParamsConst, ConvertObjectArrayToStringArray(m_CoreTextParams));

            // we cannot do Serialize (cannot cast to IFormattable)
            info.AddValue(s_DetailtTextParamsConst, ConvertObjectArrayToStringArray(m_DetailedTextParams));
        }

        private string[] ConvertObjectArrayToStringArray(IEnumerable<object> messageParameters)
        {
            if (messageParameters == null)
            {
                return null;
            }

          // Each element becomes its ToString text, and a null element stays null; for example {5,
          // null, "a"} becomes {"5", null, "a"}. A null array yields null, not an empty array.
          return messageParameters.Select(param => param == null ? null : param.ToString()).ToArray();
        }

        public object[] CoreTextParams
        {
            get { return m_CoreTextParams; }
            set { m_CoreTextParams = value;}
        }


        public object[] DetailedTextParams
        {
            get { return m_DetailedTextParams; }
            set { m_DetailedTextParams = value; }
        }
    }
}
