using System;
using Siemens.Automation.ComponentContracts;


namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Factory for more convinient clipboard item instantiation.
    /// </summary>
    [PublicUse]
    public static class ClipboardItemFactory
    {
        #region Methods

        /// <summary>
        /// Creates <see cref="IClipboardItem"/> based on formatted text.
        /// </summary>
        public static IClipboardItem CreateClipboardItem(FtmlBuilder formattedText)
        {
            return new ClipboardItemFormatted(formattedText);
        }

        /// <summary>
        /// Creates <see cref="IClipboardItem"/> based on plain text.
        /// </summary>
        public static IClipboardItem CreateClipboardItem(String plainText)
        {
            return new ClipboardItemPlain(plainText);
        }
        #endregion
    }
}
