using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// The styles a <see cref="ListItem"/> can have; bit n stands for the
    /// <see cref="ElementStyle"/> of value n.
    /// </summary>
    [Flags]
    [PublicUse]
    public enum ListItemStyles
    {
        /// <summary>
        /// No style.
        /// </summary>
        None = 0,

        /// <summary>
        /// Bold text (tag "b").
        /// </summary>
        Bold = 1 << (int)ElementStyle.Bold,

        /// <summary>
        /// Italic text (tag "i").
        /// </summary>
        Italic = 1 << (int)ElementStyle.Italic,

        /// <summary>
        /// Underlined text (tag "u").
        /// </summary>
        Underlined = 1 << (int)ElementStyle.Underlined
    }
}
