using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
/// <summary>
/// Represents break (new line) item of formatted text.
/// </summary>
    [DebuggerDisplay("{XmlSerializableExtensions.WriteXml(this)}")]
    [PublicUse]
    public struct BreakElement : IFormattedElement, IXmlSerializable
    {
        /// <summary>
        /// This is the same char FormattedString keeps in its buffer, since a break slot is stored
        /// as a plain '\n'.
        /// </summary>
        private const char s_SpecialChar = '\n';

        public char Character
        {
            get { return s_SpecialChar; }
            // Writes are ignored so a break is always '\n'.
            set { }
        }

        /// <summary>
        /// Unlike anchors a break keeps a style, set by the reader from the open style tags.
        /// </summary>
        public ElementStyles Styles { get; set; }

        public ElementType ElementType { get { return ElementType.Break; } }

        #region IXmlSerializable Members
        /// <summary>
        /// This method is reserved and should not be used.
        /// When implementing the <see cref="T:System.Xml.Serialization.IXmlSerializable"/> interface, 
        /// you should return null (Nothing in Visual Basic) from this method, and instead, 
        /// if specifying a custom schema is required, apply the <see cref="T:System.Xml.Serialization.XmlSchemaProviderAttribute"/>
        /// to the class.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation 
        /// of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> 
        /// method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
        /// </returns>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> stream from which the object is deserialized.</param>
        /// <exception cref="ArgumentNullException">reader is null.</exception>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();

            // The reader must already be on the <br> element.
            if (reader.Name != "br")
            {
                throw new InconsistentFtmlException(string.Format("The xml has invalid structure. The tag {0} is expected.", "br"));
            }

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("br");
                return;
            }

            reader.ReadStartElement("br");
            // A non-empty <br> with content other than whitespace makes ReadEndElement throw.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the 
        /// object is serialized.
        /// </param>
        /// <exception cref="ArgumentNullException">writer is null.</exception>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Writes an empty <br/> element, so on reading it comes back as a BreakElement.
            writer.WriteStartElement("br");
            writer.WriteEndElement();
        }
        #endregion
    }
}
