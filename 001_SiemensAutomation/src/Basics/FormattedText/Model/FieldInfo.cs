using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// The description of a field of a project text (tag "fieldinfo"): its name, matched with
    /// the "ref" of the field, and its content, kept as XML.
    /// </summary>
    [PublicUse]
    public sealed class FieldInfo : IXmlSerializable
    {
        /// <summary>
        /// The content of the "fieldinfo" element as XML, written back as read.
        /// </summary>
        private string m_InnerXml = string.Empty;

        /// <summary>
        /// Gets or sets the name (attribute "name").
        /// </summary>
        public string Name { get; set; }

        #region IXmlSerializable Members
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates an object from its XML representation and moves the reader past it.
        /// </summary>
        /// <param name="reader">The reader, standing on the "fieldinfo" element.</param>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            if (reader.Name != "fieldinfo")
            {
                throw new InconsistentFtmlException(string.Format("The xml has invalid structure. The tag {0} is expected.", "fieldinfo"));
            }

            Name = reader.GetAttribute("name");
            if (Name == null)
            {
                throw new InconsistentFtmlException(string.Format("The attribute {0} is expected.", "name"));
            }

            m_InnerXml = reader.ReadInnerXml();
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

            writer.WriteStartElement("fieldinfo");
            writer.WriteAttributeString("name", Name);
            writer.WriteRaw(m_InnerXml);
            writer.WriteEndElement();
        }
        #endregion
    }
}
