/*
 * Holds one feedback message and answers every query about it: its texts, classification, message
 * box buttons, the user's answer and its place in a message tree. The tree queries are passed on
 * to the MessageListItem the cell creates for itself. A cell is built in one of two ways. Either
 * one of the two long constructors takes its texts directly, chaining down to the short one, or
 * the short constructor is followed by Initialize, which builds the texts from the feedback meta's
 * resource ids and keeps that meta so UpdateMessageCell can rebuild them later. The button set is
 * a flag combination that s_ButtonOrder turns into the ordered list every index-based member uses,
 * with ConfirmationResult values cast to and from those flags.
 */
namespace Siemens.Automation.CommonServices {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices.FeedbackService;
    using Siemens.Automation.CommonServices.FeedbackService.Private;

    /// <summary>
    /// A single feedback message: its texts, classification, message box settings, the answer of
    /// the user and its place in a message tree. Messages are created from the feedback meta
    /// (FeedbackData) or directly by a feedback context (LogDirect).
    /// </summary>
    internal sealed class MessageCell : IFeedbackMessageInternal {
        #region Fields

        /// <summary>
        /// Shared by all cells and changed only through Interlocked.Increment, so each cell gets a
        /// distinct number; the first cell created gets 1.
        /// </summary>
        private static long s_SequentialNumber;

        /// <summary>
        /// Fixed order in which the set button flags are listed, and every button index counts in
        /// it: for Yes|No|Cancel the list is Yes (0), No (1), Cancel (2), whatever order the meta
        /// gave.
        /// </summary>
        private static readonly MessageBoxButtons[] s_ButtonOrder = {
            MessageBoxButtons.Ok, MessageBoxButtons.Yes, MessageBoxButtons.YesToAll, MessageBoxButtons.Abort, MessageBoxButtons.Retry,
            MessageBoxButtons.Ignore, MessageBoxButtons.No, MessageBoxButtons.NoToAll, MessageBoxButtons.Cancel
        };

        private readonly FeedbackId m_Id;
        private readonly int m_ServiceNumber;
        private int m_MessageNumber;
        private MultiLanguageString m_Text;
        private MultiLanguageString m_DetailText;
        private MultiLanguageString m_SecondaryText;
        private readonly DateTime m_Timestamp;
        private readonly long m_SequentialNumber;
        private MultiLanguageString m_StaticTitle;
        private ITitleProvider m_TitleProvider;
        private MessageClass m_MessageClass;
        private MessageBoxButtons m_Buttons;
        /// <summary>
        /// Subset of the buttons whose ButtonInfo asked for elevation; ShouldButtonHaveShieldIcon
        /// tests against it.
        /// </summary>
        private MessageBoxButtons m_ShieldButtons;
        private ConfirmationResult m_DefaultResult = ConfirmationResult.Ok;
        /// <summary>
        /// Answer used when no message box is shown; SetAutoResult and
        /// SetMessageCellInvisibleResult copy it into m_ConfirmationResult.
        /// </summary>
        private ConfirmationResult m_AutoButton = ConfirmationResult.Ok;
        /// <summary>
        /// Undef means nobody has answered yet; Result and SetAutoResult test for it.
        /// </summary>
        private ConfirmationResult m_ConfirmationResult = ConfirmationResult.Undef;
        private int m_HelpId = -1;
        private string m_HelpFile;
        private bool m_HasDisplayAgainCheck;
        private bool m_DisplayAgainCheckValue;
        private MultiLanguageString m_DisplayAgainCheckLabel;
        private bool m_HasUserInput;
        private string m_UserInput;
        private MultiLanguageString m_UserInputLabel;
        private ILocationNavigator m_LocationNavigator;
        private object[] m_DynamicParameters;
        private bool m_DetailedTextContainsCoreInfo;
        private readonly string[] m_Attributes;
        private readonly IMessageListItem m_MessageListItem;
        /// <summary>
        /// Notified by the LocationNavigator setter; Register keeps null and duplicates out of it.
        /// </summary>
        private readonly List<ILocationNavigatorObserver> m_Observers = new List<ILocationNavigatorObserver>();

        // what the message was initialized from, to build the texts again on an update
        private SingleFeedbackMessage m_FeedbackData;
        /// <summary>
        /// Kept by Initialize together with m_FeedbackData so CreateText can resolve the same
        /// resources again on an update.
        /// </summary>
        private string m_AssemblyName;
        private string m_ResourceBaseName;

