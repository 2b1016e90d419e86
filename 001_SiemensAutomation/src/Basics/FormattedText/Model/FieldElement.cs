using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Represents a field reference of a project string (tag "field"); its <see cref="Id"/> is
    /// the name of the <see cref="FieldInfo"/> that describes it.
    /// </summary>
    [DebuggerDisplay("{XmlSerializableExtensions.WriteXml(this)}")]
    [PublicUse]
    public struct FieldElement : IFormattedElement, IXmlSerializable
    {
        /// <summary>
        /// A field occupies one position in the text buffer with this char.
        /// </summary>
        private const char s_SpecialChar = '\0';

        /// <summary>
        /// Gets or sets the id of the field (attribute "ref").
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the field info of the field.
        /// </summary>
        public FieldInfo FieldInfo { get; set; }

        #region FormattedElement Members
        public char Character
        {
            get { return s_SpecialChar; }
            set { }
        }

        public ElementStyles Styles { get; set; }

        public ElementType ElementType { get { return ElementType.Field; } }
        #endregion

        #region IXmlSerializable Members
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">The reader, standing on the "field" element.</param>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            if (reader.Name != "field")
            {
                throw new InconsistentFtmlException(string.Format("The xml has invalid structure. The tag {0} is expected.", "field"));
            }

            string id = reader.GetAttribute("ref");
            if (id == null)
            {
                throw new InconsistentFtmlException(string.Format("The attribute {0} is expected.", "ref"));
            }

            Id = id;
            reader.Skip();
        }

        /// <summary>
        /// Converts an object into its XML representation. The field info is written by the
        /// project text in its "fieldinfos" section.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartElement("field");
            writer.WriteAttributeString("ref", Id);
            writer.WriteEndElement();
        }
        #endregion
    }
}
