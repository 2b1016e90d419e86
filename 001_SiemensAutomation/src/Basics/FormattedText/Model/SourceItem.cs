/*
 * Keeps a source element as its attribute dictionary plus its raw inner XML, so that ProjectText
 * can write it back without interpreting its content.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    internal struct SourceItem : IXmlSerializable
    {
        /// <summary>
        /// Null until ReadXml runs; ProjectText treats null or empty as no source.
        /// </summary>
        public string InnerXml;
        /// <summary>
        /// Keyed by qualified name; stays null when the element had no attributes, and then none
        /// are written.
        /// </summary>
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
            // IsStartElement moves past whitespace to the next content node and checks its name;
            // any other element throws XmlException.
            if (reader.IsStartElement("source"))
            {
                if (reader.HasAttributes)
                {
                    ReadAttributes(reader);
                    reader.MoveToElement();
                }

                // ReadInnerXml returns the children as a string and moves the reader past the
                // source end tag.
                InnerXml = reader.ReadInnerXml();
            }
            else
            {
                throw new XmlException(string.Format("The Name of the element does not match the given name. Expected {0}, actual {1}", "source", reader.Name));
            }
        }

        private void ReadAttributes(XmlReader reader)
        {
            // A fresh dictionary on each read replaces any earlier attributes.
            Attributes = new Dictionary<string, string>();
            while (reader.MoveToNextAttribute())
            {
                // Attribute names are unique in XML. A prefix that an ancestor declares is kept
                // with its declaration, so WriteXml can write the attribute in its namespace.
                Attributes[reader.Name] = reader.Value;
                if (reader.Prefix.Length != 0 && reader.Prefix != "xmlns" && reader.Prefix != "xml")
                {
                    Attributes["xmlns:" + reader.Prefix] = reader.NamespaceURI;
                }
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
                    string key = attribute.Key;
                    // E.g. key xmlns:p is written as a namespace declaration with prefix xmlns and
                    // local name p, while p:lang takes its namespace from the stored xmlns:p
                    // entry.
                    int colon = key.IndexOf(':');
                    if (colon < 0)
                    {
                        writer.WriteAttributeString(key, attribute.Value);
                    }
                    else
                    {
                        // Qualified names are split into prefix and local name; the namespace is
                        // taken from the declaration kept on read or resolved from the writer's scope.
                        string prefix = key.Substring(0, colon);
                        string ns = null;
                        string declared;
                        if (prefix != "xmlns" && prefix != "xml" && Attributes.TryGetValue("xmlns:" + prefix, out declared))
                        {
                            ns = declared;
                        }
                        writer.WriteAttributeString(prefix, key.Substring(colon + 1), ns, attribute.Value);
                    }
                }
            }
            // Written raw and unescaped, so InnerXml must already be well-formed XML; attributes
            // come first because the writer accepts them only before content.
            writer.WriteRaw(InnerXml);
            writer.WriteEndElement();
        }
    }
}
