namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    using System;
    using System.Runtime.Serialization;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;

    /// <summary>
    /// Derives from AutomationException and adds no fields, so the serialization constructor only
    /// has to pass through to the base.
    /// </summary>
    public class HmiNonRecoverableException : AutomationException
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiNonRecoverableException"/> class.
        /// </summary>
        /// <param name="feedbackService">The feedback service.</param>
        /// <param name="serviceId">The service ID.</param>
        /// <param name="messageId">The message ID.</param>
        /// <param name="title">The title.</param>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="System.ArgumentNullException">feedbackService</exception>
        public HmiNonRecoverableException(IFeedbackService feedbackService, string serviceId, string messageId, MultiLanguageString title, MessageCellParameters parameters)
        {
            // Checked first because the service is dereferenced below; a null would otherwise
            // surface as a NullReferenceException instead of an ArgumentNullException naming the
            // parameter.
            if (feedbackService == null)
            {
                throw new ArgumentNullException("feedbackService");
            }
            // The service id, message id, title and parameters are not checked here and go to the
            // service as given.
            IMessageCell feedback = feedbackService.CreateMessageCell(serviceId, messageId, title, parameters);
            // The base is built with its parameterless constructor, so this cell is the only
            // message this constructor supplies.
            this.SetMessageCell(feedback);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiNonRecoverableException"/> class.
        /// </summary>
        public HmiNonRecoverableException()
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="HmiNonRecoverableException"/> class.
        /// </summary>
        /// <param name="message">Message, with context specifically to this instance. A possible solution how to avoid this exception should be given.</param>
        public HmiNonRecoverableException(string message) : base(message)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="HmiNonRecoverableException"/> class.
        /// </summary>
        /// <param name="message">Message, with context specifically to this instance. A possible solution how to avoid this exception should be given.</param>
        /// <param name="innerException">The inner exception.</param>
        public HmiNonRecoverableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiNonRecoverableException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected HmiNonRecoverableException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
