/*
 * Parses one FeedbackMessage element of a feedback meta file from an XmlReader into a
 * SingleFeedbackMessage. XmlDescriptors holds the element and attribute names and the
 * string-to-enum helpers. InitFromXml reads the element's attributes first, then takes each child
 * element in turn. It offers the child to the button list and then to the handlers for the check
 * box, edit field, shield icon, secondary message, alternate message and relabel nodes, and the
 * first handler that recognises the node consumes it. Handlers that build default text IDs from
 * the feedback number, or that change buttons, rely on the attributes and on earlier children that
 * have already been read. Afterwards the message class is adjusted, and an Ok button is added when
 * no button was defined.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.FeedbackService.Private;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Name tables for the feedback meta file. Each nested static class stands for one element and
    /// has a NodeName, an Equals test against a reader's Name, and NamedLeaf fields for its
    /// attributes.
    /// </summary>
    internal static class XmlDescriptors
    {
        /// <summary>
        /// Matches enum names ignoring case, and anything that does not parse falls back to
        /// Information. Enum.TryParse also accepts numeric strings, even for values that have no
        /// named member.
        /// </summary>
        public static SecondaryMessageClass StringToSecondaryMessageClass(string messageClass)
        {
            SecondaryMessageClass ret;
            if (!Enum.TryParse(messageClass, true, out ret))
            {
                ret = SecondaryMessageClass.Information;
            }
            return ret;
        }

        /// <summary>
        /// This match is case-sensitive, unlike the secondary class parser. For example, "Error"
        /// parses, while "error" becomes Undefined.
        /// </summary>
        public static MessageClass StringToMessageClass(string messageClass)
        {
            MessageClass ret;
            if (!Enum.TryParse(messageClass, out ret))
            {
                ret = MessageClass.Undefined;
            }
            return ret;
        }

        /// <summary>
        /// Advances the reader until it sits on an end element, or until Read fails at the end of
        /// input, and it stops at the first end element it meets. An empty element has no end tag,
        /// so the reader is left where it is.
        /// </summary>
        public static void MoveToEndElement(XmlReader xmlReader, bool nodeEmpty)
        {
            if (!nodeEmpty)
            {
                do
                {
                } while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.Read());
            }
        }

        /// <summary>
        /// An attribute name that compares with a reader's Name using the invariant culture and
        /// ignoring case.
        /// </summary>
        internal class NamedLeaf : IEquatable<string>
        {
            private readonly string m_Name;

            public NamedLeaf(string name)
            {
                m_Name = name;
            }

            public bool Equals(string other)
            {
                return m_Name.Equals(other, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public static class FeedbackMessages
        {
            /// <summary>
            /// Matches the root node name ignoring case.
            /// </summary>
            public static bool Equals(string other)
            {
                return NodeName.Equals(other, StringComparison.InvariantCultureIgnoreCase);
            }

            public static string NodeName = "FeedbackMessages";

            public static readonly NamedLeaf ServiceId = new NamedLeaf("serviceid");
            public static readonly NamedLeaf ServiceNumber = new NamedLeaf("servicenumber");
            public static readonly NamedLeaf ResourceBaseName = new NamedLeaf("resourcebasename");
            public static readonly NamedLeaf Assembly = new NamedLeaf("assembly");
            public static readonly NamedLeaf HelpFile = new NamedLeaf("helpfile");
            public static readonly NamedLeaf Overloads = new NamedLeaf("overloads");

            public static class FeedbackMessage
            {
                public static bool Equals(string other)
                {
                    return NodeName.Equals(other, StringComparison.InvariantCultureIgnoreCase);
                }

                public static string NodeName = "FeedbackMessage";

                public static readonly NamedLeaf Type = new NamedLeaf("type");
                public static readonly NamedLeaf Id = new NamedLeaf("id");
                public static readonly NamedLeaf FeedbackNumber = new NamedLeaf("feedbacknumber");
                public static readonly NamedLeaf CoreTextId = new NamedLeaf("coretextid");
                public static readonly NamedLeaf DetailedTextId = new NamedLeaf("detailedtextid");
                public static readonly NamedLeaf DetailedTextContainsCoreInfo = new NamedLeaf("detailedtextcontainscoreinfo");
                public static readonly NamedLeaf HelpId = new NamedLeaf("helpid");
                public static readonly NamedLeaf HelpFile = new NamedLeaf("helpfile");
                /// <summary>
                /// The mixed case in this name has no effect, because NamedLeaf ignores case.
                /// </summary>
                public static readonly NamedLeaf FeedbackSuppressionEnabled = new NamedLeaf("FeedbackSuppressionEnabled");

                public static class DoNotShowAgainCheckBox
                {
                    public static bool Equals(string other)
                    {
                        return NodeName.Equals(other, StringComparison.InvariantCultureIgnoreCase);
                    }

                    public static string NodeName = "DoNotShowAgainCheckBox";

                    public static readonly NamedLeaf LabelId = new NamedLeaf("labelid");
                }

                public static class EditField
                {
                    public static bool Equals(string other)
                    {
                        // The two-argument Equals here binds to the static object.Equals, so this
                        // node name must match exactly, case included. The same holds for Relabel,
                        // ShieldIcon, AlternateMessage and SecondaryMessage.
                        return Equals(NodeName, other);
                    }

                    public static string NodeName = "EditField";

                    public static readonly NamedLeaf LabelId = new NamedLeaf("labelid");
                }

                public static class Buttons
                {
                    public static bool Equals(string other)
                    {
                        return NodeName.Equals(other, StringComparison.InvariantCultureIgnoreCase);
                    }

                    public static string NodeName = "Buttons";

                    public static readonly NamedLeaf Combination = new NamedLeaf("combination");
                    public static readonly NamedLeaf Default = new NamedLeaf("default");
                    public static readonly NamedLeaf SelectionIfInvisible = new NamedLeaf("selectionifinvisible");
                }

                public static class Relabel
                {
                    public static bool Equals(string other)
                    {
                        return Equals(NodeName, other);
                    }

                    public static string NodeName = "Relabel";

                    public static readonly NamedLeaf Button = new NamedLeaf("button");
                    public static readonly NamedLeaf LabelId = new NamedLeaf("labelid");
                }

                public static class ShieldIcon
                {
                    public static bool Equals(string other)
                    {
                        return Equals(NodeName, other);
                    }

                    public static string NodeName = "ShieldIcon";

                    public static readonly NamedLeaf Button = new NamedLeaf("button");
                }

                public static class AlternateMessage
                {
                    public static bool Equals(string other)
                    {
                        return Equals(NodeName, other);
                    }

                    public static string NodeName = "AlternateMessage";

                    public static readonly NamedLeaf Name = new NamedLeaf("name");
                    public static readonly NamedLeaf CoreText = new NamedLeaf("coretext");
                    public static readonly NamedLeaf DetailedText = new NamedLeaf("detailedtext");
                }

                public static class SecondaryMessage
                {
                    public static bool Equals(string other)
                    {
                        return Equals(NodeName, other);
                    }

                    public static string NodeName = "SecondaryMessage";

                    public static readonly NamedLeaf Type = new NamedLeaf("type");
                    public static readonly NamedLeaf Text = new NamedLeaf("text");
                }
            }
        }

        /// <summary>
        /// Matches the one-argument static Equals methods above, so a node test can be passed to
        /// InitSubnodeWithLabelAttribute as a method group.
        /// </summary>
        internal delegate bool EqualsDelegate(string another);
    }

    /// <summary>
    /// Holds the settings of one feedback message as read from XML. Instances come only from
    /// InitFromXml, because the constructor is private.
    /// </summary>
    internal class SingleFeedbackMessage
    {
        #region Members

        private MessageClass m_MessageClass;
        private int m_FeedbackNumber;
        private string m_CoreTextId;
        private string m_DetailedTextId;
        /// <summary>
        /// Stays -1 when the element has no helpid attribute.
        /// </summary>
        private int m_HelpId = -1;
        private string m_HelpFile;
        private bool m_DetailedTextContainsCoreInfo;
        private bool m_FeedbackSuppressionEnabled;
        private string m_DoNotShowAgainCheckbox;
        private string m_EditFieldLabel;
        private string m_SecondaryTextId;
        private SecondaryMessageClass m_SecondaryMessageClass;
        /// <summary>
        /// A Buttons child replaces this list as a whole. Relabel and ShieldIcon children change
        /// entries of whichever list is current at the moment they are read.
        /// </summary>
        private ButtonList m_ButtonList = new ButtonList();
        /// <summary>
        /// Keyed by the alternate message's name attribute.
        /// </summary>
        private readonly Dictionary<string, AlternateMessage> m_AlternateOptions = new Dictionary<string, AlternateMessage>();

        #endregion

        #region Properties
        public MessageClass MsgClass
        {
            get { return m_MessageClass; }
        }

        public int FeedbackNumber
        {
            get { return m_FeedbackNumber; }
        }

        public string CoreTextId
        {
            get { return m_CoreTextId; }
        }

        public string DetailedTextId
        {
            get { return m_DetailedTextId; }
        }

        public string SecondaryTextId
        {
            get { return m_SecondaryTextId; }
        }

        public SecondaryMessageClass SecondaryMessageClass
        {
            get { return m_SecondaryMessageClass; }
        }

        public int HelpId
        {
            get { return m_HelpId; }
        }

        public string HelpFile
        {
            get { return m_HelpFile; }
        }

        public string DoNotShowAgainCheckbox
        {
            get { return m_DoNotShowAgainCheckbox; }
        }

        public string EditFieldLabel
        {
            get { return m_EditFieldLabel; }
        }

        public bool DetailedTextContainsCoreInfo
        {
            get { return m_DetailedTextContainsCoreInfo; }
        }

        public bool FeedbackSuppressionEnabled
        {
            get { return m_FeedbackSuppressionEnabled; }
        }

        public ButtonList Buttons
        {
            get { return m_ButtonList; }
        }

        public Dictionary<string, AlternateMessage> AlternateMessages
        {
            get { return m_AlternateOptions; }
        }

        /// <summary>
        /// These button members read the current list, which holds at least one button once
        /// InitFromXml has finished.
        /// </summary>
        public int ButtonCount
        {
            get { return m_ButtonList.Count; }
        }

        public string DefaultButtonId
        {
            get { return m_ButtonList.DefaultButtonId; }
        }

        public string SelectionIfInvisibleButtonId
        {
            get { return m_ButtonList.SelectionIfInvisibleButtonId; }
        }
        #endregion

        #region Private constructor
        private SingleFeedbackMessage() { }
        #endregion

        #region Public static methods
        /// <summary>
        /// When the reader is not on a FeedbackMessage start element, this returns null, leaves
        /// feedbackId null and does not move the reader. Otherwise feedbackId receives the trimmed
        /// id attribute, or null if there is none. Malformed numeric or boolean attributes throw
        /// from Convert, and invalid child nodes throw XmlSchemaValidationException.
        /// </summary>
        public static SingleFeedbackMessage InitFromXml(XmlReader xmlReader, int serviceNumber, out string feedbackId)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            feedbackId = null;
            SingleFeedbackMessage ret = null;
            if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Equals(xmlReader.Name) &&
                xmlReader.NodeType == XmlNodeType.Element)
            {
                ret = new SingleFeedbackMessage();
                // Captured before the attributes are read, because XmlReader.IsEmptyElement is
                // false while the reader sits on an attribute.
                var emptyElement = xmlReader.IsEmptyElement;

                // Attributes are read before any child, so m_FeedbackNumber is already known when
                // children build default text IDs from it.
                feedbackId = ret.ReadAttributeValues(xmlReader);

                if (!emptyElement)
                {
                    // After the attributes, Read moves from the last attribute to the first node
                    // inside the element.
                    while (xmlReader.Read())
                    {
                        var done = false;

                        // Child elements go on to the handlers, and text, CDATA, comments and
                        // whitespace are skipped. Any other node type, such as the element's own
                        // end tag, ends the loop.
                        switch (xmlReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                break;
                            default:
                                done = true;
                                break;
                            case XmlNodeType.Text:
                            case XmlNodeType.CDATA:
                            case XmlNodeType.Comment:
                            case XmlNodeType.Whitespace:
                                continue;
                        }

                        if (done) // close-tag has been read, but not yet processed
                        {
                            break;
                        }

                        do // break: Other subnode implementations can be simplified by a 'else if'-branch instead of forcing this 'if' to alter 'done'
                        {
                            // A non-null result replaces the whole button list. The handlers below
                            // each test the node name first and return false without moving the
                            // reader when it does not match.
                            var foundButtons = ButtonList.InitFromXml(xmlReader);
                            if (foundButtons != null)
                            {
                                ret.m_ButtonList = foundButtons;
                                break;
                            }

                            // The check box label defaults to "Common.DONOTSHOWAGAIN" when there
                            // is no labelid attribute. The edit field has no default, so without
                            // labelid its label is null.
                            if (InitSubnodeWithLabelAttribute(xmlReader, XmlDescriptors.FeedbackMessages.FeedbackMessage.DoNotShowAgainCheckBox.Equals, ref ret.m_DoNotShowAgainCheckbox, "Common.DONOTSHOWAGAIN")) break;
                            if (InitSubnodeWithLabelAttribute(xmlReader, XmlDescriptors.FeedbackMessages.FeedbackMessage.EditField.Equals, ref ret.m_EditFieldLabel, null)) break;
                            if (ret.InitShieldIconSubnode(xmlReader)) break;
                            if (ret.InitSecondaryMessageSubnode(xmlReader, serviceNumber)) break;
                            if (ret.InitAlternateMessageSubnode(xmlReader, serviceNumber)) break;
                            if (ret.InitRelabellingSubnode(xmlReader, serviceNumber)) break;

                            // An element that no handler recognises ends the parsing of this
                            // message. The reader then advances to the next end element.
                            done = true;
                        } while (false);

                        if (done)
                        {
                            break;
                        }
                    }
                }

                // if EmptyElement, xmlReader points to start-element, else to end-element
                XmlDescriptors.MoveToEndElement(xmlReader, emptyElement);

                // This runs before the default button is added. With zero or one button the class
                // stays the same either way.
                ret.AdjustMessageClass();

                // A message without buttons, or with an empty button list, gets a single Ok
                // button.
                if (ret.m_ButtonList == null || ret.m_ButtonList.Count == 0)
                {
                    ret.m_ButtonList = new ButtonList {new ButtonInfo(ConfirmationResult.Ok)};
                }
            }
            return ret;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns the label ID of the button at index, or null for an index outside 0 to
        /// ButtonCount-1.
        /// </summary>
        public string GetButtonId(int index)
        {
            string ret = null;
            if (index >= 0 && index < m_ButtonList.Count)
            {
                ret = m_ButtonList[index].LabelId;
            }
            return ret;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// With more than one button, Error becomes ErrorDecision and CriticalError becomes
        /// CriticalErrorDecision. Any other class, and any message with a single button, is left as
        /// it is. Example: type Error with two buttons yields ErrorDecision.
        /// </summary>
        private void AdjustMessageClass()
        {
            if (ButtonCount > 1)
            {
                switch (m_MessageClass)
                {
                    case MessageClass.CriticalError:
                        m_MessageClass = MessageClass.CriticalErrorDecision;
                        break;
                    case MessageClass.Error:
                        m_MessageClass = MessageClass.ErrorDecision;
                        break;
                }
            }
        }

        /// <summary>
        /// Walks all attributes of the element and stores each value trimmed. Unknown attributes
        /// are ignored here, whereas the Relabel, ShieldIcon, AlternateMessage and SecondaryMessage
        /// handlers reject them.
        /// </summary>
        private string ReadAttributeValues(XmlReader xmlReader)
        {
            string feedbackId = null;

            while (xmlReader.MoveToNextAttribute())
            {
                var attributeValue = xmlReader.Value.Trim();
                var attributeName = xmlReader.Name;

                if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Type.Equals(attributeName))
                {
                    m_MessageClass = XmlDescriptors.StringToMessageClass(attributeValue);
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Id.Equals(attributeName))
                {
                    feedbackId = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.FeedbackNumber.Equals(attributeName))
                {
                    // Convert.ToInt32 throws FormatException for non-numeric or empty text and
                    // OverflowException for values beyond the Int32 range.
                    m_FeedbackNumber = Convert.ToInt32(attributeValue);
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.CoreTextId.Equals(attributeName))
                {
                    m_CoreTextId = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.DetailedTextId.Equals(attributeName))
                {
                    m_DetailedTextId = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.DetailedTextContainsCoreInfo.Equals(attributeName))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException for anything else.
                    m_DetailedTextContainsCoreInfo = Convert.ToBoolean(attributeValue);
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.HelpId.Equals(attributeName))
                {
                    m_HelpId = Convert.ToInt32(attributeValue);
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.HelpFile.Equals(attributeName))
                {
                    m_HelpFile = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.FeedbackSuppressionEnabled.Equals(attributeName))
                {
                    m_FeedbackSuppressionEnabled = Convert.ToBoolean(attributeValue);
                }
            }

            return feedbackId;
        }

        /// <summary>
        /// Handles elements whose only relevant attribute is labelid. When the name matches,
        /// labelId is first reset to defaultValue and then overwritten by a labelid attribute if
        /// one is present; other attributes are ignored. When the name does not match, labelId is
        /// left untouched and false is returned.
        /// </summary>
        private static bool InitSubnodeWithLabelAttribute(XmlReader xmlReader, XmlDescriptors.EqualsDelegate equals, ref string labelId, string defaultValue)
        {
            if (!(equals(xmlReader.Name)))
            {
                return false;
            }

            var empty = xmlReader.IsEmptyElement;

            labelId = defaultValue;
            while (xmlReader.MoveToNextAttribute())
            {
                var attributeValue = xmlReader.Value.Trim();

                // The check box's labelid leaf also serves the edit field, since both hold the
                // same attribute name.
                if (XmlDescriptors.FeedbackMessages.FeedbackMessage.DoNotShowAgainCheckBox.LabelId.Equals(xmlReader.Name))
                {
                    labelId = attributeValue;
                }
            }

            XmlDescriptors.MoveToEndElement(xmlReader, empty);

            return true;
        }

        /// <summary>
        /// Sets the label ID of one button, chosen by the required button attribute. Unknown
        /// attributes, and button values that are not ConfirmationResult names, throw
        /// XmlSchemaValidationException.
        /// </summary>
        private bool InitRelabellingSubnode(XmlReader xmlReader, int serviceNumber)
        {
            if (!XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.Equals(xmlReader.Name))
            {
                return false;
            }

            var empty = xmlReader.IsEmptyElement;

            var foundButton = false;
            var foundLabelId = false;

            var confRes = ConfirmationResult.Ok;
            var labelId = (string) null;

            while (xmlReader.MoveToNextAttribute())
            {
                var attributeValue = xmlReader.Value.Trim();
                var attributeName = xmlReader.Name;

                if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.Button.Equals(attributeName))
                {
                    if (!Enum.TryParse(attributeValue, true, out confRes))
                    {
                        throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                            "Invalid value \"{0}\" of attribute \"{1}\" in element \"{2}\" in feedback meta file \"{3}\".",
                            attributeValue, XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.Button, XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.NodeName,
                            xmlReader.BaseURI));
                    }
                    foundButton = true;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.LabelId.Equals(attributeName))
                {
                    labelId = attributeValue;
                    foundLabelId = true;
                }
                else
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                        "Unknown attribute \"{0}\" in element \"{1}\" in feedback meta file \"{2}\".", attributeName,
                        XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.NodeName, xmlReader.BaseURI));
                }
            }

            if (!foundButton)
            {
                throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                    "Required attribute \"{0}\" missing in element \"{1}\" in feedback meta file \"{2}\".",
                    XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.Button, XmlDescriptors.FeedbackMessages.FeedbackMessage.Relabel.NodeName, xmlReader.BaseURI));
            }

            if (!foundLabelId)
            {
                // Example: service 12, feedback 34 and button Ok give "FM_12-34-Ok_Caption".
                labelId = string.Format("FM_{0}-{1}-{2}_Caption", serviceNumber, m_FeedbackNumber, Enum.GetName(typeof(ConfirmationResult), confRes));
            }

            // The button is looked up in the current list, so a Relabel only affects the final
            // buttons when it comes after the Buttons element.
            m_ButtonList[confRes].LabelId = labelId;

            XmlDescriptors.MoveToEndElement(xmlReader, empty);

            return true;
        }

        /// <summary>
        /// Marks one button as requiring elevation. The only accepted attribute is the required
        /// button attribute, and its value must name a ConfirmationResult; otherwise
        /// XmlSchemaValidationException is thrown.
        /// </summary>
        private bool InitShieldIconSubnode(XmlReader xmlReader)
        {
            if (!XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.Equals(xmlReader.Name))
            {
                return false;
            }

            var empty = xmlReader.IsEmptyElement;

            var foundButton = false;
            var confRes = ConfirmationResult.Ok;

            while (xmlReader.MoveToNextAttribute())
            {
                var attributeValue = xmlReader.Value.Trim();

                if (!XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.Button.Equals(xmlReader.Name))
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                        "Unknown attribute \"{0}\" in element \"{1}\" in feedback meta file \"{2}\".", xmlReader.Name,
                        XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.NodeName, xmlReader.BaseURI));
                }

                if (!Enum.TryParse(attributeValue, true, out confRes))
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                        "Invalid value \"{0}\" of attribute \"{1}\"" +
                        " in element \"{2}\" in feedback meta file \"{3}\".",
                        attributeValue, XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.Button, XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.NodeName,
                        xmlReader.BaseURI));
                }
                foundButton = true;
            }

            if (!foundButton)
            {
                throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                    "Required attribute \"{0}\" missing in element \"{1}\" in feedback meta file \"{2}\".",
                    XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.Button, XmlDescriptors.FeedbackMessages.FeedbackMessage.ShieldIcon.NodeName, xmlReader.BaseURI));
            }

            m_ButtonList[confRes].RequiresElevation = true;

            XmlDescriptors.MoveToEndElement(xmlReader, empty);

            return true;
        }

        /// <summary>
        /// Registers a named pair of alternate text IDs, where name is required. An absent or empty
        /// coretext or detailedtext gets an ID derived from the name.
        /// </summary>
        private bool InitAlternateMessageSubnode(XmlReader xmlReader, int serviceNumber)
        {
            if (!XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.Equals(xmlReader.Name))
            {
                return false;
            }

            var empty = xmlReader.IsEmptyElement;

            var name = (string) null;
            var coreText = (string) null;
            var detailedText = (string) null;

            while (xmlReader.MoveToNextAttribute())
            {
                var attributeValue = xmlReader.Value.Trim();
                var attributeName = xmlReader.Name;

                if (XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.Name.Equals(attributeName))
                {
                    name = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.CoreText.Equals(attributeName))
                {
                    coreText = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.DetailedText.Equals(attributeName))
                {
                    detailedText = attributeValue;
                }
                else
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                        "Unknown attribute \"{0}\" in element \"{1}\" in feedback meta file \"{2}\".",
                        attributeName, XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.NodeName, xmlReader.BaseURI));
                }
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                    "Required attribute \"{0}\" missing in element \"{1}\" in feedback meta file \"{2}\".",
                    XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.Name, XmlDescriptors.FeedbackMessages.FeedbackMessage.AlternateMessage.NodeName, xmlReader.BaseURI));
            }

            if (string.IsNullOrEmpty(coreText))
            {
                // Example: service 12, feedback 34 and name Short give "FM_12-34_List_Short" here
                // and "FM_12-34_List_Short_Details" for the detailed text.
                coreText = string.Format("FM_{0}-{1}_List_{2}", serviceNumber, m_FeedbackNumber, name);
            }

            if (string.IsNullOrEmpty(detailedText))
            {
                detailedText = string.Format("FM_{0}-{1}_List_{2}_Details", serviceNumber, m_FeedbackNumber, name);
            }

            // A second AlternateMessage with the same name makes Dictionary.Add throw
            // ArgumentException.
            m_AlternateOptions.Add(name, new AlternateMessage(coreText, detailedText));

            XmlDescriptors.MoveToEndElement(xmlReader, empty);

            return true;
        }

        /// <summary>
        /// Reads the secondary message. A type value that does not parse falls back to Information;
        /// when the type attribute is absent, the field keeps its earlier value.
        /// </summary>
        private bool InitSecondaryMessageSubnode(XmlReader xmlReader, int serviceNumber)
        {
            if (!XmlDescriptors.FeedbackMessages.FeedbackMessage.SecondaryMessage.Equals(xmlReader.Name))
            {
                return false;
            }

            var empty = xmlReader.IsEmptyElement;

            var foundText = false;

            while (xmlReader.MoveToNextAttribute())
            {
                var attributeValue = xmlReader.Value.Trim();
                var attributeName = xmlReader.Name;

                if (XmlDescriptors.FeedbackMessages.FeedbackMessage.SecondaryMessage.Type.Equals(attributeName))
                {
                    m_SecondaryMessageClass = XmlDescriptors.StringToSecondaryMessageClass(attributeValue);
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.SecondaryMessage.Text.Equals(attributeName))
                {
                    m_SecondaryTextId = attributeValue;
                    // A text attribute that is present but empty is kept as an empty string,
                    // whereas AlternateMessage treats an empty value as missing.
                    foundText = true;
                }
                else
                {
                    throw new System.Xml.Schema.XmlSchemaValidationException(string.Format(
                        "Unknown attribute \"{0}\" in element \"{1}\" in feedback meta file \"{2}\".",
                        attributeName, XmlDescriptors.FeedbackMessages.FeedbackMessage.SecondaryMessage.NodeName, xmlReader.BaseURI));
                }
            }

            if (!foundText)
            {
                // Example: service 12 and feedback 34 give "FM_12-34_Secondary".
                m_SecondaryTextId = string.Format("FM_{0}-{1}_Secondary", serviceNumber, m_FeedbackNumber);
            }

            XmlDescriptors.MoveToEndElement(xmlReader, empty);

            return true;
        }
#endregion
    }
}
