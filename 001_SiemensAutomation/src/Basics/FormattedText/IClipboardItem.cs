using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// A text put on or taken from the clipboard, formatted (FTML) or plain.
    /// </summary>
    [PublicUse]
    public interface IClipboardItem
    {
        /// <summary>
        /// Gets a value indicating whether the item holds formatted text.
        /// </summary>
        bool IsFormatted { get; }

        /// <summary>
        /// Gets the item as formatted text.
        /// </summary>
        FtmlBuilder ToFormatted();

        /// <summary>
        /// Gets the item as plain text.
        /// </summary>
        String ToPlain();
    }
}