        #endregion

        #region Constructors

        /// <summary>
        /// A message logged directly with its texts.
        /// </summary>
        internal MessageCell(MultiLanguageString title, MessageClass type, int serviceNumber, int feedbackNumber, MultiLanguageString coreText,
                             MultiLanguageString detailedText, MultiLanguageString secondaryText, bool detailedTextContainsCoreInfo, ILocationNavigator messageOrigin)
            : this(type, new FeedbackId(serviceNumber.ToString(CultureInfo.InvariantCulture), feedbackNumber.ToString(CultureInfo.InvariantCulture)), serviceNumber, title, null) {
            // The FeedbackId holds the numbers as invariant-culture strings, so the number itself
            // is kept as well for MessageNumber and the XML export.
            m_MessageNumber = feedbackNumber;
            // Null texts become empty strings so the text properties and exports never meet null.
            m_Text = coreText ?? new MultiLanguageString(string.Empty);
            m_DetailText = detailedText ?? new MultiLanguageString(string.Empty);
            m_SecondaryText = secondaryText ?? new MultiLanguageString(string.Empty);
            m_DetailedTextContainsCoreInfo = detailedTextContainsCoreInfo;
            m_LocationNavigator = messageOrigin;
        }

        /// <summary>
        /// A message logged directly with its texts and message box settings.
        /// </summary>
        internal MessageCell(MultiLanguageString title, MessageClass type, int serviceNumber, int feedbackNumber, MultiLanguageString coreText,
                             MultiLanguageString detailedText, MultiLanguageString secondaryText, bool detailedTextContainsCoreInfo, ILocationNavigator messageOrigin,
                             int helpId, string helpFile, bool doNotShowAgainCheckBox, MultiLanguageString checkboxLabel, ConfirmationResult defaultResult,
                             ConfirmationResult autoButton, MessageBoxButtons buttons, string[] attributes)
            : this(title, type, serviceNumber, feedbackNumber, coreText, detailedText, secondaryText, detailedTextContainsCoreInfo, messageOrigin) {
            m_HelpId = helpId;
            m_HelpFile = helpFile;
            m_HasDisplayAgainCheck = doNotShowAgainCheckBox;
            m_DisplayAgainCheckLabel = checkboxLabel ?? new MultiLanguageString(string.Empty);
            m_DefaultResult = defaultResult;
            m_AutoButton = autoButton;
            // A box with no buttons gets Ok, so there is always at least one button to answer
            // with.
            m_Buttons = buttons == MessageBoxButtons.None ? MessageBoxButtons.Ok : buttons;
            // Overwrites the empty array the chained constructor set, since that one received null
            // attributes.
            m_Attributes = attributes ?? new string[0];
        }

        /// <summary>
        /// A message of the feedback meta; <see cref="Initialize"/> fills in its texts.
        /// </summary>
        internal MessageCell(MessageClass type, FeedbackId id, int serviceNumber, MultiLanguageString title, string[] attributes) {
            m_MessageClass = type;
            m_Id = id;
            m_ServiceNumber = serviceNumber;
            m_StaticTitle = title;
            m_Attributes = attributes ?? new string[0];
            m_Buttons = MessageBoxButtons.Ok;
            m_Text = new MultiLanguageString(string.Empty);
            m_DetailText = new MultiLanguageString(string.Empty);
            m_SecondaryText = new MultiLanguageString(string.Empty);
            m_DisplayAgainCheckLabel = new MultiLanguageString(string.Empty);
            m_UserInputLabel = new MultiLanguageString(string.Empty);
            // Recorded in UTC; LocalTimestamp converts it for display and export.
            m_Timestamp = DateTime.UtcNow;
            // Interlocked keeps the numbers distinct when cells are created on several threads at
            // once.
            m_SequentialNumber = Interlocked.Increment(ref s_SequentialNumber);
            // Created only here, and every constructor chains down to this one, so each cell has a
            // list item for the tree and count members to read.
            m_MessageListItem = new MessageListItem(this, type);
        }

        #endregion

