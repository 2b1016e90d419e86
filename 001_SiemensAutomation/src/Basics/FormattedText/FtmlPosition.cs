namespace Siemens.Automation.Basics.FormattedText
{
    using System;
    using System.Text;
    using System.Xml;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// A position in a XML-Document prepared for addressing by xpath queries.
    /// </summary>
    [PublicUse]
    public struct FtmlPosition
    {
        /// <summary>
        /// we use this constant to easily switch our wether our whitespaces need to be addressed by
        /// node()[1], or by text()[1].
        /// </summary>
        private static bool s_TextAsNode = true;

        /// <summary>
        /// An invalid position with an empty x-path. This is used when we wan to signal that we do not know where
        /// a text came from.
        /// </summary>
        public static readonly FtmlPosition Invalid = new FtmlPosition(string.Empty, 0);

        /// <summary>
        /// TextAsNode is true when we address a text and a whitespace with its index relative to the parent with 
        /// node()[i] and with its "code" index e.g text()[i] or whitespace()[i].
        /// </summary>
        public static bool TextAsNode
        {
            get
            {
                return s_TextAsNode;
            }
            set
            {
                s_TextAsNode = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FtmlPosition"/> struct.
        /// </summary>
        /// <param name="xPathToText">The X path to text.</param>
        /// <param name="position">The position.</param>
        public FtmlPosition(string xPathToText, int position)
        {
            // Assigning a default struct first sets every auto-property backing field before the
            // setters below run, as the struct constructor requires.
            this = new FtmlPosition();
            // Only non-negative offsets are accepted here; -1 is reserved for element positions
            // built by the other constructor.
            if (position < 0)
            {
                throw new ArgumentOutOfRangeException(
                    "position",
                    position,
                    "This constructor is used to adress inside text node. To adress " +
                    "non text node please use another constructor public FtmlPosition(string xPathToElement, " +
                    "FtmlPositionType positionType).");
            }

            if (xPathToText == null)
            {
                throw new ArgumentNullException(nameof(xPathToText));
            }

            this.XPath = xPathToText;
            this.Position = position;
            this.PositionType = FtmlPositionType.Before;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FtmlPosition"/> struct.
        /// </summary>
        /// <param name="xPathToElement">The x path to element.</param>
        /// <param name="positionType">Type of the position.</param>
        public FtmlPosition(string xPathToElement, FtmlPositionType positionType)
        {
            this = new FtmlPosition();

            if (xPathToElement == null)
            {
                throw new ArgumentNullException(nameof(xPathToElement));
            }

            this.XPath = xPathToElement;
            // A Position of -1 marks an element position, and ToString switches on it to print
            // PositionType instead of an offset.
            this.Position = -1;
            this.PositionType = positionType;
        }

        /// <summary>
        /// Gets a value the xpath relative to the document, which points to an existing object.
        /// </summary>
        public string XPath { get; private set; }

        /// <summary>
        /// Gets optional "additional" article of the position. see <see cref="FtmlPositionType"/> for a detailed exaplanation.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Gets the type of the position.
        /// </summary>
        public FtmlPositionType PositionType { get; private set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Zero is a valid text offset, so the test is >= 0 rather than > 0.
            if (this.Position >= 0)
            {
                return string.Format("XPath: {0} ; Position: {1}", this.XPath, this.Position);
            }

            return string.Format("XPath: {0} ; PositionType: {1}", this.XPath, this.PositionType);
        }

        /// <summary>
        /// Positions at a specific index in a text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="index">The index in the text node. This can be the index of the text end if index is equal to the text length.</param>
        /// <returns>The FtmlPosition.</returns>
        /// <remarks>Without native Xpath2.0 support we can not use XPathNavigator
        /// We must encode all ints to string via InvariantCulture, as decimal
        /// digits are the same in all cultures, but decimal separates differ</remarks>
        public static FtmlPosition PositionAt(XmlText text, int index)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            // The index may equal the length to address the end of the text, so "abc" accepts 0 to
            // 3.
            if (index > text.Value.Length || index < 0)
            {
                throw new ArgumentOutOfRangeException(
                      "index",
                      index,
                      string.Format(
                          System.Globalization.CultureInfo.InvariantCulture,
                          "The value must be between {0} and {1}",
                          0,
                          text.Value.Length));
            }

            return new FtmlPosition(GetXPath(text), index);
        }


        /// <summary>
        /// Position at.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="index">The index.</param>
        /// <returns>FtmlPosition.</returns>
        internal static FtmlPosition PositionAtSafe(XmlText text, int index)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // Clamps only the upper end, so "abc" with index 7 becomes 3; a negative index still
            // throws in PositionAt.
            return PositionAt(text, Math.Min(text.Value.Length, index));
        }

        /// <summary>
        /// Positions at a specific index in a XmlWhitespace.
        /// </summary>
        /// <param name="whitespace">The XmlWhitespace.</param>
        /// <param name="index">The index in the XmlWhitespace.</param>
        /// <returns>The FtmlPosition.</returns>
        /// <remarks>Without native Xpath2.0 support we can not use XPathNavigator
        /// We must encode all ints to string via InvariantCulture, as decimal
        /// digits are the same in all cultures, but decimal separates differ</remarks>
        public static FtmlPosition PositionAt(XmlWhitespace whitespace, int index)
        {
            if (whitespace == null)
            {
                throw new ArgumentNullException("whitespace");
            }

            if (index > whitespace.Value.Length || index < 0)
            {
                throw new ArgumentOutOfRangeException(
                      "index",
                      index,
                      string.Format(
                          System.Globalization.CultureInfo.InvariantCulture,
                          "The value must be between {0} and {1}",
                          0,
                          whitespace.Value.Length));
            }

            return new FtmlPosition(GetXPath(whitespace), index);
        }

        /// <summary>
        /// Positions at.
        /// </summary>
        /// <param name="whitespace">The whitespace.</param>
        /// <param name="index">The index.</param>
        /// <returns>FtmlPosition.</returns>
        internal static FtmlPosition PositionAtSafe(XmlWhitespace whitespace, int index)
        {
            if (whitespace == null)
            {
                throw new ArgumentNullException("whitespace");
            }

            // Clamps only the upper end; a negative index still throws in PositionAt.
            return PositionAt(whitespace, Math.Min(whitespace.Value.Length, index));
        }

        /// <summary>
        /// Positions before or after an element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="ftmlPositionType">Type of the position.</param>
        /// <returns>The FtmlPosition.</returns>
        public static FtmlPosition PositionAt(XmlElement element, FtmlPositionType ftmlPositionType)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (element.NodeType != XmlNodeType.Element)
            {
                throw new InconsistentFtmlException(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "The node can not be a text node. Please use a specialized constructor for text nodes."));
            }

            return new FtmlPosition(GetXPath(element), ftmlPositionType);
        }

        /// <summary>
        /// Positions before a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The FtmlPosition.</returns>
        [Obsolete("Please use more specific alternative contructor signatures.")]
        public static FtmlPosition PositionAt(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // Only text nodes are rejected here; whitespace nodes pass and get a Before position.
            if (node.NodeType == XmlNodeType.Text)
            {
                throw new InconsistentFtmlException(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "The node can not be a text node. Please use a specialized constructor for text nodes."));
            }

            return new FtmlPosition(GetXPath(node), FtmlPositionType.Before);
        }

        /// <summary>
        /// Positions at a specific index in a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="position">The index in the XmlText.</param>
        /// <returns>The FtmlPosition.</returns>
        [Obsolete("Please use more specific alternative contructor signatures.")]
        public static FtmlPosition PositionAt(XmlNode node, int position)
        {
            return new FtmlPosition(GetXPath(node), position);
        }

        /// <summary>
        /// Gets the complete XPath for a given XmlNode
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <returns>The complete XPath</returns>
        /// <remarks>We must encode all ints to string via InvariantCulture, as decimal
        /// digits are the same in all cultures, but decimal separates differ</remarks>
        internal static string GetXPath(XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // The path is built from the leaf upwards, so each step is inserted at the front.
            StringBuilder result = new StringBuilder();

            // go back at parents until we reach a document.
            while (node != null)
            {
                var nodeType = node.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Attribute:
                        // An attribute has no parent node, so the walk goes on through its owner
                        // element.
                        result.Insert(0, "/@" + node.Name);
                        node = ((XmlAttribute)node).OwnerElement;
                        break;
                    case XmlNodeType.Element:
                        // Every element on the path must be in the FTML namespace, because each
                        // step is written with the ft: prefix and is resolved through
                        // FtmlNameTable.NamespaceManager.
                        if (node.NamespaceURI != FtmlNameTable.Namespace)
                        {
                            throw new ArgumentException(
                                string.Format(
                                    System.Globalization.CultureInfo.InvariantCulture,
                                    "The node is expected to have namespace: xmlns='{0}', but found xmlns='{1}'.",
                                    FtmlNameTable.Namespace,
                                    node.NamespaceURI),
                                "node");
                        }

                        int index = FindElementIndex((XmlElement)node);
                        // XPath indexes are 1-based and count only siblings with the same local
                        // name, e.g. the third p child yields /ft:p[3].
                        result.Insert(0, "/ft:" + node.LocalName + "[" + index + "]");
                        node = node.ParentNode;
                        break;
                    case XmlNodeType.Text:
                        // With node() the index counts every sibling of any type; with text() it
                        // counts only text siblings. The chosen form must match how the path is
                        // later evaluated.
                        if (TextAsNode)
                        {
                            int nodeIndex = FindNodeIndex(node);
                            result.Insert(0, "/node()[" + nodeIndex + "]");
                        }
                        else
                        {
                            int textIndex = FindTextIndex((XmlText)node);
                            result.Insert(0, "/text()[" + textIndex + "]");
                        }

                        node = node.ParentNode;
                        break;
                    // Whitespace is always addressed by node(), whatever TextAsNode says.
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        int whitespaceIndex = FindNodeIndex(node);
                        result.Insert(0, "/node()[" + whitespaceIndex + "]");
                        node = node.ParentNode;
                        break;
                    // Reaching the document ends the walk; a path that starts at a leading slash
                    // is therefore absolute.
                    case XmlNodeType.Document:
                        return result.ToString();
                    default:
                        throw new ArgumentException(
                            string.Format(
                                "Usupported node type {0}. " +
                                "Only elements, attributes, text and whitespace nodes are supported",
                                node.NodeType));
                }
            }

            // Reached only when a parent chain ends without a document, for example with a
            // detached node.
            throw new ArgumentException("Node was not in a document");
        }

        /// <summary>
        /// Finds the index of the given text in its ParentNode
        /// </summary>
        /// <param name="text">The xml text.</param>
        /// <returns>The xml node index starts with 1</returns>
        private static int FindTextIndex(XmlText text)
        {
            if (text.ParentNode == null)
            {
                throw new ArgumentException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "Element is expected to have a parent."),
                        "text");
            }
            else if (text.ParentNode.NodeType == XmlNodeType.Document)
            {
                // If this is a root item, there is no need to calcualte an index. Every valid FTML document has just one root item.
                return 1;
            }

            XmlNode previous = text.PreviousSibling;

            int index = 1;
            while (previous != null)
            {
                // Only XmlNodeType.Text siblings are counted, so whitespace or CDATA in between
                // does not shift text()[i].
                if (previous.NodeType == XmlNodeType.Text)
                {
                    index++;
                }

                previous = previous.PreviousSibling;
            }

            return index;
        }

        /// <summary>
        /// Finds the index of the given node in its ParentNode
        /// </summary>
        /// <param name="node">The XmlNode.</param>
        /// <returns>The xml node index starts with 1</returns>
        private static int FindNodeIndex(XmlNode node)
        {
            if (node.ParentNode == null)
            {
                throw new ArgumentException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "Element is expected to have a parent."),
                        "node");
            }
            else if (node.ParentNode.NodeType == XmlNodeType.Document)
            {
                // If this is a root item, there is no need to calcualte an index. Every valid FTML document has just one root item.
                return 1;
            }

            XmlNode previous = node.PreviousSibling;

            int index = 1;
            // Every preceding sibling counts, whatever its type, matching node()[i].
            while (previous != null)
            {
                index++;

                previous = previous.PreviousSibling;
            }

            return index;
        }

        /// <summary>
        /// Finds the index of the given element in its ParentNode
        /// </summary>
        /// <param name="element">The xml element.</param>
        /// <returns>The xml node index starts with 1</returns>
        private static int FindElementIndex(XmlElement element)
        {
            if (element.ParentNode == null)
            {
                throw new ArgumentException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "Element is expected to have a parent."),
                        "element");
            }
            else if (element.ParentNode.NodeType == XmlNodeType.Document)
            {
                // If this is a root item, there is no need to calcualte an index. Every valid FTML document has just one root item.
                return 1;
            }

            XmlNode previous = element.PreviousSibling;

            int index = 1;
            while (previous != null)
            {
                // Counting by local name only, not by namespace, matches the ft:-prefixed step,
                // since all elements on the path are checked to be in the FTML namespace.
                if (previous.NodeType == element.NodeType && previous.LocalName == element.LocalName)
                {
                    index++;
                }

                previous = previous.PreviousSibling;
            }

            return index;
        }
    }
}
