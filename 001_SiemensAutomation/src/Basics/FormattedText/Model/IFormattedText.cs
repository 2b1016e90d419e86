using System.Collections.Generic;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// A formatted text: the list of its body items, written and read as XML.
    /// </summary>
    [PublicUse]
    public interface IFormattedText : IList<IFormattedItem>, IXmlSerializable
    {
        /// <summary>
        /// Gets the kind of the text.
        /// </summary>
        FormattedTextType FormattedTextType { get; }
    }
}
