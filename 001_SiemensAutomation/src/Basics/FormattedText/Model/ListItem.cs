/*
 * A single list entry holding plain text and a set of ListItemStyles flags, serialized as an li
 * element. Reading flattens any nested b, i and u elements: all text is joined into Text, and the
 * styles of non-empty style elements are combined with OR. Writing nests one style element per set
 * flag around the whole text, so a round trip applies the combined styles to all of the text. For
 * example, an li with "a" followed by a bold "c" reads as Text "ac" with Style Bold, and is
 * written back with all of "ac" inside b.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using JetBrains.Annotations;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    /// <summary>
    /// An item of a list (<see cref="FormattedList"></see>).
    /// </summary>
    [PublicUse]
    public class ListItem : IXmlSerializable
    {
        #region constructors

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="ListItem"/>-Klasse.
        /// </summary>
        public ListItem() : this(string.Empty, ListItemStyles.None)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ListItem"/> Klasse.
        /// </summary>
        /// <param name="text">Der Inhalt des ListItems.</param>
        public ListItem(string text) : this(text, ListItemStyles.None)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ListItem"/> Klasse.
        /// </summary>
        /// <param name="text">Der Inhalt des ListItems.</param>
        /// <param name="style">Der angewandte Stil des ListItems.</param>
        public ListItem(string text, ListItemStyles style)
        {
            Text = text;
            Style = style;
        }

        #endregion constructors

        #region public properties

        /// <summary>
        /// Der Inhalt des ListItems.
        /// </summary>
        public string Text
        {
            get; 
            set;
        }

        /// <summary>
        /// Der angewandte Stil des ListItems.
        /// </summary>
        public ListItemStyles Style
        {
            get; 
            set;
        }

        #endregion public properties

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

            // Reset first so that reading into an existing instance keeps no earlier text or
            // styles.
            Style = ListItemStyles.None;
            Text = string.Empty;

            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("li");
                return;
            }

            reader.ReadStartElement("li");
            StringBuilder textItems = new StringBuilder();

            // Reads until the closing li tag; text nodes at any depth are appended in document
            // order.
            while (reader.Name != "li")
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Text:
                        string value = reader.Value;
                        textItems.Append(value);
                        reader.Read();
                        break;
                    case XmlNodeType.Element:                                
                        ListItemStyles itemStyle = GetStyleByTag(reader.Name);
                        // An empty style element, such as an empty b, adds no style because it
                        // encloses no text; an unknown tag throws from GetStyleByTag.
                        if (!reader.IsEmptyElement)
                        {
                            Style |= itemStyle;
                        }
                        reader.Read();
                        break;
                    // End tags of style elements only close nesting, which the flat model does not
                    // track.
                    case XmlNodeType.EndElement:
                        reader.Read();
                        break;
                    default:
                        reader.Read();
                        break;
                }
            }
            reader.ReadEndElement();
            Text = textItems.ToString();
        }

        /// <summary>
        /// Accepts only b, i and u; e.g. a span tag raises InconsistentFtmlException.
        /// </summary>
        private static ListItemStyles GetStyleByTag([NotNull] string tagName)
        {
            switch (tagName)
            {
                case "b":
                    return ListItemStyles.Bold;
                case "i":
                    return ListItemStyles.Italic;
                case "u":
                    return ListItemStyles.Underlined;
                default:
                    throw new InconsistentFtmlException(string.Format("Tag [{0}] is not supported style.", tagName));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static string GetTagByListItemStyle(ElementStyle elementStyle)
        {
            // Takes the ElementStyle values produced by ToEnumerable, so each set ListItemStyles
            // bit must match Bold, Italic or Underlined, or writing throws.
            switch (elementStyle)
            {
                case ElementStyle.Bold:
                    return "b";
                case ElementStyle.Italic:
                    return "i";
                case ElementStyle.Underlined:
                    return "u";
                default:
                    throw new InconsistentFtmlException(string.Format("Style [{0}] is not supported.", elementStyle));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            writer.WriteStartElement("li");
            WriteStyledText(writer);
            writer.WriteEndElement();
        }

        private void WriteStyledText([NotNull] XmlWriter writer)
        {
            // Each set flag opens one element, lowest bit first; e.g. two flags give two nested
            // tags around the text, closed by the counter below.
            var styles = Style.ToEnumerable();
            int startedElements = 0;
            foreach (var style in styles)
            {
                writer.WriteStartElement(GetTagByListItemStyle(style));
                startedElements++;
            }

            // WriteValue escapes the text, so characters such as < are written as entities rather
            // than as tags.
            writer.WriteValue(Text);

            for (int i = 0; i < startedElements; i++)
            {
                writer.WriteEndElement();
            }

        }
        #endregion


    }
}
