using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Diagnostics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Base class for all exceptions in the CommonServices
    /// </summary>
    [Serializable]
    [PublicUse]
    public class ProjectBaseException : AutomationException, IProjectBaseException
    {
        private string m_MessageId;
        private object[] m_MessageParams;

        /// <summary>
        /// Constructs a new exception without additional information
        /// </summary>
        public ProjectBaseException()
        {
        }

        /// <summary>
        /// Constructs a new exception with a user-Friendly message
        /// </summary>
        /// <param name="errorMessage"></param>
        public ProjectBaseException(string errorMessage):base(errorMessage)
        {
        }

        /// <summary>
        /// Constructs a new exception with a message and an inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ProjectBaseException(string message, Exception innerException):base(message,innerException)
        {
            // The message text doubles as the message id.
            m_MessageId = message;
        }

        /// <summary>
        /// Constructs a new exception with a messageId, an inner exception and message params
        /// </summary>
        /// <param name="messageId">the unique id or message</param>
        /// <param name="innerException">the inner exception</param>
        /// <param name="messageParams">message params for the message</param>
        public ProjectBaseException(string messageId, Exception innerException, params object[] messageParams)
            : base(messageId, innerException)
        {
            m_MessageId = messageId;
            // The array is kept as passed, not copied.
            m_MessageParams = messageParams;
        }

        protected ProjectBaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string ServiceId
        {
            get
            {
                // Without a message cell this fixed service id is reported; with one, the base
                // class supplies it.
                if (MessaceCell == null)
                    return "Automation-CommonServices-ProjectManager";
                return base.ServiceId;
            }
        }

        #region IProjectBaseException Members

        public override string MessageId
        {
            get
            {
                // An attached message cell always wins, so the id stored by the constructors or
                // SetMessageId is then ignored.
                if (MessaceCell != null)
                    return base.MessageId;

                return m_MessageId;
            }
        }

        public void SetMessageId(string messageId)
        {
            m_MessageId = messageId;
        }

        /// <summary>
        /// Does nothing when the exception is null or is not a ProjectBaseException.
        /// </summary>
        public static void SetMessageId(Exception exception, string messageId)
        {
            ProjectBaseException projectBaseException = exception as ProjectBaseException;
            if (projectBaseException != null)
            {
                projectBaseException.SetMessageId(messageId);
            }
        }

        /// <summary>
        /// Replaces any earlier parameters. They are ignored while a message cell is attached.
        /// </summary>
        public void SetMessageParameters(params object[] messageParams)
        {
            m_MessageParams = messageParams;
        }

        public override IEnumerable<MultilingualText> MessageParameters
        {
            get
            {
                // Lazy iterator, so the source is chosen when enumeration starts. Each entry is
                // rendered through ToString, so a null entry throws NullReferenceException.
                if (MessaceCell != null)
                {
                    foreach (object item in MessaceCell.DynamicParameters)
                        yield return (MultilingualText)item.ToString();
                }
                else
                {
                    // With no parameters the sequence is empty.
                    if (m_MessageParams != null)
                    {
                        foreach (object item in m_MessageParams)
                            yield return (MultilingualText)item.ToString();
                    }
                }
            }
        }

        #endregion
    }
}
