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
        /// node.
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
        /// Counts how many times each tag name (or text node) has been seen under each parent path.
        /// Index values are therefore per parent.
        /// </summary>
        private readonly Dictionary<string, int> m_NodeIndexCounter = new Dictionary<string, int>(8);

        protected override void ReadSpanStart(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // The counter is keyed by the parent path, so in a sibling paragraph the first "p"
            // child gets [1] again.
            string key = GetXPath() + "/" + reader.Name;
            if (m_NodeIndexCounter.ContainsKey(key))
            {
                // XPath /para/list[1]/item[1] selects the first item for the first list inside the para element.
                // xpath-position() does not exist, so its counted here.
                m_NodeIndexCounter[key]++;
            }
            else
            {
                m_NodeIndexCounter.Add(key, 1);
            }
            // The stack holds element names together with their index at push time.
            m_XPathStack.Push(reader.Name + "[" + m_NodeIndexCounter[key] + "]");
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
            string textKey = GetXPath() + "/text()";
            int textCount;
            m_NodeIndexCounter.TryGetValue(textKey, out textCount);
            m_NodeIndexCounter[textKey] = textCount + 1;
            m_PathByOffset.Add(new OffsetXPathPair(ClearText.Length, textKey + "[" + (textCount + 1) + "]"));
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
                // Each entry already carries the index that was valid at push time.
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
                // The position is in the text() child that holds the offset. Text split by
                // inline tags is addressed through its own text() index.
                return new FtmlPosition(data.XPath, feedback);
            }
            return new FtmlPosition(m_PathByOffset[index].XPath, 0);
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
