/*
 * Turns ftml XML into plain text, and plain text into ftml. Parse walks the document with a
 * forward-only XmlTextReader and appends text nodes to a shared StringBuilder. For each element or
 * entity name in the substitution table, it also adds text before the content and after the end
 * tag; names marked Ignore are skipped together with their whole subtree. ReadSpanStart and
 * ReadSpanEnd are empty hooks called in pairs around elements, so a subclass such as
 * ClearTextFinder can track its position; ReadText and Skip are virtual as well. PlainToFtml goes
 * the other way, putting all lines into one paragraph separated by br elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Extracts clear text (without tags) from an ftml document.
    /// </summary>
    [PublicUse]
    public class ClearTextExtractor
    {
        #region Structures

        /// <summary>
        /// Describes how one tag or entity name maps into clear text: Before is appended when the
        /// element opens, After when its end tag is read, and Skip drops the element with
        /// everything inside it.
        /// </summary>
        private struct Substitution
        {
            /// <summary>
            /// None is returned for names not in the table; it and Paragraph both add nothing, so p
            /// elements leave no separator of their own between paragraphs.
            /// </summary>
            public static readonly Substitution None = new Substitution(false);
            public static readonly Substitution Ignore = new Substitution(true);
            public static readonly Substitution Space = new Substitution(" ", string.Empty);
            public static readonly Substitution LineBreak = new Substitution(Environment.NewLine, string.Empty);
            public static readonly Substitution Paragraph = new Substitution(string.Empty, string.Empty);
            /// <summary>
            /// A list item starts with " *" and ends with a line break; e.g. &lt;li&gt;a&lt;/li&gt;
            /// becomes " *a" followed by Environment.NewLine.
            /// </summary>
            public static readonly Substitution Item = new Substitution(" *", Environment.NewLine);

            public readonly bool Skip;
            public readonly string Before;
            public readonly string After;

            private Substitution(bool skip)
            {
                Skip = skip;
                Before = string.Empty;
                After = string.Empty;
            }

            private Substitution(string before, string after)
            {
                Skip = false;
                Before = before;
                After = after;
            }
        }
        #endregion

        #region Fields для substitutions
        /// <summary>
        /// Keys are element local names or entity names, compared with the dictionary's default
        /// case-sensitive comparer, so "BR" gets no substitution.
        /// </summary>
        private readonly Dictionary<string, Substitution> m_Substitutions;
        #endregion

        #region Fields и Properties
        /// <summary>
        /// Recreated at the start of each Parse with the input length as capacity. ReadText appends
        /// to it and GetClearText returns its contents, so its length is also the running
        /// clear-text offset that subclasses read through ClearText.
        /// </summary>
        private StringBuilder m_ClearText;

        #endregion
        #region Methods
        public ClearTextExtractor()
        {
            m_Substitutions = new Dictionary<string, Substitution>
                                  {
                                      {"p", Substitution.Paragraph},
                                      {"br", Substitution.LineBreak},
                                      {"#160", Substitution.Space},
                                      {"nbsp", Substitution.Space},
                                      {"ul", Substitution.LineBreak},
                                      {"li", Substitution.Item},
                                      {"field", Substitution.Ignore},
                                      {"fieldinfo", Substitution.Ignore}
                                  };
        }

        /// <summary>
        /// Checks whether provided text may be of XML format by comparing first and last charachters.
        /// </summary>
        /// <param name="text">The text to check.</param>
        /// <returns><c>true</c> if text looks like XML; otherwise - <c>false</c>.</returns>
        public static bool IsLikeXml(string text)
        {
            if (text == null)
            {
                return false;
            }
            // Anything shorter than 11 characters is rejected before trimming. Otherwise the
            // trimmed text must start with "<?xml" and end with ">"; this checks the shape only
            // and does not parse the text.
            if (string.IsNullOrEmpty(text) || text.Length < 11)
            {
                return false;
            }
            string data = text.Trim();
            return data.StartsWith("<?xml") && data.EndsWith(">");
        }

        protected StringBuilder ClearText
        {
            get
            {
                return m_ClearText;
            }
        }

        public static string PlainToFtml(string plainText, string rootTagName)
        {
            if (plainText == null)
            {
                throw new ArgumentNullException("plainText");
            }

            // Characters are first run through XmlCharTool.ReplaceIvalidChars with '?' as the
            // replacement argument, before the text reaches the writer.
            string cleanString = XmlCharTool.ReplaceIvalidChars(plainText, '?');

            // Splitting on Environment.NewLine keeps empty entries, so "a" + NewLine + NewLine +
            // "b" gives ["a", "", "b"] and is written as a<br/><br/>b. A line break that differs
            // from Environment.NewLine stays inside the line text.
            string[] textLines = cleanString.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            // Capacity is the cleaned text length plus a fixed margin for the markup around it.
            StringBuilder builder = new StringBuilder(162 + cleanString.Length);

            using (XmlWriter xWriter = XmlWriter.Create(new Utf8StringWriter(builder)))
            {
                xWriter.WriteStartDocument();
                // Root, body and p all go into Common.TextNamespace; the caller picks only the
                // root name, e.g. "ProjectText" in GetXmlString.
                xWriter.WriteStartElement(rootTagName, Common.TextNamespace);
                xWriter.WriteStartElement("body", Common.TextNamespace);
                xWriter.WriteStartElement("p", Common.TextNamespace);
                // Split always returns at least one element, so this branch always runs; empty
                // input produces an empty p.
                if (textLines.Length > 0)
                {
                    // Every line but the last is followed by an empty br element, which Parse
                    // turns back into Environment.NewLine.
                    for (int i = 0; i < textLines.Length - 1; i++)
                    {
                        xWriter.WriteString(textLines[i]);
                        xWriter.WriteStartElement("br", Common.TextNamespace);
                        xWriter.WriteEndElement();
                    }

                    xWriter.WriteString(textLines[textLines.Length - 1]);
                }

                xWriter.WriteEndElement(); // </p>
                xWriter.WriteEndElement(); // </body>
                xWriter.WriteEndElement(); // </root>
                xWriter.WriteEndDocument();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Same as PlainToFtml with root name "ProjectText"; no instance state is used.
        /// </summary>
        [Obsolete("Please use the static method 'string PlainToFtml(string plainText, string rootTagName)' instead.")]
        public string GetXmlString(string clearText)
        {
            return PlainToFtml(clearText, "ProjectText");
        }

        /// <summary>
        /// Empty input returns "" without parsing; otherwise the result is everything Parse
        /// collected.
        /// </summary>
        public string GetClearText(string xmlString)
        {
            if (xmlString == null)
            {
                throw new ArgumentNullException("xmlString");
            }
            if (xmlString.Length == 0)
            {
                return string.Empty;
            }

            Parse(xmlString);

            return ClearText.ToString();
        }

        protected virtual void Parse(string xmlString)
        {
            if (xmlString == null)
            {
                throw new ArgumentNullException("xmlString");
            }
            // A fresh builder per call, so text from an earlier parse never carries into this
            // result.
            m_ClearText = new StringBuilder(xmlString.Length);

            using (StringReader rawReader = new StringReader(xmlString))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(rawReader))
                {
                    // With a null resolver, external resources such as DTDs are not fetched while
                    // reading.
                    xmlReader.XmlResolver = null;
                    // With All, whitespace-only runs arrive as Whitespace or SignificantWhitespace
                    // nodes, which the default branch skips, so only Text nodes reach ReadText.
                    xmlReader.WhitespaceHandling = WhitespaceHandling.All;
                    // Moves onto the first node; each branch below advances the reader itself, and
                    // the loop ends when the reader reaches end of file.
                    xmlReader.Read();
                    while (!xmlReader.EOF)
                    {
                        XmlNodeType nodeType = xmlReader.NodeType;
                        switch (nodeType)
                        {
                            case XmlNodeType.Text:
                                ReadText(xmlReader);
                                break;
                            case XmlNodeType.Element:
                            case XmlNodeType.EntityReference:
                                // Element and entity-reference names share one table, so both "br"
                                // elements and "nbsp" entity references are looked up here.
                                Substitution substitution = GetSubstitution(xmlReader.LocalName);
                                // Ignored names such as field still give the hooks a matched
                                // start/end pair, because Skip jumps over the element's whole
                                // subtree, including the end tag the EndElement branch would
                                // otherwise see.
                                if (substitution.Skip)
                                {
                                    ReadSpanStart(xmlReader);
                                    ReadSpanEnd(xmlReader);
                                    Skip(xmlReader);
                                }
                                else
                                {
                                    ReadSpanStart(xmlReader);
                                    // Before is written as soon as the tag opens; for an empty
                                    // element like <br/> After is never written, because no
                                    // EndElement node follows.
                                    m_ClearText.Append(substitution.Before);
                                    // A self-closing element has no EndElement, so its span ends
                                    // here.
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        ReadSpanEnd(xmlReader);
                                    }
                                    // Read steps into the element's first child or, for an empty
                                    // element, on to the next node.
                                    xmlReader.Read();
                                }
                                break;
                            // Closes the span opened for this element and appends its After text,
                            // e.g. the line break after a list item.
                            case XmlNodeType.EndElement:
                                ReadSpanEnd(xmlReader);
                                Substitution s = GetSubstitution(xmlReader.LocalName);
                                m_ClearText.Append(s.After);
                                xmlReader.ReadEndElement();
                                break;
                            // Declarations, comments, processing instructions, whitespace and any
                            // other node type add nothing.
                            default:
                                Skip(xmlReader);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called once when an element or entity reference opens; ReadSpanEnd is called when its
        /// span closes. The base does nothing, and ClearTextFinder overrides both to keep its
        /// element path.
        /// </summary>
        protected virtual void ReadSpanStart(XmlReader reader)
        {
        }

        protected virtual void ReadSpanEnd(XmlReader reader)
        {
        }

        /// <summary>
        /// XmlReader.Skip moves past the current node and, for an element, all its children and its
        /// end tag.
        /// </summary>
        protected virtual void Skip(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            reader.Skip();
        }

        /// <summary>
        /// Appends the text value and moves past it; overrides read ClearText.Length before calling
        /// the base to learn where this text begins.
        /// </summary>
        protected virtual void ReadText(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            m_ClearText.Append(reader.Value);
            reader.Read();
        }

        /// <summary>
        /// Splits on Environment.NewLine dropping empty lines, trims each line, turns no-break
        /// spaces into normal spaces and joins with single spaces; e.g. " a " + NewLine + NewLine +
        /// "b" gives "a b".
        /// </summary>
        private static string NormalizeText(string initialText)
        {
            string[] data = initialText.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = data[i].Trim();
                data[i] = data[i].Replace('\u00A0', ' ');
            }
            return string.Join(" ", data).Trim();
        }

        /// <summary>
        /// Names missing from the table fall back to None, so unknown formatting tags pass their
        /// text through with nothing added.
        /// </summary>
        private Substitution GetSubstitution(string tagName)
        {
            Substitution s;
            if (m_Substitutions.TryGetValue(tagName, out s))
            {
                return s;
            }
            return Substitution.None;
        }
        #endregion
    }
}
