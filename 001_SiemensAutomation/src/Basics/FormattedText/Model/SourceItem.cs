using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Keeps the "source" element as raw inner XML plus its attributes so it can be written back
    /// unchanged.
    /// </summary>
    internal struct SourceItem : IXmlSerializable
    {
        public string InnerXml;
        public IDictionary<string, string> Attributes;

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToElement();
            // Throws XmlException if the reader is not on a "source" start element.
            if (reader.IsStartElement("source"))
            {
                if (reader.HasAttributes)
                {
                    ReadAttributes(reader);
                    // Returns from the attribute nodes to the element, which ReadInnerXml needs.
                    reader.MoveToElement();
                }

                // Also moves the reader past the whole "source" element.
                InnerXml = reader.ReadInnerXml();
            }
            else
            {
                throw new XmlException(string.Format("The Name of the element does not match the given name. Expected {0}, actual {1}", "source", reader.Name));
            }
        }

        private void ReadAttributes(XmlReader reader)
        {
            Attributes = new Dictionary<string, string>();
            while (reader.MoveToNextAttribute())
            {
                // Attribute names are unique in XML, so Add does not meet duplicates here.
                Attributes.Add(reader.Name, reader.Value);
            }
        }


        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartElement("source");
            if (Attributes != null)
            {
                foreach (KeyValuePair<string, string> attribute in Attributes)
                {
                    writer.WriteAttributeString(attribute.Key, attribute.Value);
                }
            }
            // Inner XML is written unescaped as read.
            writer.WriteRaw(InnerXml);
            writer.WriteEndElement();
        }
    }
}
