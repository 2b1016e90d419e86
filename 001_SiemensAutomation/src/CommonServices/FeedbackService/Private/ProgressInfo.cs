/*
 * Describes one progress dialog definition. It holds the resource assembly and base name, the
 * service and message numbers, a title, core and detailed text ids, and whether the progress is
 * finite and interruptable. It also holds an optional success message and named alternate
 * messages. It is built either directly through the public constructor or from a metafile element
 * through the internal XmlReader constructor. The XML path reads the element's attributes first,
 * then fills each missing text id with a key derived from the service and message numbers, and
 * then walks the child elements to build the success and alternate messages.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.Automation.Basics.MetaService.MetaReading;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    [InternalUse]
    public sealed class ProgressInfo : SimpleMessage
    {
        public string AssemblyName => m_Assembly;

        public string ResourceBaseTypeName => m_ResourceBaseName;

        public short ServiceNumber => m_ServiceNumber;

        public int MessageId => m_MessageId;

        public string DialogTitle => m_DialogTitle;

        public SuccessMessage SuccessMessage => m_SuccessMessage;

        /// <summary>
        /// Returns a new copy on every call, so changes to the returned list never reach this
        /// instance; AddAlternateMessage is the way to add entries.
        /// </summary>
        public SortedList<string, AlternateMessage> AlternateMessages => new SortedList<string, AlternateMessage>(m_AlternateMessages);

        /// <summary>
        /// Only the XML constructor can leave the finite flag unset, which happens when the element
        /// has no type attribute; reading it then throws MetaException. The public constructor
        /// always sets it.
        /// </summary>
        public bool IsFinite
        {
            get
            {
                if (m_IsFinite == null)
                {
                    throw new MetaException();
                }
                return (bool)m_IsFinite;
            }
        }

        public bool IsInterruptable => m_IsInterruptable;

        private readonly string m_Assembly;
        private readonly string m_ResourceBaseName;
        private readonly short m_ServiceNumber;
        private int m_MessageId;
        private string m_DialogTitle;
        private bool? m_IsFinite;
        private SuccessMessage m_SuccessMessage;
        /// <summary>
        /// Defaults to true, so an element without an interruptable attribute is interruptable.
        /// </summary>
        private bool m_IsInterruptable = true;
        private readonly SortedList<string, AlternateMessage> m_AlternateMessages = new SortedList<string, AlternateMessage>();

        public ProgressInfo(short serviceNumber, string assembly, string resourceBase, int messageId, string dialogTitleId, string coreTextId, string detailedTextId, bool finite, bool interruptable, SuccessMessage successMessage) : base(coreTextId, detailedTextId)
        {
            m_Assembly = assembly;
            m_ResourceBaseName = resourceBase;
            m_ServiceNumber = serviceNumber;
            m_MessageId = messageId;
            m_DialogTitle = dialogTitleId;
            m_IsFinite = finite;
            m_IsInterruptable = interruptable;
            m_SuccessMessage = successMessage;
        }

        public void AddAlternateMessage(string key, AlternateMessage alternateMessage)
        {
            // SortedList.Add throws on a duplicate or null key, so each name can be registered
            // only once.
            m_AlternateMessages.Add(key, alternateMessage);
        }

        #region Metareading

        /// <summary>
        /// Expects the reader to be positioned on the progress element itself. Unless the element
        /// is empty, the reader stands on the element's end tag when the constructor returns.
        /// </summary>
        internal ProgressInfo(short serviceNumber, string assembly, string resourceBase, XmlReader reader)
        {
            if (string.IsNullOrEmpty(assembly))
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            if (string.IsNullOrEmpty(resourceBase))
            {
                throw new ArgumentNullException(nameof(resourceBase));
            }

            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            m_Assembly = assembly;
            m_ResourceBaseName = resourceBase;
            m_ServiceNumber = serviceNumber;

            // Captured before moving to the attributes, because XmlReader reports IsEmptyElement
            // as false while positioned on an attribute node.
            bool isEmptyElement = reader.IsEmptyElement;
            while (reader.MoveToNextAttribute())
            {
                InitializeAttribute(reader.Name, reader.Value);
            }

            // Runs after all attributes are read, so the derived keys use the final message id
            // whatever order the attributes appear in.
            InitializeMissingAttributes();

            if (isEmptyElement)
            {
                return;
            }

            // Stops at the first end tag read. Child elements are handled only through their
            // attributes, and text or other node types are skipped.
            while (true)
            {
                if (!reader.Read())
                {
                    // A document that ends before the closing tag is treated as malformed XML.
                    throw new XmlException("Unexpected end of Xml document");
                }
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    InitializeContent(reader);
                }
            }
        }

        private void InitializeAttribute(string name, string value)
        {
            switch (name)
            {
                case "coreText":
                    CoreText = value;
                    break;
                case "detailedText":
                    DetailedText = value;
                    break;
                case "dialogTitle":
                    m_DialogTitle = value;
                    break;
                case "type":
                    // Any value other than exactly finite gives false.
                    m_IsFinite = value == "finite";
                    break;
                case "interruptable":
                    // An empty value counts as true. Any other value must parse as a boolean:
                    // False gives false, and no throws FormatException.
                    m_IsInterruptable = string.IsNullOrEmpty(value) || bool.Parse(value);
                    break;
                case "messageId":
                    // int.Parse throws on a non-numeric value.
                    m_MessageId = int.Parse(value);
                    break;
            }
        }

        private void InitializeMissingAttributes()
        {
            if (string.IsNullOrEmpty(m_DialogTitle))
            {
                // Example: service 5 and message 12 give the title key FM_5-12_Title, and likewise
                // FM_5-12_Text and FM_5-12_Details below.
                m_DialogTitle = $"FM_{m_ServiceNumber}-{m_MessageId}_Title";
            }

            if (string.IsNullOrEmpty(CoreText))
            {
                CoreText = $"FM_{m_ServiceNumber}-{m_MessageId}_Text";
            }

            if (string.IsNullOrEmpty(DetailedText))
            {
                DetailedText = $"FM_{m_ServiceNumber}-{m_MessageId}_Details";
            }
        }

        private void InitializeContent(XmlReader reader)
        {
            // A later SuccessMessage element replaces an earlier one.
            if (reader.Name == "SuccessMessage")
            {
                string coreTextId = "", detailedTextId = "";
                bool? doNotShowAgainCheckbox;
                doNotShowAgainCheckbox = null;

                while (reader.MoveToNextAttribute())
                {
                    var content = reader.Value;
                    switch (reader.Name)
                    {
                        case "coreText":
                            coreTextId = content;
                            break;

                        case "detailedText":
                            detailedTextId = content;
                            break;

                        case "showAgainCheckBox":
                            // checked gives true, unchecked gives false and none gives null; any
                            // other value throws MetaException. A missing attribute also leaves
                            // null.
                            switch (content)
                            {
                                case "checked":
                                    doNotShowAgainCheckbox = true;
                                    break;

                                case "unchecked":
                                    doNotShowAgainCheckbox = false;
                                    break;

                                case "none":
                                    doNotShowAgainCheckbox = null;
                                    break;

                                default:
                                    throw new MetaException();
                            }
                            break;
                    }
                }

                // With service 5 and message 12, the defaults are FM_5-12_Success and
                // FM_5-12_Success_Details.
                if (string.IsNullOrEmpty(coreTextId))
                {
                    coreTextId = $"FM_{m_ServiceNumber}-{m_MessageId}_Success";
                }

                if (string.IsNullOrEmpty(detailedTextId))
                {
                    detailedTextId = $"FM_{m_ServiceNumber}-{m_MessageId}_Success_Details";
                }

                m_SuccessMessage = new SuccessMessage(coreTextId, detailedTextId, doNotShowAgainCheckbox);
            }

            if (reader.Name == "AlternateMessage")
            {
                string coreTextId = "", detailedTextId = "", name = "";

                while (reader.MoveToNextAttribute())
                {
                    var content = reader.Value;
                    switch (reader.Name)
                    {
                        case "coreText":
                            coreTextId = content;
                            break;

                        case "detailedText":
                            detailedTextId = content;
                            break;

                        case "name":
                            name = content;
                            break;
                    }
                }

                // The name is both the list key and part of the default text keys, so it is
                // required.
                if (string.IsNullOrEmpty(name))
                {
                    throw new MetaException();
                }

                if (string.IsNullOrEmpty(coreTextId))
                {
                    // For service 5, message 12 and name Compile, the defaults are
                    // FM_5-12_Progress_Compile and FM_5-12_Progress_Compile_Details.
                    coreTextId = $"FM_{m_ServiceNumber}-{m_MessageId}_Progress_{name}";
                }

                if (string.IsNullOrEmpty(detailedTextId))
                {
                    detailedTextId = $"FM_{m_ServiceNumber}-{m_MessageId}_Progress_{name}_Details";
                }

                // A second AlternateMessage element with the same name throws from SortedList.Add.
                m_AlternateMessages.Add(name, new AlternateMessage(coreTextId, detailedTextId));
            }
        }

        #endregion
    }
}
