/*
 * Reads and writes a list of ListItem entries as one XML element whose tag name each subclass
 * supplies through ListTagName, such as ol or ul. Each item serializes itself as an li element, in
 * list order.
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
    /// Base class for formatted lists. Use lists if you want to give your texts some structure.
    /// </summary>
    [PublicUse]
    public abstract class FormattedList : List<ListItem>, IFormattedItem
    {
        protected FormattedList()
        {
        }

        protected FormattedList(IEnumerable<ListItem> items) : base(items)
        {
        }
       
        /// <summary>
        /// The list tag name of the FTXT file.
        /// </summary>
        internal abstract string ListTagName
        {
            get;
        }


        /// <summary>
        /// Gets the <see cref="ItemType"></see> of the list.
        /// </summary>
        /// <value>the <see cref="ItemType"></see> of the list.</value>
        public abstract ItemType ItemType
        {
            get;
        }    



        #region IXmlSerializable Members

        #region IXmlSerializable Members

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

            // The empty flag is captured before ReadStartElement, which moves the reader off the
            // start tag; an empty list element then adds no items.
            bool isEmptyList = reader.IsEmptyElement;
            reader.ReadStartElement(ListTagName);
            if (isEmptyList)
            {
                return;
            }
            // Items are read until the reader stands on the closing list tag; whitespace left
            // between li elements is skipped so the next pass starts on an element or the closing
            // tag.
            while (reader.Name != ListTagName)
            {
                var item = reader.CreateFromXml<ListItem>();
                Add(item);

                if (reader.NodeType == XmlNodeType.Whitespace)
                {
                    reader.Read(); 
                }
            }
            reader.ReadEndElement();
        }



        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            writer.WriteStartElement(ListTagName);
            // ListItem implements IXmlSerializable explicitly, so each item is cast to the
            // interface to write itself inside this element.
            foreach (ListItem item in this)
            {
                ((IXmlSerializable)item).WriteXml(writer);
            }
            writer.WriteEndElement();
        }
        #endregion
        #endregion
    }
}