        /// <summary>
        /// A text of the string table of the given type.
        /// </summary>
        internal static MultiLanguageString CreateMultiLanguageString(string id, Type resourceClass, params object[] parameters) {
            // A null or empty id gives an empty text instead of a resource lookup.
            if (string.IsNullOrEmpty(id)) {
                return new MultiLanguageString(string.Empty);
            }
            return new MultiLanguageString(id, resourceClass, parameters);
        }

        #region IFeedbackMessageInternal

        public bool HasBeenAutoSubmitted { get; set; }

        public bool HasChildren => m_MessageListItem.HasChildren;

        public IMessageListItem MessageListItem => m_MessageListItem;

        /// <summary>
        /// The texts are built again with the new parameters; an alternate message replaces the
        /// core and detailed text.
        /// </summary>
        public void UpdateMessageCell(NotificationUpdateParameters updateParameters) {
            if (updateParameters == null) {
                throw new ArgumentNullException(nameof(updateParameters));
            }
            // Only cells built through Initialize hold the meta needed to rebuild texts; directly
            // logged cells ignore updates.
            if (m_FeedbackData == null) {
                return;
            }
            string coreTextId = m_FeedbackData.CoreTextId;
            string detailedTextId = m_FeedbackData.DetailedTextId;
            // An alternate message swaps the resource ids of the core and detailed text; the
            // secondary text keeps what Initialize built.
            if (!string.IsNullOrEmpty(updateParameters.AlternateMessageName)) {
                AlternateMessage alternate;
                if (!m_FeedbackData.AlternateMessages.TryGetValue(updateParameters.AlternateMessageName, out alternate)) {
                    // A name the meta does not know throws, and the texts stay as they were.
                    throw new ArgumentException("Unexpected alternate message name: '" + updateParameters.AlternateMessageName + "'", nameof(updateParameters));
                }
                coreTextId = alternate.CoreText;
                detailedTextId = alternate.DetailedText;
            }
            // A null parameter array from the update becomes an empty one in CreateText.
            m_Text = CreateText(coreTextId, updateParameters.CoreTextParams);
            m_DetailText = CreateText(detailedTextId, updateParameters.DetailedTextParams);
        }

        public void Initialize(SingleFeedbackMessage feedbackData, string resourceBaseName, string assemblyName, MultiLanguageString title, MessageCellParameters parameters) {
            if (feedbackData == null) {
                throw new ArgumentNullException(nameof(feedbackData));
            }
            // The meta and resource names are stored first because CreateText below reads the
            // names, and UpdateMessageCell later needs all three.
            m_FeedbackData = feedbackData;
            m_AssemblyName = assemblyName;
            m_ResourceBaseName = resourceBaseName;

            // Without parameters the texts are built with an empty parameter array and
            // DynamicParameters stays null.
            object[] textParameters = parameters?.GetParameters();
            m_DynamicParameters = textParameters;
            m_MessageClass = feedbackData.MsgClass;
            // The list item keeps its own message class, so it is updated together with
            // m_MessageClass.
            m_MessageListItem.SetMessageClass(feedbackData.MsgClass);
            m_MessageNumber = feedbackData.FeedbackNumber;
            m_StaticTitle = title;
            m_Text = CreateText(feedbackData.CoreTextId, textParameters);
            m_DetailText = CreateText(feedbackData.DetailedTextId, textParameters);
            m_SecondaryText = CreateText(feedbackData.SecondaryTextId, textParameters);
            m_DetailedTextContainsCoreInfo = feedbackData.DetailedTextContainsCoreInfo;
            m_HelpId = feedbackData.HelpId;
            m_HelpFile = feedbackData.HelpFile;

            // Any non-null resource id, even an empty one, turns the check box on, and an empty id
            // then gives an empty label; the edit field follows the same rule.
            m_HasDisplayAgainCheck = feedbackData.DoNotShowAgainCheckbox != null;
            m_DisplayAgainCheckLabel = CreateText(feedbackData.DoNotShowAgainCheckbox, null);
            m_HasUserInput = feedbackData.EditFieldLabel != null;
            m_UserInputLabel = CreateText(feedbackData.EditFieldLabel, null);

            MessageBoxButtons buttons = MessageBoxButtons.None;
            MessageBoxButtons shieldButtons = MessageBoxButtons.None;
            // Flags are ORed, so a button listed twice counts once: Yes, No and a Yes that
            // requires elevation give Buttons Yes|No and ShieldButtons Yes.
            foreach (ButtonInfo button in feedbackData.Buttons) {
                buttons |= (MessageBoxButtons)button.Type;
                if (button.RequiresElevation) {
                    shieldButtons |= (MessageBoxButtons)button.Type;
                }
            }
            m_Buttons = buttons == MessageBoxButtons.None ? MessageBoxButtons.Ok : buttons;
            m_ShieldButtons = shieldButtons;
            // A button list without a default takes its first button; without a selection for an
            // invisible box, the default.
            if (feedbackData.Buttons.Count > 0) {
                // The fallback is the first button in the meta's own order, not s_ButtonOrder's;
                // with no buttons listed both values keep what they had, Ok from the field
                // initialisers.
                m_DefaultResult = feedbackData.Buttons.DefaultButton != ConfirmationResult.Undef
                    ? feedbackData.Buttons.DefaultButton
                    : feedbackData.Buttons.First().Type;
                m_AutoButton = feedbackData.Buttons.SelectionIfInvisibleButton != ConfirmationResult.Undef
                    ? feedbackData.Buttons.SelectionIfInvisibleButton
                    : m_DefaultResult;
            }

            // Navigator, user input and check box state come only from the caller's parameters;
            // without them these fields keep their values.
            if (parameters != null) {
                m_LocationNavigator = parameters.LocationNavigator;
                m_UserInput = parameters.UserInput;
                m_DisplayAgainCheckValue = parameters.DoNotDisplayAgainChecked;
            }
        }

