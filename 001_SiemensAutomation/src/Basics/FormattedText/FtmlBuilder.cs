#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

using Siemens.Automation.Basics.Xml;
using Siemens.Automation.ComponentContracts;

#endregion

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Creates and modifies FTML documents.
    /// <para>Start to read the documentation on the <see cref="FtmlBuilder.FtmlBuilder()">default constructor</see>
    /// if you are trying understand this class thorough.</para>
	/// <para>If you are just interested to cope with ProjectText format you can use the
	/// <see cref="ProjectTextFunctions">ProjectTextFunctions class</see>.</para>
    /// </summary>
    /// <block>
    ///    <b><u>Working with the <see cref="FtmlBuilder"/> and <see cref="FtmlPosition"/> class</u></b>
	///
    ///    <para>
    ///         The <see cref="FtmlBuilder"/> class is the central class to work with <b>FTML</b>. With
    ///         its help it is possible to create <b>FTML</b> from scratch or modify existing one. FTML
    ///         modifications include addition removal or replacement of content as well as change of
    ///         formatting. To address the document content the class exposes an API that operates with
    ///         the notion of <b>position</b>.
    ///         <para><see cref="FtmlPosition"/> struct represents a <b>position</b> between two
    ///         characters / XML tags of a ftml document.</para>
    ///         Imagine you have a simple document
    ///         <code>
    ///             &lt;p&gt;A?B&lt;\p&gt;
    ///         </code>
    ///         and you would like to insert a 'C' at the ? mark. In other words you would like to tell
    ///         FtmlBuilder to insert the value at the position represented by ?.
    ///    </para>
    ///    <para>
    ///         The method to insert some arbitrary <b>FTML</b> at the given position is
    ///         <see cref="Insert"/>. If you like you can construct yourself a <see cref="FtmlBuilder"/> object
    ///         the value of which is simply 'C'. Such a builder you could use as argument to the
    ///         <see cref="Insert"/>. From the end result (ex. through calling <see cref="XmlString"/> or
    ///         <see cref="GetXmlDocument"/>) you would get the expected document. The document is however
    ///         not the same before and after the insert and hence the position you are looking for is not valid
    ///         any more. To find a position in the new modified document you could call the
    ///         <see cref="GetNext(FtmlPosition)"/> method.
    ///    </para>
    ///    <para>
    ///         So let us suppose you would like to write the <b>FTML</b> text instead of de document above.
    ///         <code>
    ///             &lt;p&gt;AC?B&lt;\p&gt;
    ///         </code>
    ///         Your question could be addressed by calling the method <see cref="GetNext(FtmlPosition)"/> on
    ///         the <see cref="FtmlBuilder"/> object. If you are unsure whether you used the
    ///         "wright document" you can always verify it with the <see cref="XmlString"/> property.
    ///    </para>
    /// </block>
    [PublicUse]
    public sealed class FtmlBuilder
    {
        private readonly XmlDocument m_XmlDocument;
        private readonly FtmlNameTable m_FtmlNameTable;
        private XmlNode m_BodyCache;
        private FieldInfoBuilder m_FieldInfoBuilder;

        #region Constructor

        /// <summary>prepares a FtmlBuilder object with an initialized document.
        /// Following document is created (all elements in the FTML namespace)<code>
        ///     &lt;?xml version="1.0"?&gt;
        ///     &lt;ProjectText&gt;
        ///     &lt;body&gt;
        ///     &lt;p /&gt;
        ///     &lt;/body&gt;
        ///     &lt;/ProjectText&gt;</code></summary>
        public FtmlBuilder()
            : this(new XmlDocument(FtmlNameTable.Instance), false)
        {
            m_XmlDocument.AppendChild(m_XmlDocument.CreateXmlDeclaration("1.0", null, null));
            m_XmlDocument
                .AppendChild(
                    m_XmlDocument.CreateElement("ProjectText", FtmlNameTable.NS_COMMON))
                .AppendChild(
                    m_XmlDocument.CreateElement("body", FtmlNameTable.NS_COMMON))
                    .AppendChild(m_XmlDocument.CreateElement("p", FtmlNameTable.NS_COMMON));
        }

        /// <summary> loads <i>in an XmlNamegAble based document</i> by parsing the passed
        /// <b>xmlString</b> into an XmlDocument. The resulting document is used and may be modified
        /// by manipulating the <see cref="FtmlBuilder"/> object.
        /// <para> 	<see cref="FtmlNameTable"/> is used during the parsing.</para>
        /// </summary>
        /// <seealso cref="FtmlBuilder(System.Xml.XmlDocument,bool)">FtmlBuilder(XmlDocument,bool) constructor</seealso>
        public FtmlBuilder(string xmlString)
            : this(xmlString, FtmlNameTable.Instance)
        {
        }

        /// <summary> loads <i>in an XmlNamegAble based document</i> by parsing the passed
        /// <b>xmlString</b> into an XmlDocument. The resulting document is used and may be modified
        /// by manipulating the <see cref="FtmlBuilder"/> objects.
        /// <para> 	The passed name table is used during the parsing.</para>
        /// </summary>
        /// <seealso cref="FtmlBuilder(System.Xml.XmlDocument,bool)">FtmlBuilder(XmlDocument,bool) constructor</seealso>
        public FtmlBuilder(string xmlString, FtmlNameTable nameTable)
        {
            if (xmlString == null)
            {
                throw new ArgumentNullException("xmlString");
            }
            if (nameTable == null)
            {
                throw new ArgumentNullException("nameTable");
            }

            m_FtmlNameTable = nameTable;
            // Whitespace is preserved so that text offsets in positions match the loaded text
            // exactly.
            var document = new SecureXmlDocument(nameTable) { PreserveWhitespace = true };
            document.LoadXml(xmlString);
            m_XmlDocument = document;
        }

        /// <summary> Loads the inner DOM based document in an FtmlBuilder object.
        /// <para>Depending on the passed boolean flag <b>clone</b> this can be</para>
        /// <para>a copy of the passed <b>xmlDocument</b> or</para>
        /// <para>the passed <b>xmlDocument</b> itself.</para>
        /// </summary>
        /// <param name="xmlDocument">base document</param>
        /// <param name="clone">flag determining, fi the <b>xmlDocument</b> should be
        ///  directly referenced in the FtmlBuilder object ro be copied before.</param>
        /// <seealso cref="FtmlBuilder(string)">FtmlBuilder(string) constructor</seealso>
        public FtmlBuilder(XmlDocument xmlDocument, bool clone)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }

            // Positions are resolved with the namespace manager of FtmlNameTable, so other name
            // tables are rejected.
            m_FtmlNameTable = xmlDocument.NameTable as FtmlNameTable;
            if (m_FtmlNameTable == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "The XmlDocument is expected to be based on FtmlNameTable. " + "Please use another constructor or " +
                        "construct your XmlDocument using FtmlNameTable."),
                    "xmlDocument");
            }

            if (clone)
            {
                m_XmlDocument = (XmlDocument)xmlDocument.CloneNode(true);
            }
            else
            {
                m_XmlDocument = xmlDocument;
            }
        }

        #endregion

        #region factory methods

        /// <summary>
        /// Creates a new  <see cref="FtmlBuilder"/> using the given raw input xml string.
        /// </summary>
        /// <param name="fieldInfoOuterXml">raw Xml text.</param>
        /// <returns>
        ///		Newly created <see cref="FtmlBuilder"/>
        ///</returns>
        /// <remarks>
        /// <para>Raw input Xml string means the XML text that corresponds to tag "fieldinfo".
        /// For example, the parameter should look like following :</para>
        /// <code>
        ///<![CDATA[<fieldinfo name="ClearText" fieldtype="ProjectText" id="YfAE1zqWRUygeTA9o4yMOw"><value key="en-US">My data</value></fieldinfo>]]>
        /// </code>
        ///</remarks>
        public static FtmlBuilder CreateFromFieldInfoXml(string fieldInfoOuterXml)
        {
            if (fieldInfoOuterXml == null)
	        {
                throw new ArgumentNullException("fieldInfoOuterXml");
	        }

            XmlDocument xmlDocument = new XmlDocument(FtmlNameTable.Instance);
            XmlNode projectTextNode =
                xmlDocument.AppendChild(xmlDocument.CreateElement("ProjectText", FtmlNameTable.NS_COMMON));
            XmlNode fieldInfosNode =
                projectTextNode.AppendChild(xmlDocument.CreateElement("fieldinfos", FtmlNameTable.NS_COMMON));
            XmlAttribute fieldInfoNameAttribute;
            try 
	        {
                //Check for absance of namespace for fieldinfo value first.
                if (!fieldInfoOuterXml.Contains("xmlns=\""))
                {
                    //Add the namespace to fieldinfo, because passed parameter does not have namespace schema
                    fieldInfoOuterXml = fieldInfoOuterXml.Replace("<fieldinfo", "<fieldinfo xmlns=\"" + FtmlNameTable.NS_COMMON + "\" ");
                }
                // Setting InnerXml parses the text in the context of fieldInfosNode; malformed
                // text raises XmlException.
                fieldInfosNode.InnerXml = fieldInfoOuterXml;
	        }
	        catch (XmlException ex)
	        {
		        throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Parameter contains invalid Xml."),
                    "fieldInfoOuterXml",
                    ex);
	        }
            
            //Verification
            XmlElement fieldInfoElement = fieldInfosNode["fieldinfo", FtmlNameTable.NS_COMMON];
            if (fieldInfoElement == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Xml is expected to have {0} node.", "fieldinfo"),
                    "fieldInfoOuterXml");
            }
            fieldInfoNameAttribute = fieldInfoElement.Attributes["name"];
            if (fieldInfoNameAttribute == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "Xml is expected to have {0} attribute in {1} node.",
                                  "name",
                                  "fieldinfo"),
                    "fieldInfoOuterXml");
            }

            XmlNode bodyNode =
                projectTextNode.AppendChild(xmlDocument.CreateElement("body", FtmlNameTable.NS_COMMON));
            XmlNode pNode = 
                bodyNode.AppendChild(xmlDocument.CreateElement("p", FtmlNameTable.NS_COMMON));
            XmlNode fieldNode =
                pNode.AppendChild(xmlDocument.CreateElement("field",
                                                            FtmlNameTable.NS_COMMON));
            // The new paragraph holds one field that refers to the field info by its name.
            fieldNode.Attributes.Append(xmlDocument.CreateAttribute("ref")).Value =
                fieldInfoNameAttribute.Value;

            return new FtmlBuilder(xmlDocument, false);
        }

        
        /// <summary>
		/// Formally parse the passed string to verify whether the document is well formed
		/// data, respectively.
		/// <remarks>Returns the DOM representation of the parsed document, if the document
        /// is valid. Throws an XmlException if it is not.</remarks>
		/// </summary>
        /// <param name="xmlString">FTML document to be parsed.</param>
        /// <returns>the DOM document representation.</returns>
        public static XmlDocument ParseAndValidate(string xmlString)
        {
            if (xmlString == null)
            {
                throw new ArgumentNullException("xmlString");
            }
            XmlDocument document = new SecureXmlDocument(FtmlNameTable.Instance)
                                       {
                                           PreserveWhitespace = true
                                       };
            document.LoadXml(xmlString);
            Validate(document);
            return document;
        }

        #endregion

        #region static members
        /// <summary>
        /// Validates the passed XML FTML <b>xmlDocument</b> document agains XML schema given in <see cref="Siemens.Automation.Basics.FormattedText.SchemaProvider.ProjectTextSchemaSet"/>.
        /// <remarks>
        /// If the passed document is not valid (schema violation
        /// or inconsistancies between ClearText and FieldInfos) then an exception will be thrown.
        /// </remarks>
        /// </summary>
        /// <param name="xmlDocument">The Xml FTML document to be validated.</param>
        /// <exception cref="System.Xml.XmlException">If the passed document is not valid.</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "It seems that the rule is tricked by the using clause - the variable is disposed.")]
        public static void Validate(XmlDocument xmlDocument)
        {
            Validate(xmlDocument, SchemaProvider.ProjectTextSchemaSet);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static void Validate(XmlDocument xmlDocument, XmlSchemaSet schemas)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException("xmlDocument");
            }
            if (schemas == null)
            {
                throw new ArgumentNullException("schemas");
            }
            // Validate cleartext
            xmlDocument.Schemas = schemas;
            xmlDocument.Validate(null);

            // Validate fieldinfo existance
            if (xmlDocument["ProjectText", FtmlNameTable.NS_COMMON] == null)
            {
                throw new InconsistentFtmlException(string.Format(CultureInfo.InvariantCulture,
                    "Ftml is expected to have {0} node.", "ProjectText"));
            }

            XmlNodeList fieldInfoNodes = null;
            string[] fieldInfoNames;
            try
            {
                fieldInfoNodes = xmlDocument.GetElementsByTagName(
                    "fieldinfo",
                    FtmlNameTable.NS_COMMON);
                fieldInfoNames = new string[fieldInfoNodes.Count];
                for (int i = 0; i < fieldInfoNodes.Count; i++)
                {
                    // Attributes["name"] is required here; a fieldinfo without it throws
                    // NullReferenceException.
                    fieldInfoNames[i] = fieldInfoNodes[i].Attributes["name"].Value;
                }

            }
            finally
            {
                if (fieldInfoNodes != null)
                {
                    ((IDisposable)fieldInfoNodes).Dispose();
                }
            }
            Array.Sort(fieldInfoNames);
            for (int i = 0; i < fieldInfoNames.Length - 1; i++)
            {
                if (fieldInfoNames[i].Equals(fieldInfoNames[i + 1]))
                {
                    FieldInfoHelper.ThrowDublicateFieldInfoException(fieldInfoNames[i]);
                }
            }
            XmlNodeList fieldNodes = null;
            string[] fieldRefs;
            try
            {
                fieldNodes = xmlDocument.GetElementsByTagName(
                    "field",
                    FtmlNameTable.NS_COMMON);
                fieldRefs = new string[fieldNodes.Count];
                for (int i = 0; i < fieldNodes.Count; i++)
                {
                    fieldRefs[i] = fieldNodes[i].Attributes["ref"].Value;
                }

            }
            finally
            {
                if (fieldNodes != null)
                {
                    ((IDisposable)fieldNodes).Dispose();
                }
            }
            Array.Sort(fieldRefs);
            for (int i = 0; i < fieldRefs.Length - 1; i++)
            {
                if (fieldRefs[i].Equals(fieldRefs[i + 1]))
                {
                    FieldInfoHelper.ThrowMissingFieldInfoException(fieldRefs[i]);
                }
            }

            // Walks the sorted refs and the sorted names in parallel; names below the current ref
            // are unused infos and skipped, so each ref must meet a name equal to it.
            int currentFieldInfoIndex = 0;
            foreach (string fieldRef in fieldRefs)
            {
                while (currentFieldInfoIndex < fieldInfoNames.Length &&
                       fieldRef.CompareTo(fieldInfoNames[currentFieldInfoIndex]) > 0)
                {
                    currentFieldInfoIndex++;
                }

                if (currentFieldInfoIndex == fieldInfoNames.Length ||
                    fieldRef.CompareTo(fieldInfoNames[currentFieldInfoIndex]) != 0)
                {
                    FieldInfoHelper.ThrowMissingFieldInfoException(fieldRef);
                }

                currentFieldInfoIndex++;
            }
        }

        #endregion

        #region private members

        /// <summary>
        /// Cached on first use. It stays valid only while the body element itself is not replaced.
        /// </summary>
        private XmlNode Body
        {
            get
            {
                if (m_BodyCache == null)
                {
                    XmlNode ftml = m_XmlDocument["ProjectText", FtmlNameTable.NS_COMMON];
                    if (ftml != null)
                    {
                        m_BodyCache = ftml["body", FtmlNameTable.NS_COMMON];
                    }
                    if (m_BodyCache == null)
                    {
                        throw new InconsistentFtmlException(string.Format(CultureInfo.InvariantCulture,
                            "The tag [{0}] is expected but not found in XML {1}", "body", m_XmlDocument.OuterXml));
                    }
                }
                return m_BodyCache;
            }
        }

        #region private methods

        #region static public methods

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private static IEnumerable<XmlText> TextNodes(XmlNode xmlNode)
        {
            foreach (XmlNode node in XmlNodes(xmlNode))
            {
                if (node.NodeType == XmlNodeType.Text)
                {
                    yield return (XmlText)node;
                }
            }
        }

        /// <summary>
        /// Pre-order walk of xmlNode's subtree and then of all its following siblings. It ends when
        /// climbing back reaches the original parent.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private static IEnumerable<XmlNode> XmlNodes(XmlNode xmlNode)
        {
            XmlNode parentNode = xmlNode.ParentNode;
            while (true)
            {
                yield return xmlNode;
                if (xmlNode.FirstChild != null)
                {
                    xmlNode = xmlNode.FirstChild;
                }
                else if (xmlNode.NextSibling != null)
                {
                    xmlNode = xmlNode.NextSibling;
                }
                else
                {
                    do
                    {
                        xmlNode = xmlNode.ParentNode;
                        if (xmlNode == parentNode)
                        {
                            yield break;
                        }
                    } while (xmlNode.NextSibling == null);
                    xmlNode = xmlNode.NextSibling;
                }
            }
        }

        #endregion

        #region get xmlNodes
        /// <summary>
        /// Searches node, then its subtree, then the following siblings and their subtrees, for the
        /// first anchor. Null input gives null.
        /// </summary>
        private static XmlNode DepthFirstAnchor(XmlNode currentNode)
        {
            if (currentNode == null)
            {
                return null;
            }
            
            // if we are currently on an anchor node - return this node
            if (IsAnchor(currentNode))
            {
                return currentNode;
            }
            
            // else check the children
            foreach (XmlNode childNode in currentNode.ChildNodes)
            {
                XmlNode anchorInChild = DepthFirstAnchor(childNode);
                if (anchorInChild != null)
                {
                    return anchorInChild;
                }
            }

            // finally check the next sibling (and children of this sibling)
            return DepthFirstAnchor(currentNode.NextSibling);
        }

        private static XmlNode DepthLastAnchor(XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            
            // if we are currently on an anchor node - return this node
            if (IsAnchor(node))
            {
                return node;
            }

            // else check the children
            for (int childIndex = node.ChildNodes.Count; childIndex >= 0; childIndex--)
            {
                XmlNode anchorInChild = DepthLastAnchor(node.ChildNodes[childIndex]);
                if (anchorInChild != null)
                {
                    return anchorInChild;
                }
            }

            // finally check the previous sibling (and children of the siblings of this node)
            return DepthLastAnchor(node.PreviousSibling);
        }
        #endregion

        #region verification
        /// <summary>
        /// Anchors are the nodes a position can point at: br, field and img elements and non-empty
        /// text or whitespace.
        /// </summary>
        private static bool IsAnchor(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            switch (node.NodeType)
            {
                case XmlNodeType.Element:
                    if (node.LocalName == "br" ||
                        node.LocalName == "field" ||
                        node.LocalName == "img")
                    {
                        return true;
                    }
                    break;
                case XmlNodeType.Text:
                case XmlNodeType.SignificantWhitespace:
                case XmlNodeType.Whitespace:
                    if (!string.IsNullOrEmpty(node.Value))
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Moves to the next sibling, or else to the parent's next sibling; only one level is
        /// climbed.
        /// </summary>
        private XmlNode GetNext(XmlNode node)
        {
            if (node != null && node.ParentNode != null)
            {
                XmlNode next = node.NextSibling;
                return next ?? node.ParentNode.NextSibling;
            }
            return null;
        }

        private XmlNode GetPrevious(XmlNode node)
        {
            if (node != null && node.ParentNode != null)
            {
                XmlNode previous = node.PreviousSibling;
                return previous ?? node.ParentNode.PreviousSibling;
            }
            return null;
        }

        /// <summary>
        /// Normal means Before with an offset 0 &lt;= Position &lt; Length inside text, or Before
        /// on an anchor element. Invalid also counts as normal so it passes through Normalize
        /// unchanged.
        /// </summary>
        private bool IsNormal(FtmlPosition position)
        {
            if (position.PositionType != FtmlPositionType.Before)
            {
                return false;
            }

            if (position.Equals(FtmlPosition.Invalid))
            {
                return true;
            }

            XmlNode node = GetNodeAt(position.XPath);
            switch (node.NodeType)
            {
                case XmlNodeType.Text:
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    if (position.Position < node.Value.Length && position.Position >= 0)
                    {
                        return true;
                    }
                    break;
                default:
                    if (IsAnchor(node))
                    {
                        return true;
                    }
                    break;
            }

            return false;			
        }
        /// <summary>
        /// Converts a position into the canonical Before form on an anchor node: a character offset
        /// inside text, or before a br, field or img. Element positions are moved to their first
        /// child or next node repeatedly. When no node below a p follows, the position is returned
        /// unchanged.
        /// </summary>
        private FtmlPosition Normalize(FtmlPosition position)
        {
            if (IsNormal(position))
            {
                return position;
            }
            XmlNode node = GetNodeAt(position.XPath);
            switch (position.PositionType)
            {
                case FtmlPositionType.Before:
                    switch (node.NodeType)
                    {
                        case XmlNodeType.Text:
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.SignificantWhitespace:
                            // Offset equal to the length is not normal but is accepted; it moves
                            // on to the next node.
                            if (position.Position > node.Value.Length || position.Position < 0)
                            {
                                throw new ArgumentOutOfRangeException("position",
                                                                      position.Position,
                                                                      string.Format(CultureInfo.InvariantCulture,
                                                                                    "Unable to locate offset [{0}] inside "
                                                                                        + "text '[{1}]' on position [{2}] XML: [{3}]",
                                                                                    position.Position,
                                                                                    node.Value,
                                                                                    position,
                                                                                    m_XmlDocument.OuterXml));
                            }
                            node = GetNext(node);
                            break;
                        default:
                            // Before an element that is not an anchor is treated like the start of
                            // its content.
                            return
                                Normalize(new FtmlPosition(position.XPath,
                                                FtmlPositionType.Inside));
                    }
                    break;
                case FtmlPositionType.Inside:
                    node = node.FirstChild ?? GetNext(node);
                    break;
                case FtmlPositionType.After:
                    node = GetNext(node);
                    break;
            }

            // Running past the last paragraph content leaves the position as is; GetNext then sees
            // that it is not normal and returns Invalid.
            if (node == null || !IsUnderBody(node))
            {
                return position;
            }
            position = node.NodeType == XmlNodeType.Element
                           ? new FtmlPosition(FtmlPosition.GetXPath(node), FtmlPositionType.Before)
                           : new FtmlPosition(FtmlPosition.GetXPath(node), 0);
            return Normalize(position);
        }

        #region get new positions
        /// <summary>
        /// Moves forward by one character or past one anchor element. It returns Invalid when the
        /// position cannot be normalized to a normal position.
        /// </summary>
        public FtmlPosition GetNext(FtmlPosition position)
        {

            position = Normalize(position);
            if (position.Equals(FtmlPosition.Invalid) ||
                !IsNormal(position))
            {
                return FtmlPosition.Invalid;
            }

            XmlNode node = GetNodeAt(position.XPath);
            switch (node.NodeType)
            {
                case XmlNodeType.Text:
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    return new FtmlPosition(position.XPath, position.Position + 1);
                default:
                    if (IsAnchor(node))
                    {
                        return new FtmlPosition(position.XPath, FtmlPositionType.After);
                    }
                    break;
            }

            return FtmlPosition.Invalid;
        }

        /// <summary>
        /// Moves back by one character, or else to the last character or anchor of the preceding
        /// content. It returns Invalid at the start of the document.
        /// </summary>
        public FtmlPosition GetPrevious(FtmlPosition position)
        {
            position = Normalize(position);
            if (position.Equals(FtmlPosition.Invalid))
            {
                return FtmlPosition.Invalid;
            }
            XmlNode node = GetNodeAt(position.XPath);
            switch (node.NodeType)
            {
                case XmlNodeType.Text:
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    if (position.Position > 0)
                    {
                        return new FtmlPosition(position.XPath, position.Position - 1);
                    }
                    break;
            }
            node = GetPrevious(node);
            if (node != null && IsUnderBody(node))
            {
                XmlNode anchor = DepthLastAnchor(node);
                if (anchor != null)
                {
                    position = anchor.NodeType == XmlNodeType.Element
                                   ? new FtmlPosition(FtmlPosition.GetXPath(anchor), FtmlPositionType.Before)
                                   : new FtmlPosition(FtmlPosition.GetXPath(anchor), anchor.Value.Length - 1);
                    return Normalize(position);
                }
            }
            return FtmlPosition.Invalid;
        }
        #endregion
        
        #region fragment utilities

        /// <summary>
        /// Returns the body-level nodes between the two positions in document order, ready to be
        /// moved or copied. The end is split before the start so that splitting the start text node
        /// cannot invalidate the end node reference. For an empty segment the list is empty.
        /// </summary>
        private LinkedList<XmlNode> GetFragmentNodes(FtmlSegment segment)
        {
            var nodes = new LinkedList<XmlNode>();
            if (IsEmptySegment(segment))
            {
                return nodes;
            }
            XmlNode startNode;
            XmlNode endNode;

            try
            {
                startNode = GetNodeAt(segment.Start.XPath);
                endNode = GetNodeAt(segment.End.XPath);
            }
            catch (InconsistentFtmlException ifx)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                          "The segment '{0}' is invalid.", segment), ifx);
            }
            try
            {
                endNode = SplitAt(endNode, segment.End);
                startNode = SplitAt(startNode, segment.Start);
            }
            catch (ArgumentException aex)
            {
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                                                    "The segment '{0}' is invalid.", segment), aex);
            }

            // After pushing up, start and end are both body children, so walking NextSibling from
            // start must reach end.
            startNode = PushUpIntoBody(startNode);
            endNode = PushUpIntoBody(endNode);

            var node = startNode;
            do
            {
                // The end node itself begins after the segment and is excluded.
                if (node == endNode)
                {
                    return nodes;
                }
                nodes.AddLast(node);
                node = node.NextSibling;
            } while (node != null);

            throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                                  "The gieven segment Start: [{0}] End: [{1}] is invalid. Probably the end position is not located "
                                  + "after start (end<start). XML: [{1}]",
                                  segment.Start, segment.End),
                    "segment");
        }

        /// <summary>
        /// Resolves the XPath with the FTML namespace prefixes. It throws ArgumentException when
        /// the XPath matches nothing, and InconsistentFtmlException when the node is not a
        /// descendant of body.
        /// </summary>
        private XmlNode GetNodeAt(string xPath)
        {
            XmlNode node = m_XmlDocument.SelectSingleNode(xPath, m_FtmlNameTable.NamespaceManager);
            if (node == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Unable to resolve XPath '{0}' inside XML: '{1}'", xPath, m_XmlDocument.OuterXml),
                    xPath);
            }
            XmlNode cursor = node;
            while (cursor != null && cursor != m_XmlDocument)
            {
                cursor = cursor.ParentNode;
                if (cursor == Body)
                {
                    return node;
                }
            }
            throw new InconsistentFtmlException(
                string.Format(CultureInfo.InvariantCulture,
                    "The node '{0}' is expected to be below <body> (descendant of <body>). " + "XML '{1}'",
                    xPath, m_XmlDocument.OuterXml));
        }

        /// <summary>
        /// True when any ancestor is a p element.
        /// </summary>
        private bool IsUnderBody(XmlNode node)
        {
            while (node != null && node != node.OwnerDocument)
            {
                node = node.ParentNode;
                if (node != null && node.LocalName == "p")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prepares a node so that content can be inserted before the returned node. A text node is
        /// split at the offset and the second part is returned. Element positions (negative offset)
        /// are resolved by type: Inside returns the first child, creating an empty text node in an
        /// empty p, b, i, u or blink; After returns the next sibling, creating one if needed;
        /// Before returns the node itself.
        /// </summary>
        private XmlNode SplitAt(XmlNode node, FtmlPosition position)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (node.ParentNode == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "The node at [{0}] has no parent.", position),
                    "node");
            }

            int offset = position.Position;
            if (offset < 0)
            {
                switch (position.PositionType)
                {
                    case FtmlPositionType.Inside:
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            switch (node.LocalName)
                            {
                                // Content of the following tags can be extended.
                                case "p":
                                case "b":
                                case "i":
                                case "u":
                                case "blink":
                                    if (node.FirstChild == null)
                                    {
                                        node.AppendChild(
                                            m_XmlDocument.CreateTextNode(string.Empty));
                                    }
                                    return node.FirstChild;
                            }
                        }
                        // Any other element, or a non-element, cannot take content inside it.
                        throw new InconsistentFtmlException(
                            string.Format(CultureInfo.InvariantCulture,
                                "It is not allowed to operate on inner content of the tag '{0}' ", node.LocalName));

                    case FtmlPositionType.After:
                        if (node.NextSibling == null)
                        {
                            // After the last paragraph a new empty p is appended, so inserted
                            // content gets a paragraph of its own rather than text directly under
                            // body.
                            if (node.LocalName == "p")
                            {
                                node.ParentNode.AppendChild(
                                    m_XmlDocument.CreateElement("p", FtmlNameTable.NS_COMMON));
                            }
                            else
                            {
                                node.ParentNode.AppendChild(
                                    m_XmlDocument.CreateTextNode(string.Empty));
                            }
                        }
                        return node.NextSibling;
                }
                return node;
            }

            if (node.NodeType != XmlNodeType.Text &&
                node.NodeType != XmlNodeType.Whitespace &&
                node.NodeType != XmlNodeType.SignificantWhitespace)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "The node at position '{0}' is not a text node. XML: '{1}'",
                        FtmlPosition.GetXPath(node), m_XmlDocument.OuterXml),
                    "position");
            }

            // An offset equal to the length is allowed; it splits off an empty tail node.
            if (node.Value == null || offset > node.Value.Length)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Unable to locate offset [{0}] inside text '[{1}]' on " +
                        "position [{2}] XML: [{3}]", offset, node.Value, position, m_XmlDocument.OuterXml),
                    "position");
            }

            var textNode = node as XmlText;
            if (textNode == null)
            {
                // Whitespace nodes can not be split directly, so the value is divided into two text parts.
                string text = node.Value;
                node.Value = text.Substring(0, offset);
                var splitPart = m_XmlDocument.CreateTextNode(text.Substring(offset));
                node.ParentNode.InsertAfter(splitPart, node);
                return splitPart;
            }
            // Text inside an <a> is split by cloning the <a> without children, so both halves stay
            // links. At offset 0 the whole <a> is returned so insertion happens before the link.
            if (textNode.ParentNode.LocalName == "a")
            {
                var aNode = textNode.ParentNode;
                if (offset == 0)
                {
                    return aNode;
                }
                var splitPartParent = aNode.CloneNode(false);
                var splitPart = textNode.SplitText(offset);
                aNode.RemoveChild(splitPart);
                splitPartParent.AppendChild(splitPart);
                aNode.ParentNode.InsertAfter(splitPartParent, aNode);
                return splitPartParent;
            }
            //then it is a normal textnode not directly inside an <a> (anchor) element
            //The split part returned by XmlText.SplitText is the expected sibling
            return textNode.SplitText(offset);
        }

        /// <summary>
        /// Splits the ancestors of node until node's branch is a direct child of body. The returned
        /// node is the top-level element that starts at the split point.
        /// </summary>
        private static XmlNode PushUpIntoBody(XmlNode node)
        {
            // Body is looked up directly here because this method is static.
            var body = node.OwnerDocument["ProjectText", FtmlNameTable.NS_COMMON]["body", FtmlNameTable.NS_COMMON];
            var pushedNode = node;
            while (pushedNode.ParentNode != body)
            {
                pushedNode = PushUp(pushedNode);
            }
            return pushedNode;
        }

        /// <summary>
        /// Moves node and all its following siblings into a new element of the same name, inserted
        /// after oldParent. The old parent keeps only the preceding siblings. Attributes are not
        /// copied, because CreateNode makes an empty element.
        /// </summary>
        private static XmlNode PushUp(XmlNode node)
        {

            var document = node.OwnerDocument;
            var oldParent = node.ParentNode;
            var newParent = oldParent.ParentNode;
            // Reaching the document means node was not below body, so there is no body child to
            // stop at.
            if (newParent == document)
            {
                throw new InconsistentFtmlException(
                    string.Format(CultureInfo.InvariantCulture,
                        "The node '{0}' is expected to be below <body> (descendant of <body>). " +
                        "XML '{1}'",
                        FtmlPosition.GetXPath(node), document.OuterXml));
            }
            var newParentClone = document.CreateNode(oldParent.NodeType, oldParent.LocalName, oldParent.NamespaceURI);
            newParent.InsertAfter(newParentClone, oldParent);
            //no generic clone method, because document.CreateNode(..) does not copy content
            var serialClone = new LinkedList<XmlNode>();
            var serial = node;
            do
            {
                serialClone.AddLast(serial);
                serial = serial.NextSibling;
            } while (serial != null);
            foreach (var serialNode in serialClone)
            {
                oldParent.RemoveChild(serialNode);
                newParentClone.AppendChild(serialNode);
            }
            return newParentClone;
        }

        /// <summary>
        /// Every field element must have a ref present as a key in nameMapping, or the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        private void RenameFields(XmlNode parent, IDictionary<string, string> nameMapping)
        {
            // The "//" path is evaluated from the document root, not only under parent.
            var nodes = parent.SelectNodes("//ft:field", m_FtmlNameTable.NamespaceManager);
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    string refValue = node.Attributes["ref"].Value;
                    string newRefValue = nameMapping[refValue];
                    node.Attributes["ref"].Value = newRefValue;
                }
            }
        }

        /// <summary>
        /// The order matters. Merging equal sibling tags first puts text nodes next to each other,
        /// formatting cleanup then removes empty or redundant tags, and text merging last joins the
        /// adjacent text nodes this leaves. Anchors are updated by the node and text steps so
        /// positions survive the restructuring.
        /// </summary>
        private void Normalize(PositionAnchor[] anchors)
        {
            NormalizeNodes(Body["p", FtmlNameTable.NS_COMMON], anchors);
            NormalizeFormatting(Body["p", FtmlNameTable.NS_COMMON]);
            NormalizeTexts(m_XmlDocument, anchors);
        }

        /// <summary>
        /// Merges each run of adjacent text and whitespace siblings, recursively, into a single
        /// node whose value is the run's concatenated text. Anchors pointing at removed nodes are
        /// moved onto the surviving node, with their offset shifted by the preceding text length.
        /// </summary>
        private static void NormalizeTexts(XmlNode startNode, IEnumerable<PositionAnchor> anchors)
        {
            XmlNode lastNode = null;
            XmlNode nextNode;
            var textBuffer = new StringBuilder();
            for (var xmlNode = startNode.FirstChild; xmlNode != null; xmlNode = nextNode)
            {
                nextNode = xmlNode.NextSibling;
                switch (xmlNode.NodeType)
                {
                    case XmlNodeType.Element:
                        NormalizeTexts(xmlNode, anchors);
                        break;

                    case XmlNodeType.Text:
                    case XmlNodeType.SignificantWhitespace:
                    case XmlNodeType.Whitespace:
                        textBuffer.Append(xmlNode.Value);
                        // GetNormalizeWinner prefers Text over SignificantWhitespace over
                        // Whitespace, so the surviving node gets the strongest type in the run.
                        if ((GetNormalizeWinner(lastNode, xmlNode) == lastNode))
                        {
                            //then current textnode is removed
                            if (anchors != null)
                            {
                                if (lastNode != null)
                                {
                                    foreach (var anchor in anchors)
                                    {
                                        if (anchor.Node == xmlNode)
                                        {
                                            anchor.Node = lastNode;
                                            // The anchor's offset was relative to the removed
                                            // node; adding the length of the run's text before it
                                            // makes it relative to the merged text.
                                            anchor.Offset = textBuffer.Length - xmlNode.Value.Length + anchor.Offset;
                                        }
                                    }
                                }
                            }
                            // Removal happens after nextNode was captured, so the iteration is not
                            // disturbed.
                            startNode.RemoveChild(xmlNode);
                            continue;
                        }
                        if (lastNode != null)
                        {
                            //then current textnode is used and lastNode is removed
                            if (anchors != null)
                            {
                                foreach (PositionAnchor anchor in anchors)
                                {
                                    if (anchor.Node == xmlNode)
                                    {
                                        // The surviving node is the later one, so an anchor on it
                                        // is shifted by the length of the run's text before it,
                                        // and an anchor on the removed earlier node is moved to it.
                                        anchor.Offset = textBuffer.Length - xmlNode.Value.Length + anchor.Offset;
                                    }
                                    if (anchor.Node == lastNode)
                                    {
                                        anchor.Node = xmlNode;
                                    }
                                }
                            }
                            startNode.RemoveChild(lastNode);
                        }

                        lastNode = xmlNode;
                        continue;

                    default:
                        break;
                }
                //a non-text node ends the current sequence of text nodes, so the collected text is written back
                if (lastNode != null)
                {
                    lastNode.Value = textBuffer.ToString();
                    lastNode = null;
                }
                textBuffer.Remove(0, textBuffer.Length);
            }

            //don't forget the last node
            if (lastNode != null && textBuffer.Length > 0)
            {
                lastNode.Value = textBuffer.ToString();
            }
        }
           
        /// <summary>
        /// Returns null only when neither node is a text or whitespace type; callers only pass such
        /// nodes, with firstNode possibly null at the start of a run.
        /// </summary>
        private static XmlNode GetNormalizeWinner(XmlNode firstNode, XmlNode secondNode)
        {
            if (firstNode == null)
            {
                return secondNode;
            }
            if (firstNode.NodeType == XmlNodeType.Text)
            {
                return firstNode;
            }
            if (secondNode.NodeType == XmlNodeType.Text)
            {
                return secondNode;
            }
            if (firstNode.NodeType == XmlNodeType.SignificantWhitespace)
            {
                return firstNode;
            }
            if (secondNode.NodeType == XmlNodeType.SignificantWhitespace)
            {
                return secondNode;
            }
            if (firstNode.NodeType == XmlNodeType.Whitespace)
            {
                return firstNode;
            }
            if (secondNode.NodeType == XmlNodeType.Whitespace)
            {
                return secondNode;
            }
            return null;
        }

        //Merges adjacent sibling elements with the same paragraph or formatting tag, ex:
        //<b>X</b><b>Y</b> becomes <b>XY</b>.
        private static void NormalizeNodes(XmlNode node)
        {
            NormalizeNodes(node, null);
        }

        /// <summary>
        /// Recurses over following siblings and first children, so the whole subtree below the
        /// start node is visited. After a merge, the same node is checked again because the next
        /// sibling may also match.
        /// </summary>
        private static void NormalizeNodes(XmlNode node, IEnumerable<PositionAnchor> anchors)
        {
            if (node == null)
            {
                return;
            }

            var sibling = node.NextSibling;
            if (sibling != null)
            {
                // Sibling.Name includes the prefix, so only tags with the same qualified name are
                // merged.
                if (((sibling.NodeType == XmlNodeType.Element) && (sibling.Name == node.Name))
                        && ((sibling.LocalName == "p")
                        || (sibling.LocalName == "b")
                        || (sibling.LocalName == "i")
                        || (sibling.LocalName == "u")
                        || (sibling.LocalName == "blink")))
                {

                    while (sibling.HasChildNodes)
                    {
                        var child = sibling.FirstChild;
                        // Each child is moved to the end of node, which keeps the document order.
                        // Anchors follow the moved child; InsertAfter returns the same node.
                        XmlNode newChild = node.InsertAfter(sibling.RemoveChild(child), node.LastChild);
                        if (anchors != null)
                        {
                            foreach (var anchor in anchors)
                            {
                                if (anchor.Node == child)
                                {
                                    anchor.Node = newChild;
                                }
                            }
                        }
                    }
                    
                    node.ParentNode.RemoveChild(sibling);
                    NormalizeNodes(node, anchors);
                    NormalizeNodes(node.FirstChild, anchors);
                    return;
                }
            }
            NormalizeNodes(sibling, anchors);
            NormalizeNodes(node.FirstChild, anchors);
        }
        /// <remarks>
        /// has to be called with paragraph node
        /// </remarks>
        private void NormalizeFormatting(XmlNode node)
        {
            FtmlFormatting formattingUpToNow = FtmlFormatting.None;
            XmlNodeList childnodes = node.ChildNodes;
            using (childnodes)
            {
                foreach (XmlNode childNode in childnodes.Cast<XmlNode>())
                {
                    XmlNode currentNode = childNode;
                    if (IsEmptyNode(currentNode))
                    {
                        if (IsFormattingNode(currentNode))
                        {
                            if (currentNode.ParentNode != null && currentNode.ParentNode.Name.Equals("p"))
                            {
                                XmlNode parentNode = currentNode.ParentNode;
                                parentNode.RemoveChild(currentNode);
                                // After removing an empty tag, the recursion continues on the
                                // paragraph itself.
                                currentNode = parentNode;
                            }
                        }
                    }
                    this.NormalizeFormatting(currentNode, formattingUpToNow);
                }
            }
        }

        /// <summary>
        /// formattingUpToNow is the OR of all formatting tags above node. A tag already contained
        /// in it is nested redundantly, and its children are lifted out one by one after it.
        /// </summary>
        private void NormalizeFormatting(XmlNode node, FtmlFormatting formattingUpToNow)
        {
            XmlNodeList childnodes = node.ChildNodes;
            using (childnodes)
            {
                foreach (XmlNode childNode in childnodes.Cast<XmlNode>())
                {
                    XmlNode currentNode = childNode;
                    if (IsEmptyNode(currentNode) && IsFormattingNode(currentNode) && currentNode.ParentNode != null && currentNode.ParentNode.Name.Equals("p"))
                    {
                        XmlNode parentNode = currentNode.ParentNode;
                        parentNode.RemoveChild(currentNode);
                        currentNode = parentNode;
                    }

                    if (IsEmptyNode(currentNode) && IsFormattingNode(currentNode) && currentNode.ParentNode != null && !currentNode.ParentNode.Name.Equals("p"))
                    {
                        XmlNode parentNode = currentNode.ParentNode;
                        parentNode.RemoveChild(currentNode);
                        currentNode = parentNode;
                    }

                    FtmlFormatting currentNodeFormatting = TagNameToFormatting(currentNode.LocalName);
                    // Example: inside <b>, an <i> gives Bold | Italic = 3, while a nested <b>
                    // gives Bold again and counts as nested.
                    FtmlFormatting cumulatedFormatting = formattingUpToNow | currentNodeFormatting;
                    if (IsNestedFormatting(cumulatedFormatting, currentNodeFormatting))
                    {
                        // Each lifted child is inserted directly after the tag. Once the tag is
                        // empty it is removed and processing continues on its parent.
                        while (HasNestedFormattingAndHasChildren(currentNode, currentNodeFormatting))
                        {
                            XmlNode currentChildNode = currentNode.FirstChild;
                            currentNode.RemoveChild(currentChildNode);
                            currentNode.ParentNode.InsertAfter(currentChildNode, currentNode);
                            if (IsEmptyNode(currentNode))
                            {
                                XmlNode nextNode = currentNode.ParentNode;
                                if (nextNode != null)
                                {
                                    nextNode.RemoveChild(currentNode);
                                    currentNode = nextNode;
                                }
                            }
                        }
                    }

                    if (IsEmptyNode(currentNode) && IsFormattingNode(currentNode) && currentNode.ParentNode != null && !currentNode.ParentNode.Name.Equals("p"))
                    {
                        XmlNode nextNode = currentNode.ParentNode;
                        nextNode.RemoveChild(currentNode);
                        currentNode = nextNode;
                    }

                    NormalizeFormatting(currentNode, cumulatedFormatting);
                }
            }
        }

        private static bool IsFormattingNode(XmlNode currentXmlNode)
        {
            return currentXmlNode.LocalName == "b" ||
                    currentXmlNode.LocalName == "i" ||
                    currentXmlNode.LocalName == "u" ||
                    currentXmlNode.LocalName == "blink" ||
                    currentXmlNode.LocalName == "a";
        }

        private static bool HasNestedFormattingAndHasChildren(XmlNode currentXmlNode, FtmlFormatting currentNodeFormatting)
        {
            return currentXmlNode.HasChildNodes && IsFormattingNode(currentXmlNode) 
                   && !currentXmlNode.ParentNode.Name.Equals("p") 
                   &&
                        (TagNameToFormatting(currentXmlNode.ParentNode.LocalName) ==
                         currentNodeFormatting);
        }


        private static bool IsNestedFormatting(FtmlFormatting formattingUpToNow, FtmlFormatting currentNodeFormatting)
        {
            // A non-formatting node has None; None equals None only when nothing above it is
            // formatted either.
            return (formattingUpToNow == currentNodeFormatting) || (currentNodeFormatting != FtmlFormatting.None && formattingUpToNow.HasFlag(currentNodeFormatting));
        }

        /// <summary>
        /// Whitespace nodes never count as empty. A formatting tag counts as empty when it has no
        /// children, or when its first child is text and its whole InnerText is empty.
        /// </summary>
        private static bool IsEmptyNode(XmlNode currentXmlNode)
        {
            if (currentXmlNode.NodeType == XmlNodeType.Text)
            {
                if (!string.IsNullOrEmpty(currentXmlNode.Value))
                {
                    return false;
                }
            }

            if (currentXmlNode.NodeType == XmlNodeType.Whitespace)
            {
                return false;
            }

            return IsFormattingNode(currentXmlNode)
                       &&
                       ((!currentXmlNode.HasChildNodes) ||
                        ((currentXmlNode.HasChildNodes) &&
                         (currentXmlNode.ChildNodes[0].NodeType == XmlNodeType.Text) &&
                         (string.IsNullOrEmpty(currentXmlNode.InnerText))));
        }

        private static FtmlFormatting TagNameToFormatting(string localName)
        {
            switch (localName)
            {
                case "b":
                    return FtmlFormatting.Bold;
                case "i":
                    return FtmlFormatting.Italic;
                case "u":
                    return FtmlFormatting.Underline;
                case "blink":
                    return FtmlFormatting.Blink;
                case "sub":
                    return FtmlFormatting.Subscript;
                case "sup":
                    return FtmlFormatting.Superscript;
                case "a":
                    return FtmlFormatting.Anchor;
            }
            return FtmlFormatting.None;
        }

        #region private flags class
        /// <summary>
        /// These are bit flags so nested formatting can be OR-ed together and tested with HasFlag.
        /// </summary>
        [Flags]
        internal enum FtmlFormatting
        {
            None = 0,
            Bold = 1,
            Italic = 2,
            Underline = 4,
            Blink = 8,
            Subscript = 16,
            Superscript = 32,
            Anchor = 64
        }
        #endregion

        #region private anchor class
        /// <summary>
        /// Keeps track of a node and an offset while the document is normalized,
        /// so that a valid position can be calculated afterwards.
        /// </summary>
        private sealed class PositionAnchor
        {
            internal static PositionAnchor CreateStartAnchor(XmlNode node)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    return new PositionAnchor { Node = node, PositionType = FtmlPositionType.Before };
                }
                return new PositionAnchor { Node = node, Offset = 0 };
            }

            internal static PositionAnchor CreateEndAnchor(XmlNode node)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    return new PositionAnchor { Node = node, PositionType = FtmlPositionType.After };
                }
                // For text, the end anchor lies just past the last character.
                return new PositionAnchor { Node = node, Offset = node.Value.Length };
            }

            internal XmlNode Node { get; set; }

            private FtmlPositionType PositionType { get; set; }

            internal int Offset { get; set; }

            /// <summary>
            /// A position on a p element is always Inside the paragraph; other elements use the
            /// Before or After type recorded at creation.
            /// </summary>
            internal FtmlPosition GetFtmlPosition()
            {
                switch (Node.NodeType)
                {
                    case XmlNodeType.Element:
                        if (Node.LocalName == "p")
                        {
                            return FtmlPosition.PositionAt((XmlElement)Node, FtmlPositionType.Inside);
                        }
                        return FtmlPosition.PositionAt((XmlElement)Node, PositionType);
                    case XmlNodeType.Text:
                        return FtmlPosition.PositionAtSafe((XmlText)Node, Offset);
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        return FtmlPosition.PositionAtSafe((XmlWhitespace)Node, Offset);
                }
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Usupported node type {0}. Only elements, attributes, text and whitespace nodes are supported",
                        Node.NodeType));
            }
        }
        #endregion

        /// <summary>
        /// The br nodes are copied to an array first, because replacing them while iterating the
        /// live node list would change that list.
        /// </summary>
        public void ReplaceBrWithCrLf()
        {
            XmlNodeList ftmlnodes = null;
            XmlNode[] ftmlnodesLocal;
            try
            {
                ftmlnodes = m_XmlDocument.GetElementsByTagName("br", FtmlNameTable.NS_COMMON);
                ftmlnodesLocal = new XmlNode[ftmlnodes.Count];
                for (int i = 0; i < ftmlnodes.Count; i++)
                {
                    ftmlnodesLocal[i] = ftmlnodes[i];
                }
            }
            finally
            {
                if (ftmlnodes != null)
                {
                    ((IDisposable)ftmlnodes).Dispose();
                }
            }

            foreach (XmlNode node in ftmlnodesLocal)
            {
                XmlNode textNode = m_XmlDocument.CreateTextNode(Environment.NewLine);
                XmlNode parent = node.ParentNode;
                if (parent != null)
                {
                    parent.ReplaceChild(textNode, node);
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region public members

        /// <summary>
        /// Holds the builder for the field info xml structure related to this FTML document.
        /// </summary>
        public FieldInfoBuilder FieldInfoBuilder
        {
            // Created on first use and bound to this document.
            get
            {
                if (m_FieldInfoBuilder == null)
                {
                    m_FieldInfoBuilder = new FieldInfoBuilder(m_XmlDocument);
                }
                return m_FieldInfoBuilder;
            }
        }

        #region basic Xml DOM methods

        /// <summary>
        /// Gets the (normalized) well known XmlString for the current FtmlBuilder document state.
        /// </summary>
        /// <returns>outer Xml string.</returns>
        public string XmlString
        {
            get
            {
                // Reading this property normalizes, and so changes, the document.
                Normalize(null);
                return m_XmlDocument.OuterXml;
            }
        }


        /// <summary><para>Returns a certain baseDocument. According to the
        /// passed boolean flag <b>clone</b> this can be</para>
        /// <para>a copy</para>
        /// <para>or</para>
        /// <para>the document object itself</para>
        /// </summary>
        /// <returns>XmlDocument with the actual FTML in the right DOM (XmlDocument)
        /// representation.<para>Document is typically used for reading</para></returns>
        public XmlDocument GetXmlDocument(bool clone)
        {
            if (clone)
            {
                return (XmlDocument)m_XmlDocument.CloneNode(true);
            }
            return m_XmlDocument;
        }
        #endregion

        #region Content operations

        /// <summary>
        /// Returns a new FtmlBuilder object, that contains the content of the FtmlBuilder for the passed segment <b>segment</b>.
        /// </summary>
        /// <param name="segment">positions limiting the fragment.</param>
        /// <returns>new <see cref="FtmlBuilder"/> object</returns>
        public FtmlBuilder GetFragment(FtmlSegment segment)
        {
            // The fragment is copied, not removed, but GetFragmentNodes splits nodes in this
            // document, so it is normalized again afterwards to rejoin the split parts.
            var fragmentBuilder = new FtmlBuilder();
            if (IsEmptySegment(segment))
            {
                return fragmentBuilder;
            }

            var nodes = GetFragmentNodes(segment);
            foreach (var node in nodes)
            {
                fragmentBuilder.Body.AppendChild(fragmentBuilder.m_XmlDocument.ImportNode(node, true));
            }

            // Field infos referenced by the copied fields are copied from this document. The
            // source element is copied only when at least one field info was copied.
            var missingFieldInfoNames = new LinkedList<XmlNode>();
            foreach (string name in fragmentBuilder.FieldInfoBuilder.FieldPairs.Keys)
            {
                missingFieldInfoNames.AddLast(FieldInfoBuilder.FindFieldInfoByName(name, true));
            }
            foreach (XmlNode missingFieldInfo in missingFieldInfoNames)
            {
                fragmentBuilder.FieldInfoBuilder.Import(missingFieldInfo);
            }
            if (missingFieldInfoNames.Count > 0)
            {
                fragmentBuilder.AdoptSourceNode(this);
            }

            Normalize(null);
            fragmentBuilder.Normalize(null);
            return fragmentBuilder;
        }
          
        /// <summary>
        /// Replaves the passed <b>segmentToReplace</b> with the passed <b>ftmlBuilder</b> content.
        /// </summary>
        /// <param name="segmentToReplace">segment of the current document, that hsould be replaced</param>
        /// <param name="ftmlBuilder">new content</param>
        /// <exception cref="System.ArgumentNullException">Thrown in case the
        /// <b>ftmlBuilder</b> is a <b>null</b> reference.</exception>
        public void Replace(FtmlSegment segmentToReplace, FtmlBuilder ftmlBuilder)
        {
            ReplaceExt(segmentToReplace, ftmlBuilder);
        }

        /// <summary>
        /// A non-empty segment is removed first; insertion then happens at the position RemoveExt
        /// returns.
        /// </summary>
        public FtmlSegment ReplaceExt(FtmlSegment segmentToReplace, FtmlBuilder ftmlBuilder)
        {
            if (IsEmptySegment(segmentToReplace))
            {
                return InsertExt(segmentToReplace.Start, ftmlBuilder);
            }
            var position = RemoveExt(segmentToReplace);
            return InsertExt(position, ftmlBuilder);
        }


        public void Remove(FtmlSegment segment)
        {
            RemoveExt(segment);
        }

        /// <summary>
        /// Removes the nodes and then unused field infos. It returns the position of the first
        /// anchor that followed the removed range, or the last position when nothing follows.
        /// </summary>
        public FtmlPosition RemoveExt(FtmlSegment segment)
        {
            var nodesToRemove = GetFragmentNodes(segment);
            XmlNode lastNode = null;
            if (nodesToRemove.Count > 0 && nodesToRemove.Last != null && nodesToRemove.Last.Value != null)
            {
                // The follower is captured before removal, because afterwards the removed nodes
                // have no siblings.
                lastNode = GetNext(nodesToRemove.Last.Value);
            }
            foreach (var node in nodesToRemove)
            {
                Body.RemoveChild(node);
            }
            FieldInfoBuilder.RemoveRedundantFieldInfos();
            var endAnchorNode = DepthFirstAnchor(lastNode);
            if (endAnchorNode != null)
            {
                var endAnchor = PositionAnchor.CreateStartAnchor(endAnchorNode);
                PositionAnchor[] anchors = { endAnchor };
                Normalize(anchors);
                return endAnchor.GetFtmlPosition();
            }
            //If no next sibling is available after normalizing the new last element is the last position.
            Normalize(null);
            return GetLastPosition();
        }

        /// <summary>
        /// inserts a passed <b>ftmlBuilder</b> content at a given <b>position</b> in the modified
        /// FTML document.
        /// </summary>
        /// <param name="position">relative position in the document to insert new content</param>
        /// <param name="ftmlBuilder">new content to be inserted</param>
        /// <exception cref="System.ArgumentNullException">Thrown in case the
        /// <b>ftmlBuilder</b> is a <b>null</b> reference.</exception>
        public void Insert(FtmlPosition position, FtmlBuilder ftmlBuilder)
        {
            InsertExt(position, ftmlBuilder);
        }

        /// <summary>
        /// The returned segment runs from the first anchor of the inserted content to the end of
        /// the anchor found in the last inserted node. Anchors track both ends through
        /// normalization. When nothing with an anchor was inserted, the result is
        /// FtmlSegment.Invalid.
        /// </summary>
        public FtmlSegment InsertExt(FtmlPosition position, FtmlBuilder ftmlBuilder)
        {
            if (ftmlBuilder == null)
            {
                throw new ArgumentNullException("ftmlBuilder");
            }
            var insertedNodes = InsertInternal(position, ftmlBuilder);
            ftmlBuilder.Normalize(null);
            if (insertedNodes.Count > 0 && insertedNodes.First != null && insertedNodes.Last != null)
            {
                var startAnchorNode = DepthFirstAnchor(insertedNodes.First.Value);
                var endAnchorNode = DepthFirstAnchor(insertedNodes.Last.Value);
                if (startAnchorNode != null && endAnchorNode != null)
                {
                    var startAnchor = PositionAnchor.CreateStartAnchor(startAnchorNode);
                    var endAnchor = PositionAnchor.CreateEndAnchor(endAnchorNode);
                    PositionAnchor[] anchors = { startAnchor, endAnchor };
                    Normalize(anchors);
                    return new FtmlSegment(
                        startAnchor.GetFtmlPosition(),
                        endAnchor.GetFtmlPosition()
                        );
                }
            }
            Normalize(null);
            return FtmlSegment.Invalid;
        }

        /// <summary>
        /// Cuts a copy of the given <b>segment</b> out of the current document. The method returns
        /// a <see cref="FtmlBuilder"/> not only containing exactly the <b>segment</b> but also all
        /// bevahiour of the <b>segment</b> - e.g. the formatting of the content like italic, bold, etc.
        /// The segment is not kept in the current document any more.
        /// </summary>
        /// <param name="segment">copied and removed segment.</param>
        /// <returns>new <see cref="FtmlBuilder"/> document</returns>
        public FtmlBuilder CutFragment(FtmlSegment segment)
        {
            // Nodes are removed from this document and imported into the new builder, together
            // with the field infos they reference.
            var cuttedBuilder = new FtmlBuilder();
            var nodesToAppend = GetFragmentNodes(segment);
            foreach (var nodeToAppend in nodesToAppend)
            {
                var appendedNode = cuttedBuilder.m_XmlDocument.ImportNode(Body.RemoveChild(nodeToAppend), true);
                cuttedBuilder.Body.AppendChild(appendedNode);
            }
            var missingFieldInfoNames = new LinkedList<XmlNode>();
            foreach (string name in cuttedBuilder.FieldInfoBuilder.FieldPairs.Keys)
            {
                missingFieldInfoNames.AddLast(
                    FieldInfoBuilder.FindFieldInfoByName(name, true));
            }
            foreach (XmlNode missingFieldInfo in missingFieldInfoNames)
            {
                cuttedBuilder.FieldInfoBuilder.Import(missingFieldInfo);
            }
            if (missingFieldInfoNames.Count > 0)
            {
                cuttedBuilder.AdoptSourceNode(this);
            }

            cuttedBuilder.Normalize(null);
            Normalize(null);
            return cuttedBuilder;
        }

        /// <summary>
        /// Checks whether the passed <b>segment</b> is empty, i.e. whether its start and end
        /// describe the same position.
        /// </summary>
        /// <param name="segment">segment subject of the checking.</param>
        /// <returns><b>true</b> if the segment is empty.</returns>
        [SuppressMessage("CA1062", "Validate argument if public API.", Justification = "Arguments are accessed via a property.")]
        public bool IsEmptySegment(FtmlSegment segment)
        {
            // Segments whose offsets or position types differ are never empty. Otherwise equal
            // XPaths or XPaths resolving to the same node mean empty.
            if (segment.Start.Position != segment.End.Position || segment.Start.PositionType != segment.End.PositionType)
            {
                return false;
            }
            if (segment.Start.Equals(segment.End))
            {
                return true;
            }

            XmlNode startNode;
            XmlNode endNode;
            try
            {
                startNode = GetNodeAt(segment.Start.XPath);
                endNode = GetNodeAt(segment.End.XPath);
            }
            catch (InconsistentFtmlException ifx)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                          "The segment '{0}' is invalid.", segment), ifx);
            }
            return ((startNode!=null)&&(startNode == endNode));
        }

        #region InsertInternal
        /// <summary>
        /// inserts a passed <b>ftmlBuilder</b> content at a given <b>position</b> in the modified
        /// FTML document.
        /// </summary>
        /// <param name="position">relative position in the document to insert new content</param>
        /// <param name="ftmlBuilder">new content to be inserted</param>
        /// <returns>the inserted nodes.</returns>
        private LinkedList<XmlNode> InsertInternal(FtmlPosition position, FtmlBuilder ftmlBuilder)
        {
            XmlNode node;
            try
            {
                node = GetNodeAt(position.XPath);
                node = SplitAt(node, position);
            }
            catch (InconsistentFtmlException ifx)
            {
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                                                    "The position '{0}' can not be used for insert operation.", position),
                                                      ifx);
            }
            catch (ArgumentException ax)
            {
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                                                    "The position '{0}' can not be used for insert operation.", position),
                                                      ax);
            }
            ftmlBuilder.Normalize(null);

            //get new field info nodes
            var fieldInfoNodes = new LinkedList<XmlNode>();
            foreach (string name in ftmlBuilder.FieldInfoBuilder.FieldPairs.Keys)
            {
                fieldInfoNodes.AddLast(
                    ftmlBuilder.FieldInfoBuilder.FindFieldInfoByName(name, true));
            }
            
            var nameMap = new Dictionary<string, string>();
            foreach (XmlNode fieldInfoNode in fieldInfoNodes)
            {
                string name = FieldInfoHelper.GetAttributevalue(fieldInfoNode, "name");
                string nonConflictingName;
                this.FieldInfoBuilder.Import(fieldInfoNode, out nonConflictingName);
                // Dictionary.Add throws if two imported field infos share a name.
                nameMap.Add(name, nonConflictingName);
            }
            if (fieldInfoNodes.Count > 0)
            {
                //adopt source node
                AdoptSourceNode(ftmlBuilder);
            }
            
            var insertNodes = new LinkedList<XmlNode>();
            // Only the first paragraph of the source is inserted.
            XmlNode body = ftmlBuilder.Body["p", FtmlNameTable.NS_COMMON];
            if (body != null)
            {
                var bodyClone = body.CloneNode(true);

                //we need to rename ref values prior to replacing
                RenameFields(bodyClone, nameMap);

                //The children are inserted one by one before the split node.
                foreach (XmlNode childnode in bodyClone.ChildNodes)
                {
                    XmlNode nodeToInsert = m_XmlDocument.ImportNode(childnode, true);
                    insertNodes.AddLast(
                        node.ParentNode.InsertBefore(nodeToInsert, node));
                }
            }
            return insertNodes;
        }
        #endregion

        #endregion

        /// <summary>
        /// The end of the last child of the first paragraph, or inside that paragraph when it is
        /// empty.
        /// </summary>
        private FtmlPosition GetLastPosition()
        {
            var paragraph = Body["p", FtmlNameTable.NS_COMMON];
            if (paragraph == null)
            {
                return FtmlPosition.Invalid;
            }
            if (paragraph.LastChild != null)
            {
                return PositionAnchor.CreateEndAnchor(paragraph.LastChild).GetFtmlPosition();
            }
            return new FtmlPosition(FtmlPosition.GetXPath(paragraph), FtmlPositionType.Inside);
        }

        /// <summary>
        /// Copies the source element of sourceBuilder into this document, replacing an existing
        /// one. Otherwise it goes after fieldinfos, or at the end when there is no fieldinfos
        /// element.
        /// </summary>
        private void AdoptSourceNode(FtmlBuilder sourceBuilder)
        {
            XmlNode sourceNode = sourceBuilder.m_XmlDocument["ProjectText", FtmlNameTable.NS_COMMON];
            if (sourceNode != null)
            {
                XmlNode adoptNode = sourceNode["source", FtmlNameTable.NS_COMMON];
                if (adoptNode != null)
                {
                    XmlNode targetNode =
                        m_XmlDocument["ProjectText", FtmlNameTable.NS_COMMON];
                    if (targetNode != null)
                    {
                        XmlNode oldSourceNode = targetNode["source", FtmlNameTable.NS_COMMON];
                        if (oldSourceNode != null)
                        {
                            targetNode.ReplaceChild(
                                m_XmlDocument.ImportNode(adoptNode, true), oldSourceNode);
                        }
                        else
                        {
                            XmlNode fieldInfosNode = targetNode["fieldinfos", FtmlNameTable.NS_COMMON];
                            if (fieldInfosNode != null)
                            {
                                targetNode.InsertAfter(
                                    m_XmlDocument.ImportNode(adoptNode, true), fieldInfosNode);
                            }
                            else
                            {
                                targetNode.AppendChild(
                                    m_XmlDocument.ImportNode(adoptNode, true));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Elements are matched by name "field" in any namespace. The result is sorted.
        /// </summary>
        public string[] GetFieldRefs()
        {
            XmlNodeList nodeList = null;
            string[] fieldrefs = null;
            try
            {
                nodeList = m_XmlDocument.GetElementsByTagName("field");
                fieldrefs = new string[nodeList.Count];
                for (int i = 0; i < nodeList.Count; i++)
                {
                    fieldrefs[i] = nodeList[i].Attributes["ref"].Value;
                }
                Array.Sort(fieldrefs);
            }
            finally
            {
                if (nodeList != null)
                {
                    ((IDisposable)nodeList).Dispose();
                }
            }
            return fieldrefs;
        }

        [Obsolete("Please use combination of following methods instead : FindFirst, FindNext, Replace or ReplaceAll method.")]
        public void FindAndReplaceAll(string searchFor, FtmlBuilder replaceWith)
        {
            var finder = new ClearTextFinder();
            var find = finder.FindFirst(XmlString, searchFor);
            while (true)
            {
                if (Equals(find, FtmlSegment.Invalid))
                    return;
                // The next search starts after the inserted replacement (normalized, so it leaves an
                // inline element), so a replacement that contains searchFor is not matched again.
                // If nothing was inserted, it starts over.
                var replaced = ReplaceExt(find, replaceWith);
                find = Equals(replaced, FtmlSegment.Invalid) ? finder.FindFirst(XmlString, searchFor)
                    : FindNext(searchFor, Normalize(replaced.End), false, StringComparison.Ordinal);
            }
        }

        #region Find and Replace

        /// <summary>
        /// Find the first occurrence of given value in the ftml string. The value comparison is case insensitive. 
        /// </summary>
        /// <param name="value">Find it value</param>
        /// <returns>Segment which describe location of value found.</returns>
        public FtmlSegment FindFirst(string value)
        {
            return FindFirst(value, false, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Find the first occurrence of given value in the ftml string. The value comparison is performed according too given parameters.
        /// </summary>
        /// <param name="value">Find it value. May contains '*' and '?' symbols in case wildcards are used</param>
        /// <param name="useWildcards">Set true to use '*' and '?' symbols in find it value string. Otherwise value string is considered as regular string.</param>
        /// <param name="comparisonType">Indicate which options shall be considered during value comparison</param>
        /// <returns>Segment which describe location of value found.</returns>
        public FtmlSegment FindFirst(string value, bool useWildcards, StringComparison comparisonType)
        {
            // The search always starts inside the first paragraph.
            var startPosition = new FtmlPosition("/ft:ProjectText/ft:body/ft:p", FtmlPositionType.Inside);
            return FindInternal(value, startPosition, useWildcards, comparisonType);
        }

        /// <summary>
        /// Find the next occurrence of given value starting from given position. The value comparison is case insensitive.
        /// </summary>
        /// <param name="value">Find it value</param>
        /// <param name="startPosition">FTML position that describe from which point searching should be started</param>
        /// <returns>Segment which describe location of value found.</returns>
        public FtmlSegment FindNext(string value, FtmlPosition startPosition)
        {
            return FindNext(value, startPosition, false, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Find the next occurrence of given value starting from given position. The value comparison is performed according too given parameters.
        /// </summary>
        /// <param name="value">Find it value. May contains '*' and '?' symbols in case wildcards are used</param>
        /// <param name="startPosition">FTML position that describe from which point searching should be started</param>
        /// <param name="useWildcards">Set true to use '*' and '?' symbols in find it value string. Otherwise value string is considered as regular string.</param>
        /// <param name="comparisonType">Indicate which options shall be considered during value comparison</param>
        /// <returns>Segment which describe location of value found.</returns>
        public FtmlSegment FindNext(string value, FtmlPosition startPosition, bool useWildcards, StringComparison comparisonType)
        {
            return FindInternal(value, startPosition, useWildcards, comparisonType);
        }

        /// <summary>
        /// Replace all occurrence of old value with new value. Case insensitive comparison shall be performed.
        /// </summary>
        /// <param name="oldValue">Find it value</param>
        /// <param name="newValue">Replace 'oldValue' to this value</param>
        public void ReplaceAll(string oldValue, string newValue)
        {
            ReplaceAll(oldValue, newValue, false, StringComparison.InvariantCultureIgnoreCase);
        }


        /// <summary>
        /// Replace all occurrence of old value with new value. The value comparison is performed according too given parameters.
        /// </summary>
        /// <param name="oldValue">Find it value. May contain '*', '?' symbols in case wildcards are used</param>
        /// <param name="newValue">Replace 'oldValue' to this value</param>
        /// <param name="useWildcards">Set true to use '*' and '?' symbols in find it value string. Otherwise value string is considered as regular string.</param>
        /// <param name="comparisonType">Indicate which options shall be considered during value comparison</param>
        public void ReplaceAll(string oldValue, string newValue, bool useWildcards, StringComparison comparisonType)
        {
            // The replacement text is converted to FTML once and reused for every match.
            var newDocument = new FtmlBuilder(ClearTextExtractor.PlainToFtml(newValue, "ProjectText"));
            var find = FindFirst(oldValue, useWildcards, comparisonType);
            while (!find.Equals(FtmlSegment.Invalid))
            {
                // The next search starts at the end of the inserted replacement, so text that was
                // just inserted is not matched again.
                var resultSegment = ReplaceExt(find, newDocument);
                if (resultSegment.End.Equals(FtmlPosition.Invalid))
                {
                    break;
                }
                find = FindNext(oldValue, resultSegment.End, useWildcards, comparisonType);
            }
        }
        #endregion

        /// <summary>
        /// Searches the concatenated text of every text node from the start node to the end of its
        /// subtree, so a match may span formatting tags. The returned segment is rebuilt from
        /// per-node offsets. A null or empty search value throws ArgumentException. A miss returns
        /// FtmlSegment.Invalid.
        /// </summary>
        FtmlSegment FindInternal(string value, FtmlPosition startPosition, bool useWildcards, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                         "The search string can not be null or empty."), "value");
            }

            var node = GetNodeAt(startPosition.XPath);
            // Element positions carry a negative Position, so they start the search at character 0
            // of the concatenated text.
            var startPos = startPosition.Position < 0 ? 0 : startPosition.Position;

            var textBuffer = new StringBuilder(100);
            // Only XmlText nodes count; whitespace nodes are skipped here and in the mapping loop
            // below, so both use the same index base.
            foreach (XmlText textNode in TextNodes(node))
            {
                textBuffer.Append(textNode.Value);
            }
            string textNodesValue = textBuffer.ToString();

            int startIndex = -1;
            int endIndex = -1;
			
            if (!useWildcards)
            {
                startIndex = textNodesValue.IndexOf(value, startPos, comparisonType);
                // When IndexOf returns -1, endIndex becomes value.Length - 1 and startIndex stays
                // negative, so the check below still rejects it.
                endIndex = startIndex + value.Length;
            }
            else//Used '*' and '?' wildcards
            {
                // Wildcard matching splits on '*' first and then on '?', so each '?' piece must
                // start exactly one character after the previous piece. Example: "a?c" against
                // "abc" finds "a" at 0, then "c" must be at 0 + 1 + 1 = 2.
                string[] subLines = value.Split('*');
                // This starts at 0 so the first search position is startPos.
                int previousStringLength = 0;

                for(int i=0; i < subLines.Length; i++)
                {
                    string[] subLines2 = subLines[i].Split('?');
                    
                    for(int j=0; j < subLines2.Length; j++)
                    {
                        string subString = subLines2[j];
                        
                        // After a '*' the search resumes at the end of the previous piece, as a
                        // star may match no character; after a '?' one character later. Example:
                        // "ab*cd" in "xxabyycd" finds "ab" at 2, then searches from 2 + 2 = 4 and
                        // finds "cd" at 6, giving the range 2..8.
                        int searchPosition = startPos + previousStringLength + (j > 0 ? 1 : 0);
                        // Past the end of the text there can be no further piece, so the whole
                        // pattern fails here rather than IndexOf throwing.
                        if (searchPosition > textNodesValue.Length)
                            return FtmlSegment.Invalid;

                        int index = textNodesValue.IndexOf(subString, searchPosition, comparisonType);
                        if (index < 0)
                            return FtmlSegment.Invalid;

                        // A piece that follows a '?' must sit exactly at the computed position;
                        // any gap means no match for this attempt.
                        if(j > 0 && (startPos + previousStringLength + 1) != index)
                            return FtmlSegment.Invalid;
                        
                        // Only the very first piece (i = 0, j = 0) fixes where the match starts.
                        if (i + j == 0) 
                            startIndex = index;

                        startPos = index;
                        endIndex = index + subString.Length;

                        previousStringLength = subString.Length;
                    }
                }
            }
            
            FtmlSegment resultSegment;
            
            // endIndex > startIndex excludes zero-length matches, for example a pattern made only
            // of wildcards.
            if (startIndex >= 0 && endIndex > startIndex)
            {
                XmlText startNode;
                XmlText endNode;
                // This maps the global character indices back to nodes by subtracting each node
                // length in turn. Example: nodes "ab" and "cde" with a range 3..5 become start
                // "cde" offset 1 and end "cde" offset 3.
                using (IEnumerator<XmlText> textNodes = TextNodes(node).GetEnumerator())
                {
                    // The >= test moves a start that lies exactly at a node's end into the next
                    // node, so the start never points past the last character.
                    while (textNodes.MoveNext() && textNodes.Current != null && startIndex >= textNodes.Current.Value.Length)
                    {
                        startIndex -= textNodes.Current.Value.Length;
                        endIndex -= textNodes.Current.Value.Length;
                    }
                    startNode = textNodes.Current;

                    // The > test keeps an end that lies exactly at a node's end in that node, so
                    // it is exclusive and points just past the last character.
                    while (textNodes.Current != null && endIndex > textNodes.Current.Value.Length)
                    {
                        endIndex -= textNodes.Current.Value.Length;
                        textNodes.MoveNext();
                    }
                    endNode = textNodes.Current;

                    // Both ends are normalized so callers get the canonical form used by GetNext
                    // and GetPrevious.
                    resultSegment = new FtmlSegment(
                            Normalize(new FtmlPosition(FtmlPosition.GetXPath(startNode), startIndex)),
                            Normalize(new FtmlPosition(FtmlPosition.GetXPath(endNode), endIndex)));
                }
                return resultSegment;
            }
            return FtmlSegment.Invalid;
        }
        #endregion
    }
}
