using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// The kind of an <see cref="IFormattedItem"/> of a formatted text.
    /// </summary>
    [PublicUse]
    public enum ItemType
    {
        /// <summary>
        /// A paragraph, that is a <see cref="FormattedString"/> (tag "p").
        /// </summary>
        Paragraph,

        /// <summary>
        /// A formatted string; the same item as <see cref="Paragraph"/>.
        /// </summary>
        String = Paragraph,

        /// <summary>
        /// An unordered list (tag "ul").
        /// </summary>
        UnorderedList,

        /// <summary>
        /// An ordered list (tag "ol").
        /// </summary>
        OrderedList
    }
}