        public void TrySetTitleProvider(ITitleProvider titleProvider) {
            // Replaces any earlier provider; while one is set, Title prefers its title over the
            // static one.
            m_TitleProvider = titleProvider;
        }

        public void SetStaticTitleProvider(MultiLanguageString title) {
            // Fills only a missing static title; a non-null title already set is kept.
            if (m_StaticTitle == null) {
                m_StaticTitle = title;
            }
        }

        public void SetHelpFile(string helpFile) {
            m_HelpFile = helpFile;
        }

        /// <summary>
        /// A message that nobody answered gets the answer meant for an invisible message box.
        /// </summary>
        public void SetAutoResult() {
            // An answer given earlier, including Cancel, is kept.
            if (m_ConfirmationResult == ConfirmationResult.Undef) {
                m_ConfirmationResult = m_AutoButton;
            }
        }

        /// <summary>
        /// A message asks for a decision when its message box offers more than one button.
        /// </summary>
        public bool IsDecision() {
            // Counts the flags set among the nine listed buttons: Yes|No counts 2 and gives true,
            // Ok alone counts 1 and gives false.
            return s_ButtonOrder.Count(button => (m_Buttons & button) != 0) > 1;
        }

        public bool IsCanceled() {
            return m_ConfirmationResult == ConfirmationResult.Cancel;
        }

        public void SetMessageCellInvisibleResult() {
            // Unlike SetAutoResult, this overwrites an answer already given.
            m_ConfirmationResult = m_AutoButton;
        }

        public bool BelongsTo(IMessageList messageList) {
            // The cell belongs only to the very list object that holds its list item; null gives
            // false.
            return messageList != null && ReferenceEquals(m_MessageListItem.ContainerList, messageList);
        }

        #endregion

        #region IFeedbackMessage

        public void SetConfirmationResult(ConfirmationResult button) {
            m_ConfirmationResult = button;
        }

        public bool ShouldButtonHaveShieldIcon(ConfirmationResult button) {
            // The answer is cast to its button flag: with ShieldButtons Yes, Yes gives true and No
            // gives false.
            return (m_ShieldButtons & (MessageBoxButtons)button) != 0;
        }

        public MessageBoxButtons ShieldButtons => m_ShieldButtons;

        #endregion

        #region ILocationNavigatorObservable

        public void Register(ILocationNavigatorObserver observer) {
            // Null and already registered observers are ignored, so each observer gets one Update
            // per change.
            if (observer != null && !m_Observers.Contains(observer)) {
                m_Observers.Add(observer);
            }
        }

        public void Unregister(ILocationNavigatorObserver observer) {
            m_Observers.Remove(observer);
        }

        #endregion

        #region IMessageCell

        public FeedbackId Id => m_Id;

        public int ServiceNumber => m_ServiceNumber;

        public int MessageNumber => m_MessageNumber;

