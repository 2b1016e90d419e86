using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// An item of the body of a <see cref="FormattedText"/>: a paragraph or a list.
    /// </summary>
    [PublicUse]
    public interface IFormattedItem : IXmlSerializable
    {
        /// <summary>
        /// Gets the kind of the item.
        /// </summary>
        ItemType ItemType { get; }
    }
}
