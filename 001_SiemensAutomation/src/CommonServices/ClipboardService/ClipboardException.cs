#if !SILVERLIGHT
using System;
using Siemens.Automation.ComponentContracts;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// Exception for all clipboard-related actions.
    /// </summary>
    [SerializableAttribute]
    [PublicUseAttribute]
    public class ClipboardException : Exception
    {
        private string m_FeedbackMessageId;
        private bool m_IsFeedbackIdExtension;

        /// <summary>
        /// Default constructor of the class <see cref="ClipboardException"/> class.
        /// </summary>
        public ClipboardException()
        {
            // No code here.
        }
        /// <summary>
        /// Constructor of the class <see cref="ClipboardException"/> 
        /// with a <paramref name="message"/>.
        /// </summary>
        /// <param name="message">Message to hold.</param>
        public ClipboardException(string message)
            : base(message)
        {
            // No code here.
        }
        /// <summary>
        /// Constructor of the class <see cref="ClipboardException"/> with a 
        /// <paramref name="message"/> and a 
        /// <paramref name="feedbackId"/>.
        /// </summary>
        /// <param name="message">Message to hold.</param>
        /// <param name="feedbackId">Error message ID.</param>
        /// <param name="isFeedbackIdExtension">Flag describing if <paramref name="feedbackId"/> is part of another message.</param>
        public ClipboardException(string message, string feedbackId, bool isFeedbackIdExtension)
            : base(message)
        {
            m_FeedbackMessageId = feedbackId;
            m_IsFeedbackIdExtension = isFeedbackIdExtension;
        }
        /// <summary>
        /// Constructor of the class <see cref="ClipboardException"/> with a 
        /// <paramref name="message"/> and an 
        /// <paramref name="innerException"/>.
        /// </summary>
        /// <param name="message">Message to hold.</param>
        /// <param name="innerException">Holded <see cref="Exception"/>.</param>
        public ClipboardException(string message, Exception innerException)
            : base(message, innerException)
        {
            // No code here.
        }
        /// <summary>
        /// constructor of the class <see cref="ClipboardException"/> with a 
        /// <paramref name="message"/>, an 
        /// <paramref name="innerException"></paramref> and
        /// <paramref name="feedbackId"/>.
        /// </summary>
        /// <param name="message">Message to hold.</param>
        /// <param name="innerException">Holded <see cref="Exception"/>.</param>
        /// <param name="feedbackId">Error message ID.</param>
        /// <param name="isFeedbackIdExtension">Flag describing if <paramref name="feedbackId"/> is part of another message.</param>
        public ClipboardException(string message, Exception innerException, string feedbackId, bool isFeedbackIdExtension)
            : base(message, innerException)
        {
            m_FeedbackMessageId = feedbackId;
            m_IsFeedbackIdExtension = isFeedbackIdExtension;
        }

#if !SILVERLIGHT
        /// <summary>
        /// Serialization constructor of the class <see cref="ClipboardException"/>.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds
        ///                     the serialized object data about the exception 
        ///                    being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains 
        ///                       contextual information about the source or destination.</param>
        protected ClipboardException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // No code here.
        }
#endif
        /// <summary>
        /// Get the id of the business error message.
        /// </summary>
        public string FeedbackId
        {
            get { return m_FeedbackMessageId; }
        }
        /// <summary>
        /// Get, if the <see cref="FeedbackId"/> is part of another message.
        /// </summary>
        public bool IsFeedbackIdExtension
        {
            get { return m_IsFeedbackIdExtension; }
        }
    }
}
#endif