        public MultiLanguageString Text => m_Text;

        public MultiLanguageString DetailText => m_DetailText;

        public MultiLanguageString SecondaryText => m_SecondaryText;

        public DateTime Timestamp => m_Timestamp;

        /// <summary>
        /// m_Timestamp is UTC, so this converts to the machine's local time on each read.
        /// </summary>
        public DateTime LocalTimestamp => m_Timestamp.ToLocalTime();

        public long SequentialNumber => m_SequentialNumber;

        /// <summary>
        /// The title of the context that shows the message, else the title it was logged with.
        /// </summary>
        public MultiLanguageString Title => m_TitleProvider?.TitleMultiLanguageString ?? m_StaticTitle ?? new MultiLanguageString(string.Empty);

        public MessageClass FeedbackMessageClass => m_MessageClass;

        public MessageClass CollectFeedbackMessageClass => m_MessageListItem.AggregativeMessageClass;

        public MessageBoxButtons Buttons => m_Buttons;

        public int ErrorCount => m_MessageListItem.ErrorCount;

        public int WarningCount => m_MessageListItem.WarningCount;

        public ConfirmationResult DefaultResult => m_DefaultResult;

        public ConfirmationResult AutoButton => m_AutoButton;

        public int HelpId => m_HelpId;

        public string HelpFile => m_HelpFile;

        /// <summary>
        /// Resource Common.HELP from the feedback service's own string table, not from the
        /// message's resource assembly.
        /// </summary>
        public MultiLanguageString HelpButtonText => ButtonText("Common.HELP");

        public bool HasDisplayAgainCheck => m_HasDisplayAgainCheck;

        /// <summary>
        /// The state of the "do not show again" check box.
        /// </summary>
        public bool DisplayAgainCheckValue {
            get { return m_DisplayAgainCheckValue; }
            set { m_DisplayAgainCheckValue = value; }
        }

        public MultiLanguageString DisplayAgainCheckLabelText => m_DisplayAgainCheckLabel;

        public bool HasUserInput => m_HasUserInput;

        public string UserInput {
            get { return m_UserInput; }
            set { m_UserInput = value; }
        }

        public MultiLanguageString UserInputLabel => m_UserInputLabel;

        /// <summary>
        /// Setting a navigator tells the registered observers.
        /// </summary>
        public ILocationNavigator LocationNavigator {
            get { return m_LocationNavigator; }
            set {
                m_LocationNavigator = value;
                // Observers are notified over a copy, so one may unregister inside Update without
                // breaking the loop; they are notified even when the same navigator is set again.
                foreach (ILocationNavigatorObserver observer in m_Observers.ToArray()) {
                    observer.Update();
                }
            }
        }

        public object[] DynamicParameters => m_DynamicParameters;

        public ConfirmationResult ConfirmationResult => m_ConfirmationResult;

        public bool AlreadyDisplayed { get; set; }

        public bool AlreadyDisplayedInMessageBox { get; set; }

        /// <summary>
        /// Read from the environment on each access, so it names the current user, not one stored
        /// when the message was logged.
        /// </summary>
        public string Username => Environment.UserName;

        public string[] AttributeList => m_Attributes;

        public IMessageCell ParentMessage => m_MessageListItem.ParentMessage;

        public IMessageList ChildrenMessage => m_MessageListItem.Children;

        public void FlushDelayed(IFeedbackContext context, DisplayStrategy displayStrategy) {
            if (context == null) {
                throw new ArgumentNullException(nameof(context));
            }
            // Hands the cell itself to the context, which does the flushing.
            context.FlushDelayed(this, displayStrategy);
        }

