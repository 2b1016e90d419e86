using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// The set of styles of one position of a <see cref="FormattedString"/>. Bit n stands for the
    /// <see cref="ElementStyle"/> of value n.
    /// </summary>
    [Flags]
    [PublicUse]
    public enum ElementStyles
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
        Underlined = 1 << (int)ElementStyle.Underlined,

        /// <summary>
        /// Blinking text (tag "blink").
        /// </summary>
        Blink = 1 << (int)ElementStyle.Blink,

        /// <summary>
        /// Subscript text (tag "sub").
        /// </summary>
        Subscript = 1 << (int)ElementStyle.Subscript,

        /// <summary>
        /// Superscript text (tag "sup").
        /// </summary>
        Superscript = 1 << (int)ElementStyle.Superscript
    }
}
