using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// The kind of an <see cref="IFormattedElement"/>.
    /// </summary>
    [PublicUse]
    public enum ElementType
    {
        /// <summary>
        /// A plain character.
        /// </summary>
        Character,

        /// <summary>
        /// A line break.
        /// </summary>
        Break,

        /// <summary>
        /// An image.
        /// </summary>
        Image,

        /// <summary>
        /// A hyperlink.
        /// </summary>
        Anchor,

        /// <summary>
        /// A field reference.
        /// </summary>
        Field,

        /// <summary>
        /// A character outside the basic plane, made of a high and a low surrogate.
        /// </summary>
        SurrogatePair
    }
}
