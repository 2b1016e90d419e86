/*
 * Defines an exception that carries three extras besides the standard message and inner exception:
 * an arbitrary argument object, a help id and an optional message cell. ServiceId, MessageId,
 * MessaceCell and MessageParameters are all answered by the private provider in m_MessageProvider.
 * That provider is either a NullMessage, which returns null for everything, or an
 * AvailableMessage, which reads the values from the cell. SetMessageCell is the only place that
 * swaps the provider, so derived classes call it to attach a cell.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;
using MultilingualText = Siemens.Automation.Basics.Multilingual.MultilingualText;

namespace Siemens.Automation.Basics
{
    [Serializable]
    [PublicUse]
    public class AutomationException : UserExceptionBase
    {
        /// <summary>
        /// The field initializer runs for every constructor, including the serialization one, so
        /// each instance starts with NullMessage and the message members return null until
        /// SetMessageCell supplies a cell.
        /// </summary>
        private IMessageProvider m_MessageProvider = new NullMessage();
        private object m_Argument;
        /// <summary>
        /// Stays 0 unless a derived class calls SetHelpId.
        /// </summary>
        private int m_HelpId;

        public AutomationException()
            : base()
        {
        }

        public AutomationException(string message)
            : base(message)
        {
        }

        public AutomationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected AutomationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// This is the only constructor that sets the argument; the others leave it null until
        /// SetArgument is called.
        /// </summary>
        public AutomationException(string message, object argument)
            : base(message)
        {
            m_Argument = argument;
        }

        public object Argument
        {
            get { return m_Argument; }
        }

        public int HelpId
        {
            get { return m_HelpId; }
        }


        /// <summary>
        /// Public, so the argument can be attached or replaced after construction, overwriting any
        /// value passed to the constructor.
        /// </summary>
        public void SetArgument(object argument)
        {
            m_Argument = argument;
        }

        protected void SetHelpId(int helpId)
        {
            m_HelpId = helpId;
        }

        public override string ServiceId
        {
            get { return m_MessageProvider.GetServiceId(); }
        }

        public override string MessageId
        {
            get { return m_MessageProvider.GetMessageId(); }
        }

        public IMessageCell MessaceCell
        {
            get { return m_MessageProvider.GetMessageCell(); }
        }

        public override IEnumerable<MultilingualText> MessageParameters
        {
            get { return m_MessageProvider.GetParameters(); }
        }

        protected void SetMessageCell(IMessageCell messageCell)
        {
            // Passing null resets the provider to NullMessage instead of storing a null provider,
            // so the properties above always have an object to delegate to.
            m_MessageProvider = messageCell != null ? (IMessageProvider) new AvailableMessage(messageCell) : new NullMessage();
        }

        private interface IMessageProvider
        {
            IMessageCell GetMessageCell();
            string GetServiceId();
            string GetMessageId();
            IEnumerable<MultilingualText> GetParameters();
        }

        #region provider classes

        /// <summary>
        /// Null object that lets the properties delegate unconditionally, with every query
        /// returning null.
        /// </summary>
        private class NullMessage : IMessageProvider
        {
            #region IMessageProvider Members

            public IMessageCell GetMessageCell()
            {
                return null;
            }

            public string GetServiceId()
            {
                return null;
            }

            public string GetMessageId()
            {
                return null;
            }

            public IEnumerable<MultilingualText> GetParameters()
            {
                return null;
            }

            #endregion
        }

        private class AvailableMessage : IMessageProvider
        {
            private readonly IMessageCell m_Message;

            public AvailableMessage(IMessageCell message)
            {
                m_Message = message;
            }

            #region IMessageProvider Members

            public IMessageCell GetMessageCell()
            {
                return m_Message;
            }

            public string GetServiceId()
            {
                return m_Message.Id.ServiceId;
            }

            public string GetMessageId()
            {
                return m_Message.Id.MessageId;
            }

            /// <summary>
            /// Converts each dynamic parameter of the cell into a MultilingualText, keeping the
            /// array order; a null DynamicParameters array yields null rather than an empty
            /// sequence.
            /// </summary>
            public IEnumerable<MultilingualText> GetParameters()
            {
                object[] dynamicParameters = m_Message.DynamicParameters;
                if (dynamicParameters == null)
                {
                    return null;
                }
                else
                {
                    MultilingualText[] texts = new MultilingualText[dynamicParameters.Length];
                    for (int i = 0; i < dynamicParameters.Length; ++i)
                    {
                        object parameter = dynamicParameters[i];
                        // An existing MultilingualText is reused as is, and a MultilingualBase
                        // that is also a SerializableMultilingual is wrapped. Anything else is
                        // wrapped by its string value, or by ToString() for non-strings, so the
                        // int 5 becomes text built from "5".
                        texts[i] = parameter as MultilingualText ??
                                   new MultilingualText(
                                       ((parameter as MultilingualBase) as SerializableMultilingual) ??
                                       (parameter as string ?? parameter.ToString()));
                    }
                    return texts;
                }
            }

            #endregion
        }

        #endregion
    }
}
