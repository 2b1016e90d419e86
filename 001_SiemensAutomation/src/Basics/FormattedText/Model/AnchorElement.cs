using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    [DebuggerDisplay("{XmlSerializableExtensions.WriteXml(this)}")]
    [PublicUse]
    public struct AnchorElement : IFormattedElement, IXmlSerializable
    {
       /// <summary>
       /// An anchor occupies one position in the text buffer with this char, so GetPlainText
       /// contains '\0' where each link sits.
       /// </summary>
       private const char s_SpecialChar = '\0';

       /// <summary>
       /// Gets or sets the hyperlink destination.
       /// </summary>
       /// <value>The href.</value>
       public Uri Href { get; set; }

       /// <summary>
       /// Gets or sets the text for this anchor element.
       /// </summary>
       public string Text { get; set; }

        #region FormattedElement Members
        public char Character
        {
            get { return s_SpecialChar; }
            // Writes are ignored so the buffer char for an anchor is always '\0'.
            set { }
        }

        public ElementStyles Styles
        {
            get { return ElementStyles.None; }
            // Anchors have no style; values set by the reader or setters are dropped, and WriteXml
            // of the string closes all style tags before an anchor.
            set { }
        }

        public ElementType ElementType { get { return ElementType.Anchor; } }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AnchorElement"/> struct.
        /// </summary>
        /// <param name="href">The href.</param>
        /// <param name="text">The text.</param>
        public AnchorElement(Uri href, string text)
            : this()
        {
            Href = href;
            Text = text;
        }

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

            // The reader must already stand on the <a> element; its content is read with the
            // caller's reader.
            if (reader.Name != "a")
            {
                throw new InconsistentFtmlException(string.Format("The xml has invalid structure. The tag {0} is expected.", "a"));
            }

            string href = reader.GetAttribute("href");

            if (href == null)
            {
                throw new InconsistentFtmlException(string.Format("The attribute {0} is expected.", "href"));
            }

            // The href must be an absolute URI; a relative one throws UriFormatException here.
            Href = new Uri(href);

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("a");
                Text = string.Empty;
                return;
            }

            reader.ReadStartElement("a");

            // Only text is read; child elements inside <a> are not supported.
            Text = reader.ReadString();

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

            writer.WriteStartElement("a");

            // AbsoluteUri throws for a default-constructed anchor whose Href is null.
            writer.WriteAttributeString("href", Href.AbsoluteUri);
            writer.WriteString(Text);

            writer.WriteEndElement();
        }
        #endregion

    }
}
