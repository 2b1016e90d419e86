using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Represents an image item of formatted text (tag "img").
    /// </summary>
    [DebuggerDisplay("{XmlSerializableExtensions.WriteXml(this)}")]
    [PublicUse]
    public struct ImageElement : IFormattedElement, IXmlSerializable
    {
        /// <summary>
        /// An image occupies one position in the text buffer with this char.
        /// </summary>
        private const char s_SpecialChar = '\0';

        /// <summary>
        /// Gets or sets the image source (attribute "src").
        /// </summary>
        public Uri Source { get; set; }

        #region FormattedElement Members
        public char Character
        {
            get { return s_SpecialChar; }
            set { }
        }

        public ElementStyles Styles { get; set; }

        public ElementType ElementType { get { return ElementType.Image; } }
        #endregion

        #region IXmlSerializable Members
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The reader, standing on the "img" element.</param>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            if (reader.Name != "img")
            {
                throw new InconsistentFtmlException(string.Format("The xml has invalid structure. The tag {0} is expected.", "img"));
            }

            string source = reader.GetAttribute("src");
            if (source == null)
            {
                throw new InconsistentFtmlException(string.Format("The attribute {0} is expected.", "src"));
            }

            Source = new Uri(source, UriKind.RelativeOrAbsolute);
            reader.Skip();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartElement("img");
            writer.WriteAttributeString("src", Source.OriginalString);
            writer.WriteEndElement();
        }
        #endregion
    }
}
