using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// One position of a <see cref="FormattedString"/>: a character or an element such as an
    /// image, anchor, field or break.
    /// </summary>
    [PublicUse]
    public interface IFormattedElement : IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the character the element keeps in the text buffer.
        /// </summary>
        char Character { get; set; }

        /// <summary>
        /// Gets or sets the styles of the element.
        /// </summary>
        ElementStyles Styles { get; set; }

        /// <summary>
        /// Gets the kind of the element.
        /// </summary>
        ElementType ElementType { get; }
    }
}
