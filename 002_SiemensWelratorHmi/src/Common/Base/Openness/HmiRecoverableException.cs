using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
    /// <summary>
    /// Recoverable user exception, derived from UserExceptionBase, that carries an optional error code.
    /// </summary>
    public class HmiRecoverableException : UserExceptionBase
    {
        /// <summary>
        /// Constructor of Feedback-Exception
        /// </summary>
        public HmiRecoverableException()
        {
            // ErrorCode is set to empty in every constructor except the one taking errorCode, so
            // only that one can leave it null.
            this.ErrorCode = string.Empty;
        }

        /// <summary>
        /// Constructor of Feedback-Exception, without inner-exception
        /// </summary>
        /// <param name="message">Message which describes the reason of the error</param>
        public HmiRecoverableException(string message)
            : base(message)
        {
            this.ErrorCode = string.Empty;
        }

        /// <summary>
        /// Constructor of Feedback-Exception, without inner-exception
        /// </summary>
        /// <param name="message">Message which describes the reason of the error</param>
        /// <param name="errorCode">The error code.</param>
        public HmiRecoverableException(string message, string errorCode)
            : base(message)
        {
            // Stored as passed, so it may be null.
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Constructor of Feedback-Exception, with inner-exception
        /// </summary>
        /// <param name="message">Message which describes the reason of the error</param>
        /// <param name="innerException">Exception which has been catched the first time</param>
        public HmiRecoverableException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.ErrorCode = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the HmiRecoverableException class.
        /// </summary>
        /// <param name="info">The serialization data.</param>
        /// <param name="context">The streaming context.</param>
        protected HmiRecoverableException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            // ErrorCode is not read from the serialization data and is always empty after
            // deserialization.
            this.ErrorCode = string.Empty;
        }

        /// <summary>
        /// Error code.
        /// </summary>
        public string ErrorCode { get; }

        #region Overriden Members
        /// <summary>
        /// Gets the service ID that is used to translate this user defined exception.
        /// </summary>
        public override string ServiceId
        {
            get
            {
                // Translation lookup uses this service ID together with MessageId. Changing either
                // string changes which translated text is found.
                return "Simatic-Hmi-Common-Openness-FeedbackService";
            }
        }

        /// <summary>
        /// Gets the message ID that is used to translate this user defined exception.
        /// </summary>
        public override string MessageId
        {
            get
            {
                return "ExceptionMessage";
            }
        }

        /// <summary>
        /// Gets the arguments that are used to translate this user defined exception.
        /// </summary>
        public override IEnumerable<Automation.Basics.Multilingual.MultilingualText> MessageParameters
        {
            get
            {
                // The message text is the only translation parameter and is converted implicitly
                // to MultilingualText.
                return new List<Automation.Basics.Multilingual.MultilingualText>() { (Automation.Basics.Multilingual.MultilingualText) this.Message };
            }
        }
        #endregion
    }
}
