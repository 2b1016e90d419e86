namespace Siemens.Automation.CommonServices
{
	using System;
    using System.Collections.Generic;
    using System.Linq;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Multilingual;
	using System.Runtime.Serialization;
    using Siemens.Automation.ComponentContracts;

    #region Class Siemens.Automation.CommonServices.UserException

    /// <summary>
    /// Exception type for exceptions whose messages can be translated after being thrown.
    /// </summary>
    /// <remarks>
    /// To create your own user exceptions, derive your class from this class. Override the 
    /// property <see cref="ServiceId"> and implement the property <see cref="MessageId"/>
    /// </remarks>
    ///
    [Serializable]
    [PublicImplements]
    public class UserException : UserExceptionBase
    {
        private readonly string m_ServiceId;
        private readonly string m_MessageId;
        private readonly IEnumerable<MultilingualText> m_Parameters;

        /// <summary>
        /// Constructor which takes a service ID and a message ID.
        /// </summary>
        /// <param name="serviceId">The ID of the service feedback responsible
        /// for the message colleciton</param>
        /// <param name="messageId">he ID of the feedback message text required</param>
        /// <param name="messageParameters">The parameters of the feedback message text</param>
        public UserException(string serviceId, string messageId, params MultilingualText[] messageParameters)
            : this(serviceId, messageId, messageParameters, null)
        {
            // The chained constructor has already validated and stored these values, so these
            // assignments only repeat them. A null serviceId or messageId therefore still throws
            // ArgumentNullException.
            m_ServiceId = serviceId;
            m_MessageId = messageId;
            m_Parameters = messageParameters;
        }


        /// <summary>
        /// Constructor which takes a service ID and a message ID.
        /// </summary>
        /// <param name="serviceId">The ID of the service feedback responsible
        /// for the message colleciton</param>
        /// <param name="messageId">he ID of the feedback message text required</param>
        /// <param name="messageParameters">The parameters of the feedback message text</param>
        /// <param name="innerException">The inner exception for this UserException</param>
        public UserException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException)
            : base(
                string.Format("UserException [ServiceId={0}, MessageId={1}, Params= [{2}] ] ", serviceId, messageId, MessageParamsToString(messageParameters))
                ,
                innerException)
        {
            // These checks run after the base constructor has formatted the debug message. A null
            // id still reaches string.Format first, which renders it as an empty slot rather than
            // failing.
            if (serviceId == null)
            {
                throw new ArgumentNullException("serviceId");
            }
            if (messageId == null)
            {
                throw new ArgumentNullException("messageId");
            }
            m_ServiceId = serviceId;
            m_MessageId = messageId;
            m_Parameters = messageParameters;
        }

        /// <summary>
        /// Constructor which takes the translated message. The messageId is automatically
        /// translated to this message when a call to <see cref="TranslatedMessage"/> is made.
        /// </summary>
        /// <param name="message">The translated message</param>
        /// <param name="innerException">The inner exception for this UserException</param>
        /// <param name="serviceId">The ID of the service feedback responsible
        /// for the message colleciton</param>
        /// <param name="messageId">he ID of the feedback message text required</param>
        /// <param name="messageParameters">The parameters of the feedback message text</param>
        [Obsolete("Please use another constructor using serviceId and messageId.")]
        public UserException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters)
            : base(message, innerException)
        {
            // This constructor does no null checks, so ServiceId and MessageId may be null here,
            // unlike with the other public constructors.
            m_ServiceId = serviceId;
            m_MessageId = messageId;
            m_Parameters = messageParameters;
        }

        /// <summary>
        /// Constructor used during serialization/deserialization.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.Demand,
             SerializationFormatter = true)]
        protected UserException(
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            // These keys must match the names written in GetObjectData, or deserialization throws
            // SerializationException.
            m_ServiceId = serializationInfo.GetString("ServiceId");
            m_MessageId = serializationInfo.GetString("MessageId");
            // This stays null when a null parameter set was serialized, because
            // MessageParamsToArray passes null through.
            m_Parameters = (MultilingualText[]) serializationInfo.GetValue("MessageParameters", typeof(MultilingualText[]));
        }


        ///<see cref="UserExceptionBase"/>
        public override string ServiceId
        {
            get { return m_ServiceId; }
        }
        
        ///<see cref="UserExceptionBase"/>
        public override string MessageId
        {
            get { return m_MessageId; }
        }

        ///<see cref="UserExceptionBase"/>
        public override IEnumerable<MultilingualText> MessageParameters
        {
            get { return m_Parameters; }
        }

        /// <summary>
        /// Cover for GetObjectData, for calls from Exception.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.Demand,
             SerializationFormatter = true)]
        public override void GetObjectData( System.Runtime.Serialization.SerializationInfo info,
                                            System.Runtime.Serialization.StreamingContext context)
        {
            if (null == info)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("ServiceId", ServiceId);
            info.AddValue("MessageId", MessageId);
            // Parameters are copied to an array because the field may hold any IEnumerable, and
            // only the declared array type round-trips through the serialization constructor.
            info.AddValue("MessageParameters", MessageParamsToArray(MessageParameters), typeof(MultilingualText[]));
            // The base data is added after the derived values. The order does not matter to
            // SerializationInfo, but the key names must not clash with the base keys.
            base.GetObjectData(info, context);
        }


        private static string MessageParamsToString(IEnumerable<MultilingualText> messageParameters)
        {
            // A null parameter set yields null, which string.Format prints as empty: "Params= [
            // ]". A null element inside the set throws NullReferenceException.
            return messageParameters == null ? null : string.Join(",", messageParameters.Select(param => param.ToString()));
        }

        private static MultilingualText[] MessageParamsToArray(IEnumerable<MultilingualText> messageParameters)
        {
            return messageParameters == null ? null : messageParameters.ToArray();
        }
    }
    #endregion
}