        /// <summary>
        /// Writes the message (and its children) as a Message element.
        /// </summary>
        public bool ExportToFile(XmlTextWriter xmlWriter) {
            // Without a writer nothing is written and false is returned.
            if (xmlWriter == null) {
                return false;
            }
            xmlWriter.WriteStartElement("Message");
            xmlWriter.WriteAttributeString("class", m_MessageClass.ToString());
            xmlWriter.WriteAttributeString("serviceNumber", m_ServiceNumber.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString("messageNumber", m_MessageNumber.ToString(CultureInfo.InvariantCulture));
            // Local time in the sortable pattern yyyy-MM-ddTHH:mm:ss, whatever the current
            // culture.
            xmlWriter.WriteAttributeString("time", LocalTimestamp.ToString("s", CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("Title", Title.ToString());
            xmlWriter.WriteElementString("Text", m_Text.ToString());
            xmlWriter.WriteElementString("DetailText", m_DetailText.ToString());
            bool result = true;
            IMessageList children = ChildrenMessage;
            if (children != null) {
                // Children are written before this element is closed, so the XML nests like the
                // message tree.
                foreach (IMessageCell child in children) {
                    // With &= the loop keeps writing after a failure, and the result turns false
                    // if any child at any depth returned false.
                    result &= child.ExportToFile(xmlWriter);
                }
            }
            xmlWriter.WriteEndElement();
            return result;
        }

        /// <summary>
        /// Writes the message (and its children) as CSV lines: class;time;title;text;detail text.
        /// </summary>
        public bool ExportToFile(FileStream fileStream) {
            if (fileStream == null) {
                return false;
            }
            // One line per message with no header; class and time are written as they are, the
            // texts go through CsvField, and service and message numbers are left out.
            string line = string.Join(";", new[] {
                m_MessageClass.ToString(),
                LocalTimestamp.ToString("s", CultureInfo.InvariantCulture),
                CsvField(Title.ToString()),
                CsvField(m_Text.ToString()),
                CsvField(m_DetailText.ToString())
            }) + Environment.NewLine;
            // The UTF-8 bytes go to the stream's current position; GetBytes adds no byte-order
            // mark.
            byte[] bytes = Encoding.UTF8.GetBytes(line);
            fileStream.Write(bytes, 0, bytes.Length);
            bool result = true;
            IMessageList children = ChildrenMessage;
            if (children != null) {
                // Children follow as their own lines after the parent, so the tree is flattened
                // depth-first.
                foreach (IMessageCell child in children) {
                    result &= child.ExportToFile(fileStream);
                }
            }
            return result;
        }

        /// <summary>
        /// Attributes are given as "key=value".
        /// </summary>
        public object GetAttribute(string key) {
            if (key == null) {
                return null;
            }
            // Matching is ordinal on the whole key plus '=': with attributes Mode=Fast, key Mode
            // gives Fast and key Mod gives null.
            string prefix = key + "=";
            string attribute = m_Attributes.FirstOrDefault(a => a != null && a.StartsWith(prefix, StringComparison.Ordinal));
            // The value is everything after the prefix, as a string; with a repeated key the first
            // entry wins.
            return attribute?.Substring(prefix.Length);
        }

        #region Obsolete Methods

        public string TextString => m_Text.ToString();

        public string DetailTextString => m_DetailText.ToString();

        public bool DetailedTextContainsCoreInfo => m_DetailedTextContainsCoreInfo;

        /// <summary>
        /// When the detail text already contains the core information it is shown alone, otherwise
        /// the core text is.
        /// </summary>
        public string MessageListViewText => m_DetailedTextContainsCoreInfo ? m_DetailText.ToString() : m_Text.ToString();

        public string TitleString => Title.ToString();

        public int ButtonCount => GetButtonList().Count;

        /// <summary>
        /// Position of the default in the ordered button list, or -1 when the default is not among
        /// the offered buttons.
        /// </summary>
        public int DefaultButton => GetButtonList().IndexOf((MessageBoxButtons)m_DefaultResult);

        public int SelectionIfInvisibleButton => GetButtonList().IndexOf((MessageBoxButtons)m_AutoButton);

        public string HelpButtonTextString => HelpButtonText.ToString();

        public MultiLanguageString DetailButtonText => ButtonText("Common.DETAILS");

        public string DetailButtonTextString => DetailButtonText.ToString();

        public string DisplayAgainCheckLabelTextString => m_DisplayAgainCheckLabel.ToString();

        public string UserInputLabelString => m_UserInputLabel.ToString();

        /// <summary>
        /// The resource id of the button that was pressed, e.g. "Common.CANCEL"; null before an answer.
        /// </summary>
        public string Result {
            // A Cancel answer gives Common.CANCEL, built by ButtonResourceId from the flag name.
            get { return m_ConfirmationResult == ConfirmationResult.Undef ? null : ButtonResourceId((MessageBoxButtons)m_ConfirmationResult); }
            set {
                // Matching ignores case, so common.cancel selects Cancel if it is offered; an id
                // of a button not offered resets the answer to Undef.
                int index = GetButtonIndex(value);
                m_ConfirmationResult = index < 0 ? ConfirmationResult.Undef : (ConfirmationResult)GetButtonList()[index];
            }
        }

        public int ResultIndex {
            // -1 when the answer is not one of the offered buttons.
            get { return GetButtonList().IndexOf((MessageBoxButtons)m_ConfirmationResult); }
            set {
                List<MessageBoxButtons> buttons = GetButtonList();
                // An index outside the list resets the answer to Undef instead of throwing.
                m_ConfirmationResult = value >= 0 && value < buttons.Count ? (ConfirmationResult)buttons[value] : ConfirmationResult.Undef;
            }
        }

        public bool DetailsButton { get; set; }

        public MultiLanguageString GetButtonText(int index) {
            string resourceId = GetButtonResourceId(index);
            // An index outside the button list gives an empty resource id and so an empty text.
            return resourceId.Length == 0 ? new MultiLanguageString(string.Empty) : ButtonText(resourceId);
        }

        public MultiLanguageString GetButtonText(string resourceId) {
            // Only resource ids of offered buttons, matched without regard to case, give a text.
            return GetButtonIndex(resourceId) < 0 ? new MultiLanguageString(string.Empty) : ButtonText(resourceId);
        }

        public string GetButtonTextString(int index) {
            return GetButtonText(index).ToString();
        }

        public string GetButtonTextString(string resourceId) {
            return GetButtonText(resourceId).ToString();
        }

        public string GetButtonResourceId(int index) {
            List<MessageBoxButtons> buttons = GetButtonList();
            return index >= 0 && index < buttons.Count ? ButtonResourceId(buttons[index]) : string.Empty;
        }

        public string GetButtonResourceId(string buttonText) {
            foreach (MessageBoxButtons button in GetButtonList()) {
                string resourceId = ButtonResourceId(button);
                // The button's rendered text must equal buttonText exactly; when no button
                // matches, an empty string is returned.
                if (ButtonText(resourceId).ToString() == buttonText) {
                    return resourceId;
                }
            }
            return string.Empty;
        }

        public MultiLanguageString[] GetButtonTexts() {
            // One text per offered button, in s_ButtonOrder order.
            return GetButtonList().Select(button => ButtonText(ButtonResourceId(button))).ToArray();
        }

        public string[] GetButtonTextsString() {
            return GetButtonTexts().Select(text => text.ToString()).ToArray();
        }

        public int GetButtonIndex(string buttonResourceId) {
            List<MessageBoxButtons> buttons = GetButtonList();
            for (int i = 0; i < buttons.Count; i++) {
                // Compares against the generated ids without regard to case, e.g. Common.YESTOALL
                // for YesToAll.
                if (string.Equals(ButtonResourceId(buttons[i]), buttonResourceId, StringComparison.OrdinalIgnoreCase)) {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #endregion

        #region Private Methods

        private MultiLanguageString CreateText(string resourceId, object[] parameters) {
            if (string.IsNullOrEmpty(resourceId)) {
                return new MultiLanguageString(string.Empty);
            }
            // Resolved with the assembly and resource base names stored by Initialize; a null
            // parameter array becomes an empty one.
            return new MultiLanguageString(resourceId, m_AssemblyName, m_ResourceBaseName, parameters ?? new object[0]);
        }

        private List<MessageBoxButtons> GetButtonList() {
            // Filters s_ButtonOrder by the set flags, so the list always follows that fixed order
            // and holds no duplicates.
            return s_ButtonOrder.Where(button => (m_Buttons & button) != 0).ToList();
        }

        private static string ButtonResourceId(MessageBoxButtons button) {
            // The flag name is upper-cased with the invariant culture: YesToAll gives
            // Common.YESTOALL.
            return "Common." + button.ToString().ToUpperInvariant();
        }

        private static MultiLanguageString ButtonText(string resourceId) {
            return new MultiLanguageString(resourceId, typeof(FeedbackService.Resources.FeedbackService));
        }

        private static string CsvField(string value) {
            if (value == null) {
                return string.Empty;
            }
            // Only values holding the separator, a quote or a line break are quoted, with inner
            // quotes doubled: a;"b" becomes "a;""b""".
            if (value.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0) {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}
