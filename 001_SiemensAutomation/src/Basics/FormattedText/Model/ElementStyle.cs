using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// A single style; its value is the bit position of the style in <see cref="ElementStyles"/>
    /// and <see cref="ListItemStyles"/>.
    /// </summary>
    [PublicUse]
    public enum ElementStyle
    {
        /// <summary>
        /// Bold text.
        /// </summary>
        Bold = 0,

        /// <summary>
        /// Italic text.
        /// </summary>
        Italic = 1,

        /// <summary>
        /// Underlined text.
        /// </summary>
        Underlined = 2,

        /// <summary>
        /// Blinking text.
        /// </summary>
        Blink = 3,

        /// <summary>
        /// Subscript text.
        /// </summary>
        Subscript = 4,

        /// <summary>
        /// Superscript text.
        /// </summary>
        Superscript = 5
    }
}
