/*
 * Holds one plain string as a clipboard item and converts it to ftml only when formatted data is
 * requested.
 */
using System;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Plain item cut/copied to clipboard.
    /// </summary>
    internal class ClipboardItemPlain : IClipboardItem
    {
        private readonly String m_PlainText;

        public ClipboardItemPlain(String plainText)
        {
            m_PlainText = plainText;
        }

        #region IClipboardItem Members

        public bool IsFormatted
        {
            get
            {
                return false;
            }
        }

        public FtmlBuilder ToFormatted()
        {
            // Builds a new FtmlBuilder on each call, wrapping the text in a ProjectText root; a
            // null text makes PlainToFtml throw ArgumentNullException.
            return new FtmlBuilder(ClearTextExtractor.PlainToFtml(m_PlainText, "ProjectText"));
        }

        public String ToPlain()
        {
            return m_PlainText;
        }

        #endregion
    }
}
