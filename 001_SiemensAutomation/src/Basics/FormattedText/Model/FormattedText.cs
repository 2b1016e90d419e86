/*
 * Holds the paragraphs and lists of a formatted text and reads and writes them as a root element
 * containing a body element. ReadXml creates one item per child element of body through
 * CreateItemByTag and lets that item read itself. WriteXml writes the root and then calls
 * WriteContentXml, which subclasses extend to add sections after the body. The base ReadXml does
 * not consume the root end tag; ProjectText's override reads its trailing sections and then that
 * tag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// Base class for all formatted texts
    /// </summary>
    [PublicUse]
    public abstract class FormattedText : List<IFormattedItem>, IFormattedText, IXmlSerializable
    {

        #region AbstractMembers
        protected abstract string GetRootTagName();
        #endregion

        public abstract FormattedTextType FormattedTextType
        {
            get;
        }

        /// <summary>
        /// Maps p, ul and ol to new empty items; any other tag throws, and subclasses may narrow
        /// the set.
        /// </summary>
        protected virtual IFormattedItem CreateItemByTag(string tagName)
        {
            switch (tagName)
            {
                case "p":
                    return new FormattedString();
                case "ul":
                    return new UnorderedList();
                case "ol":
                    return new OrderedList();
                default:
                    throw new InconsistentFtmlException(string.Format("Tag [{0}] is not supported item.", tagName));       
            }
        }



        #region IXmlSerializable Members
        public virtual void ReadXml([NotNull] XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.ReadStartElement(GetRootTagName());
            // Captured before ReadStartElement moves off the body start tag; an empty body returns
            // with no items.
            bool isEmptyBodyElement = reader.IsEmptyElement;
            reader.ReadStartElement("body");
            if (isEmptyBodyElement)
            {
                return;
            }

            // Element nodes become items that consume their own XML; whitespace and other nodes
            // are skipped until the closing body tag.
            while (reader.Name != "body")
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    IFormattedItem item = CreateItemByTag(reader.Name);
                    item.ReadXml(reader);
                    Add(item);
                }
                else
                {
                    reader.Read(); 
                }
            }
            reader.ReadEndElement();
        }



        public void WriteXml([NotNull] XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteStartElement(GetRootTagName(), "http://www.siemens.com/Industry/2009/10/01/Automation/FormattedText");
            WriteContentXml(writer);
            writer.WriteEndElement();
        }

        protected virtual void WriteContentXml([NotNull] XmlWriter writer)
        {
            WriteBodyXml(writer);
        }

        private void WriteBodyXml([NotNull] XmlWriter writer)
        {
            // The body element is written even with no items, which matches the empty-body path of
            // ReadXml.
            writer.WriteStartElement("body");
            if (Count > 0)
            {
                foreach (IFormattedItem item in this)
                {
                    item.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
        #endregion


        #region Uninterested Methods

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }
        #endregion
    }
}
