using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Searches a searchString in the given xmlString.
    /// </summary>
    [PublicUse]
    public sealed class ClearTextFinder : ClearTextExtractor
    {
        /// <summary>
        /// Marks a clear-text offset where a text node begins, together with the XPath of that text
        /// node's parent.
        /// </summary>
        private struct OffsetXPathPair
        {
            internal OffsetXPathPair(int offset, string xPath)
                : this()
            {
                Offset = offset;
                XPath = xPath;
            }

            internal int Offset { get; private set; }

            internal string XPath { get; private set; }
        }

        private readonly Stack<string> m_XPathStack = new Stack<string>();
        private readonly List<OffsetXPathPair> m_PathByOffset = new List<OffsetXPathPair>();
        /// <summary>
        /// Counts how many times each tag name has been seen across the whole document, not per
        /// parent. Index values are therefore document-wide.
        /// </summary>
        private readonly Dictionary<string, int> m_NodeIndexCounter = new Dictionary<string, int>(8);

        protected override void ReadSpanStart(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // The counter is never reset when a span closes, so in a sibling paragraph the second
            // "p" gets [2].
            if (m_NodeIndexCounter.ContainsKey(reader.Name))
            {
                // XPath /para/list[1]/item[1] selects the first item for the first list inside the para element.
                // xpath-position() does not exist, so its counted here.
                m_NodeIndexCounter[reader.Name]++;
            }
            else
            {
                m_NodeIndexCounter.Add(reader.Name, 1);
            }
            // The stack holds element names only. Indices are looked up from the counter when the
            // path is built.
            m_XPathStack.Push(reader.Name);
            base.ReadSpanStart(reader);
        }

        protected override void ReadSpanEnd(XmlReader reader)
        {
            // The push in ReadSpanStart and this pop must stay balanced. The base class makes sure
            // skipped elements also reach this method.
            m_XPathStack.Pop();
            base.ReadSpanEnd(reader);
        }

        protected override void ReadText(XmlReader reader)
        {
            // The offset is taken before the base call appends the text, so it marks where this
            // node's text starts.
            m_PathByOffset.Add(new OffsetXPathPair(ClearText.Length, GetXPath()));
            base.ReadText(reader);
        }

        private string GetXPath()
        {
            /* Encapsulate XPath in string builder */
            var stringBuilder = new System.Text.StringBuilder();
            // A Stack enumerates from the top down. Inserting at position 0 puts the root first,
            // which gives "/ft:root[1]/ft:body[1]/ft:p[1]".
            foreach (string s in m_XPathStack)
            {
                stringBuilder.Insert(0, "]");
                // The index comes from the counter's current value, not from the value at push
                // time. If a later sibling with the same name has already been counted, the index
                // reflects that sibling.
                stringBuilder.Insert(0, m_NodeIndexCounter[s]);
                stringBuilder.Insert(0, "[");
                stringBuilder.Insert(0, s);
                stringBuilder.Insert(0, "/ft:");
            }

            return stringBuilder.ToString();
        }

        private FtmlPosition OffsetToFtmlPosition(int offset, int[] searchArray)
        {
            // searchArray must be sorted ascending. Offsets are appended in reading order, so they
            // are.
            int index = Array.BinarySearch(searchArray, offset);
            if (index < 0)
            {
                // A miss gives ~index as the insertion point, so the text node that contains the
                // offset is the one just before it. For example, with offsets {0,5,12} and offset
                // 7, ~index is 2 and lowerIndex is 1, so the result is 7-5=2 characters into the
                // second node. If the offset lies before the first text node, lowerIndex is -1 and
                // the lookup throws.
                int lowerIndex = ~index - 1;
                OffsetXPathPair data = m_PathByOffset[lowerIndex];
                int feedback = offset - data.Offset;
                // The position is always in the first text() child of the element. Text split by
                // inline tags is addressed through its own element path.
                return new FtmlPosition(data.XPath + "/text()[1]", feedback);
            }
            return new FtmlPosition(m_PathByOffset[index].XPath + "/text()[1]", 0);
        }


        public FtmlSegment FindFirst(string xmlString, string searchString)
        {
            return FindFirst(xmlString, searchString, StringComparison.Ordinal);
        }

        public FtmlSegment FindFirst(string xmlString, string searchString, StringComparison comparisonType)
        {
            if (searchString == null)
            {
                throw new ArgumentNullException("searchString");
            }
            // State from a previous search is cleared, because the counters and the offset table
            // drive the XPath output.
            m_XPathStack.Clear();
            m_NodeIndexCounter.Clear();
            m_PathByOffset.Clear();

            string clearText = GetClearText(xmlString);
            int indexStart = clearText.IndexOf(searchString, comparisonType);
            if (indexStart < 0)
            {
                return FtmlSegment.Invalid;
            }

            int[] offsets = new int[m_PathByOffset.Count];
            int tempCounter = 0;

            foreach (OffsetXPathPair temp in m_PathByOffset)
            {
                offsets[tempCounter] = temp.Offset;
                tempCounter++;
            }

            // The end offset is exclusive. A match that ends exactly where the next text node
            // starts resolves to offset 0 in that node.
            int indexEnd = indexStart + searchString.Length;
            return new FtmlSegment(OffsetToFtmlPosition(indexStart, offsets), OffsetToFtmlPosition(indexEnd, offsets));
        }
    }
}
