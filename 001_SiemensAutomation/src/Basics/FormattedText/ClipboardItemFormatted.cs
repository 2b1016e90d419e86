/*
 * Holds one ftml builder as a formatted clipboard item, returning it as is for formatted use and
 * extracting its clear text for plain use.
 */
using System;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Formatted item cut/copied to clipboard.
    /// </summary>
    internal class ClipboardItemFormatted : IClipboardItem
    {
        private readonly FtmlBuilder m_FormattedText;

        public ClipboardItemFormatted(FtmlBuilder formattedText)
        {
            if (formattedText == null)
            {
                throw new ArgumentNullException("formattedText");
            }
            // The builder's XML document is passed to FtmlBuilder.Validate before the builder is
            // stored, so any failure there stops construction.
            FtmlBuilder.Validate(formattedText.GetXmlDocument(false));
            m_FormattedText = formattedText;
        }

        #region IClipboardItem Members

        public bool IsFormatted
        {
            get
            {
                return true;
            }
        }

        public FtmlBuilder ToFormatted()
        {
            return m_FormattedText;
        }

        public String ToPlain()
        {
            // A new extractor per call, since ClearTextExtractor keeps its result in instance
            // state.
            var ce = new ClearTextExtractor();
            return ce.GetClearText(m_FormattedText.XmlString);
        }
        #endregion
    }
}
