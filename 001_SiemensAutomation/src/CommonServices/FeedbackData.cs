/*
 * Loads the feedback messages defined in one meta file and builds message cells from them.
 * ReadServiceIdAndOverloadsAttribute is a separate pass over a stream that pulls only the service
 * id and overloads flag from the FeedbackMessages element. InitFromXml starts on that element,
 * reads its remaining attributes, and then stores each message read after it in a dictionary keyed
 * by message name, rejecting duplicate feedback numbers. CreateMessageCell looks up a stored
 * definition by message id and initializes a MessageCell with the file's resource base name,
 * assembly name and, as a fallback, help file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics;

#pragma warning disable 1591
namespace Siemens.Automation.CommonServices
{
    internal class FeedbackData
    {
        private int m_ServiceNumber;
        private string m_ResourceBaseName;
        private string m_AssemblyName;
        private string m_HelpFile;
        private string m_FileSource;
        readonly Dictionary<string, SingleFeedbackMessage> m_FeedbackMessages = new Dictionary<string, SingleFeedbackMessage>();

        public string HelpFile
        {
            get
            {
                return m_HelpFile;
            }
        }

        public int ServiceNumber
        {
            get
            {
                return m_ServiceNumber;
            }
        }

        public string FileSource
        {
            get
            {
                return m_FileSource;
            }
            set
            {
                m_FileSource = value;
            }
        }

        internal Dictionary<string, SingleFeedbackMessage> FeedbackMessages
        {
            get
            {
                return m_FeedbackMessages;
            }
        }

        /// <summary>
        /// Private, so instances come only from InitFromXml.
        /// </summary>
        private FeedbackData() { }

        /// <summary>
        /// Returns null when no FeedbackMessages element is found or the XML is malformed;
        /// overloads defaults to false.
        /// </summary>
        internal static string ReadServiceIdAndOverloadsAttribute(Stream metaStream, out bool overloads)
        {
            string serviceId = null;
            overloads = false;
            using (var dataReader = new System.Xml.XmlTextReader(metaStream))
            {
                // do not preserve whitespaces on read
                dataReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;

                // The loop advances node by node until a node named FeedbackMessages; found turns
                // false if the stream ends first.
                try
                {
                    // read up to MetaDataDefinition
                    bool found;
                    while ((found = dataReader.Read()) && !(XmlDescriptors.FeedbackMessages.Equals(dataReader.Name)));

                    // a valid FeedbackService meta file found
                    if (found && dataReader.HasAttributes)
                    {
                        // i counts the two wanted attributes and stops the scan once both are
                        // seen; other attributes are skipped without counting. For attributes
                        // Assembly, ServiceId and Overloads, Assembly is skipped, ServiceId makes
                        // i 1, and Overloads makes it 2.
                        int i = 0;
                        while (i < 2 && dataReader.MoveToNextAttribute())
                        {
                            string attributeValue = dataReader.Value;
                            string attributename = dataReader.Name;
                            if (XmlDescriptors.FeedbackMessages.ServiceId.Equals(attributename))
                            {
                                serviceId = attributeValue;
                                i++;
                            }
                            else if (XmlDescriptors.FeedbackMessages.Overloads.Equals(attributename))
                            {
                                // Any value other than exactly "false", such as "False" or "no",
                                // counts as true.
                                overloads = attributeValue != "false";
                                i++;
                            }
                        }
                    }
                }
                catch (System.Xml.XmlException)
                {
                    // On malformed XML, overloads keeps whatever value it was given before the
                    // error.
                    serviceId = null;
                }
            }
            return serviceId;
        }

        /// <summary>
        /// Expects the reader to be positioned on the FeedbackMessages element and returns null
        /// otherwise.
        /// </summary>
        internal static FeedbackData InitFromXml(System.Xml.XmlReader xmlReader, string fileName)
        {
            if (xmlReader == null || !XmlDescriptors.FeedbackMessages.Equals(xmlReader.Name))
            {
                return null;
            }

            // Captured before the attributes are read, because once the reader moves onto an
            // attribute node IsEmptyElement reports false.
            bool isEmpty = xmlReader.IsEmptyElement;

            FeedbackData data = new FeedbackData();
            if (!data.ReadAttributeValues(xmlReader))
            {
                return null;
            }

            if (isEmpty)
            {
                return data;
            }

            // Reads every remaining node of the reader; nodes for which no message or name comes
            // back are skipped. The service number passed in was set from the attributes just
            // read.
            while (xmlReader.Read())
            {
                string fd;
                SingleFeedbackMessage s = SingleFeedbackMessage.InitFromXml(xmlReader, data.m_ServiceNumber, out fd);
                // A repeated name is ignored and the first definition is kept, whereas a new name
                // reusing a stored feedback number throws. After A#1 and B#2, a second A#3 is
                // dropped, but C#2 raises MetaException.
                if (s != null && fd != null && !data.m_FeedbackMessages.TryGetValue(fd, out var _))
                {
                    // A linear scan over the stored messages, so each addition costs time
                    // proportional to the number already stored.
                    foreach (SingleFeedbackMessage o in data.m_FeedbackMessages.Values)
                    {
                        int n = s.FeedbackNumber;
                        if (n == o.FeedbackNumber)
                        {
                            throw new Siemens.Automation.Basics.MetaService.MetaReading.MetaException(
                              string.Format("Duplicated feedback number {0} at FeedbackService meta file '{1}'", n, fileName));
                        }
                    }

                    data.m_FeedbackMessages.Add(fd, s);
                }
            }

            return data;
        }

        internal int FeedbackCount
        {
            get
            {
                return m_FeedbackMessages.Count;
            }
        }

        internal SingleFeedbackMessage GetFeedback(string name)
        {
            // Unknown names yield null.
            m_FeedbackMessages.TryGetValue(name, out SingleFeedbackMessage feedback);
            return feedback;
        }

        /// <summary>
        /// Returns null when messageId has no definition in this file.
        /// </summary>
        public IMessageCell CreateMessageCell(string serviceId, string messageId, MultiLanguageString title, MessageCellParameters parameters, string[] attributes)
        {
            SingleFeedbackMessage messageDefinition = GetFeedback(messageId);
            if (messageDefinition == null)
            {
                return null;
            }

            IFeedbackMessageInternal messageCell = new MessageCell(messageDefinition.MsgClass, new FeedbackId(serviceId, messageId), ServiceNumber, title, attributes);
            messageCell.Initialize(messageDefinition, m_ResourceBaseName, m_AssemblyName, title, parameters);

            // The file-level help file applies only when Initialize left the cell without one.
            if (messageCell.HelpFile == null)
            {
                messageCell.SetHelpFile(m_HelpFile);
            }

            return messageCell;
        }

        /// <summary>
        /// Attributes it does not recognize are ignored; ServiceId and Overloads are handled by
        /// ReadServiceIdAndOverloadsAttribute.
        /// </summary>
        private bool ReadAttributeValues(System.Xml.XmlReader xmlReader)
        {
            // read all attributes of FeedbackMessages
            while (xmlReader.MoveToNextAttribute())
            {
                string attributeValue = xmlReader.Value;
                string attributename = xmlReader.Name;
                if (XmlDescriptors.FeedbackMessages.Assembly.Equals(attributename))
                {
                    m_AssemblyName = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.ResourceBaseName.Equals(attributename))
                {
                    m_ResourceBaseName = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.HelpFile.Equals(attributename))
                {
                    m_HelpFile = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.ServiceNumber.Equals(attributename))
                {
                    // A missing attribute leaves the service number at 0, and a non-numeric value
                    // makes Convert.ToInt32 throw a FormatException.
                    m_ServiceNumber = Convert.ToInt32(attributeValue);
                }
                else if (XmlDescriptors.FeedbackMessages.ServiceId.Equals(attributename))
                {
                    // already read
                }
                else if (XmlDescriptors.FeedbackMessages.Overloads.Equals(attributename))
                {
                    // already read
                }
            }

            return true;
        }
    }
}
