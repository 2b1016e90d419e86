/*
 * Reads a feedback message's Buttons XML element into an ordered list of button entries, each
 * holding its confirmation result, a label resource id and an elevation flag. InitFromXml reads
 * the attributes through ReadAttributeValues, splits the button combination with ParseButtons, and
 * then resolves the default and invisible-selection buttons. The Id properties later map those two
 * buttons to label ids through the indexer keyed by result type.
 */
using System.Xml;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Automation.CommonServices
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One button entry: its result type is fixed at construction, while the label id and the
    /// elevation flag can be set afterwards.
    /// </summary>
    internal class ButtonInfo
    {
        #region Member Variables

        private readonly FeedbackService.ConfirmationResult m_Type;
        private string m_LabelId;
        private bool m_RequiresElevation;
        
        /// <summary>
        /// Shared by every ButtonInfo; the LabelId setter stores what this cache's indexer returns
        /// for the assigned string, not the assigned string itself.
        /// </summary>
        private static readonly PEObjectCache<string> s_LabelIdCache = new PEObjectCache<string>(100);

        #endregion

        #region Properties

        public string LabelId
        {
            get { return m_LabelId; }
            set { m_LabelId = s_LabelIdCache[value]; }
        }

        public bool RequiresElevation
        {
            get { return m_RequiresElevation; }
            set { m_RequiresElevation = value; }
        }

        public FeedbackService.ConfirmationResult Type
        {
            get { return m_Type; }
        }

        #endregion


        public ButtonInfo(FeedbackService.ConfirmationResult type)
        {
            m_Type = type;
        }
    }

    /// <summary>
    /// Entries keep the order of the combination attribute; lookups by result type scan the list
    /// linearly and take the first match.
    /// </summary>
    internal class ButtonList : List<ButtonInfo>
    {
        #region Member Variables

        /// <summary>
        /// Both are set only by InitFromXml, and only when at least one button was parsed;
        /// otherwise they keep the enum's default value.
        /// </summary>
        private FeedbackService.ConfirmationResult m_DefaultButton;
        private FeedbackService.ConfirmationResult m_SelectionIfInvisibleButton;

        #endregion


        #region Properties

        public ButtonInfo this[FeedbackService.ConfirmationResult button]
        {
            get
            {
                // Side effect: asking an empty list for Ok adds an Ok entry with no label id, so a
                // list without buttons still yields an Ok button.
                if (button == FeedbackService.ConfirmationResult.Ok && Count == 0)
                    Add(new ButtonInfo(FeedbackService.ConfirmationResult.Ok));

                foreach (ButtonInfo buttonInfo in this)
                    if (buttonInfo.Type == button)
                        return buttonInfo;
                // Null when no entry has the requested type.
                return null;
            }
        }

        public FeedbackService.ConfirmationResult DefaultButton
        {
            get { return m_DefaultButton; }
        }

        public FeedbackService.ConfirmationResult SelectionIfInvisibleButton
        {
            get { return m_SelectionIfInvisibleButton; }
        }

        public string DefaultButtonId
        {
            // Undef means no default button was set; in every other case the label id of the
            // matching entry is returned.
            get { return m_DefaultButton != FeedbackService.ConfirmationResult.Undef ? this[m_DefaultButton].LabelId : null; }
        }

        public string SelectionIfInvisibleButtonId
        {
            get
            {
                return m_SelectionIfInvisibleButton != FeedbackService.ConfirmationResult.Undef ? this[m_SelectionIfInvisibleButton].LabelId : null;
            }
        }

        #endregion


        /// <summary>
        /// Returns null unless the reader is on a Buttons element; otherwise it returns a list,
        /// possibly empty, and moves the reader on through MoveToEndElement.
        /// </summary>
        public static ButtonList InitFromXml(XmlReader xmlReader)
        {
            ButtonList result = null;

            if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Buttons.Equals(xmlReader.Name))
            {
                // Captured before the attributes are visited, because the reader is positioned on
                // attribute nodes afterwards.
                bool isEmptyElement = xmlReader.IsEmptyElement;

                result = new ButtonList();
                string combinationString, defaultString, selectionIfInvisibleString;
                combinationString = ReadAttributeValues(xmlReader, out defaultString, out selectionIfInvisibleString);

                if (!string.IsNullOrEmpty(combinationString))
                {
                    result.ParseButtons(combinationString);
                }
                else if (!isEmptyElement)
                {
                    // A missing or empty combination is treated as an empty element when moving to
                    // the end element.
                    isEmptyElement = true;
                }

                // Without any parsed buttons, the default and the invisible selection stay unset.
                if (result.Count > 0)
                {
                    FeedbackService.ConfirmationResult defButton;

                    // Parsing ignores case; text that does not parse leaves the default unset.
                    if (!string.IsNullOrEmpty(defaultString) &&
                        Enum.TryParse(defaultString, true, out defButton))
                        result.m_DefaultButton = defButton;

                    // Empty here means both attributes were absent or empty, because
                    // ReadAttributeValues already copied the default text into this value; the
                    // parsed default is reused.
                    if (string.IsNullOrEmpty(selectionIfInvisibleString))
                        result.m_SelectionIfInvisibleButton = result.m_DefaultButton;
                    else
                    {
                        FeedbackService.ConfirmationResult selectionIfInvisibleButton;
                        // A value that does not parse leaves the selection unset instead of
                        // falling back to the default.
                        if (Enum.TryParse(selectionIfInvisibleString, true, out selectionIfInvisibleButton))
                        {
                            result.m_SelectionIfInvisibleButton = selectionIfInvisibleButton;
                        }
                    }
                }

                XmlDescriptors.MoveToEndElement(xmlReader, isEmptyElement);
            }
            return result;
        }

        public int IndexOf(FeedbackService.ConfirmationResult button)
        {
            // Matches by Type, unlike the inherited IndexOf(ButtonInfo), which looks for the entry
            // object itself.
            for (int index = 0; index < Count; ++index)
                if (this[index].Type == button)
                    return index;
            return -1;
        }


        private void ParseButtons(string combinationString)
        {
            // Replaces any previous content; tokens that do not parse as a result name are dropped
            // without notice.
            Clear();

            if (combinationString == null)
                return;

            string[] buttons = combinationString.Split('+');

            foreach (string button in buttons)
            {
                FeedbackService.ConfirmationResult buttonValue;
                if (Enum.TryParse(button, true, out buttonValue))
                {
                    // The label id is built from the token text as written (trimmed), not from the
                    // parsed enum name.
                    Add(new ButtonInfo(buttonValue)
                    {
                        LabelId = FeedbackServiceDlc.BuildCommonResourceId(button.Trim())
                    });
                }
            }
        }

        /// <summary>
        /// Returns the combination text; the default and invisible-selection values come back
        /// through out parameters, each null when its attribute is absent.
        /// </summary>
        private static string ReadAttributeValues(XmlReader xmlReader, out string defaultValue, out string selectionIfInvisible)
        {
            string combinationString = null;
            defaultValue = selectionIfInvisible = null;

            while (xmlReader.MoveToNextAttribute())
            {
                // Values are trimmed, so surrounding spaces never reach enum parsing.
                string attributeValue = xmlReader.Value.Trim();
                string attributeName = xmlReader.Name;

                if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Buttons.Default.Equals(attributeName))
                {
                    defaultValue = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Buttons.SelectionIfInvisible.Equals(attributeName))
                {
                    selectionIfInvisible = attributeValue;
                }
                else if (XmlDescriptors.FeedbackMessages.FeedbackMessage.Buttons.Combination.Equals(attributeName))
                {
                    // The first "HELP", matched in any case, is cut out so it never becomes a list
                    // entry, and leftover separators are tidied. Example: "Help+Ok" becomes "+Ok",
                    // and Trim gives "Ok"; "Ok+Help+Ok" becomes "Ok++Ok", then "Ok+Ok".
                    int helpIndex = attributeValue.IndexOf("HELP", StringComparison.InvariantCultureIgnoreCase);

                    if (helpIndex >= 0)
                    {
                        attributeValue = attributeValue.Remove(helpIndex, 4).Trim('+').Replace("++", "+");
                    }
                    combinationString = attributeValue;
                }
                else
                {
                    // Any attribute other than the three known ones stops reading with a schema
                    // validation exception naming the file and the attribute.
                    throw new System.Xml.Schema.XmlSchemaValidationException(string.Format("Feedback Meta file {0} contains a Buttons Xml node with unknown attribute \"{1}\".", xmlReader.BaseURI, attributeName));
                }
            }

            // The default text doubles as the invisible selection when that attribute is absent;
            // an attribute that is present but empty stays empty.
            if (selectionIfInvisible == null)
                selectionIfInvisible = defaultValue;

            return combinationString;
        }
    }
}
