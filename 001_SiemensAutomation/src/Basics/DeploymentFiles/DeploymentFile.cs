/*
 * Parses a deployment XML file into a table that maps identifier names to directory paths, and
 * answers lookups by name. The constructor opens the file through an InstallationPathService.
 * ProcessXMLDocument loads it and binds the root namespace to the "def" prefix, and ProcessNode
 * then builds one entry per DeploymentPathIdentifier element in document order. Each path is
 * assembled from a prefix and a relative part. Their pieces come from text, shell folders, the
 * HKLM registry, environment variables, literals, UI-language choices, XPath lookups in this or
 * another deployment file, or other identifiers. GetPath only reads the finished table.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;
using Siemens.Automation.Basics.DeploymentFiles.Private;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.ComponentContracts;
using static System.Environment;

namespace Siemens.Automation.Basics.DeploymentFiles
{
	/// <summary>
	/// This class provides access to deployment information contained in deployment file.
	/// The deployement file describes where the different products changed information can (or must) be written.
	/// The deployment file should normally be retrieved from the media deployment decoration folder, however information 
	/// can also be retrieved via explicit path names.
	/// </summary>
	[PublicUse]
	public sealed class DeploymentFile
	{	
		/// <summary>
		/// Bound to the root element's namespace in ProcessXMLDocument. ExpandXPath adds it to each
		/// step, so unprefixed names in from_xpath still match elements in that namespace.
		/// </summary>
		private const string s_DefaultNamespacePrefix = "def";
		
		/// <summary>
		/// Created once the document is loaded and shared by every XPath query, including queries
		/// run against referenced files.
		/// </summary>
		private XmlNamespaceManager m_NamespaceManager;
		private XmlDocument m_XmlDocument;
        /// <summary>
        /// Decides where deployment files are read from. It is handed on to any DeploymentFile
        /// created for an href, so referenced files come from the same place.
        /// </summary>
        private readonly InstallationPathService m_InstallationPathService;

        /// <summary>
        /// File name given to the constructor, used only in error messages.
        /// </summary>
        private readonly string s_DeploymentFileName;
        /// <summary>
        /// Maps each identifier name to a DeploymentFileIdentifier. As a non-generic Hashtable, its
        /// indexer returns null for an unknown name, which GetPath and ProcessPathFromInsertPath
        /// rely on. A later identifier with the same name replaces an earlier one, while merged
        /// entries never replace existing ones.
        /// </summary>
        private readonly Hashtable m_PathIdentifier = new Hashtable();


        /// <summary>
        /// All parsing happens here, so every registry, environment and file source is read at
        /// construction time. Later changes to those sources are not seen by GetPath.
        /// </summary>
        internal DeploymentFile(string deploymentFileName, InstallationPathService installationPathService)
        {
            if (string.IsNullOrEmpty(deploymentFileName))
            {
                var message = "The parameter 'deploymentFileName' is null or empty.";
                throw new ArgumentNullException("deploymentFileName", message);
            }
		 
            s_DeploymentFileName = deploymentFileName;
            m_InstallationPathService = installationPathService;

			// The file is looked up under meta\Global relative to the base the service uses. The
			// stream is disposed when parsing ends, whether parsing succeeds or throws.
			using (var stream = m_InstallationPathService.CreateFileStreamFromFilePath(Path.Combine("meta\\Global\\", deploymentFileName), deploymentFileName))
			{
				ProcessXMLDocument(stream);
			}
        }

		/// <summary>
		/// Reads the path, using the identifier.
		/// Returns null if the path could not be found, or where the path could not be determined.
		/// </summary>
		/// <param name="pathId"></param>
		/// <returns></returns>
		public string GetPath(string pathId)
		{
		    if (string.IsNullOrEmpty(pathId))
		    {
                return null;
		    }
            
            // A missing name gives null here, so both undefined identifiers and those whose
            // element had no PathPrefix yield null rather than an error.
            DeploymentFileIdentifier deploymentIdentifier = (DeploymentFileIdentifier)m_PathIdentifier[pathId];
	        if (null == deploymentIdentifier)
            {
                return null;
            }

	        // CheckExist throws a DeploymentFileException when the identifier was marked
	        // pathMustExistAlready and the directory is absent, so a lookup can end in an
	        // exception instead of null.
	        if (false == deploymentIdentifier.CheckExist())
	        {
                return null;
            }

            // This can still be null, because an identifier whose prefix and relative part both
            // came out empty is stored with a null path.
            var path = deploymentIdentifier.Path;
		    return path;
		}

        /// <summary>
        /// For each DeploymentPathIdentifier node, it creates a DeploymentPathIdentifier
        /// item which represents the aname by which this "folder path" will be called,
        /// and it iterates over all it's subnodes to construct the real "folder path".
        /// The DeploymentPathIdentifier is stored in a hashtable and later used, when
        /// <see cref="GetPath(string)"/> is called.
        /// </summary>
        /// <param name="xmlNode"></param>
        internal void ProcessNode(XmlNode xmlNode)
        {
            if (XmlNodeType.Element != xmlNode.NodeType)
            {
                var message = string.Format("The DeploymentFile '{0}' is not valid. During ProcessNode an invalid node was found.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }

            XmlAttributeCollection attributeCollection = xmlNode.Attributes;
            if (null == attributeCollection)
            {
                var message = string.Format("The DeploymentFile '{0}' is invalid. It does not contain any attributes.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            
            XmlNode nameAttribute = attributeCollection.GetNamedItem(@"name");
            if (null == nameAttribute)
            {
                var message = string.Format("The DeploymentFile '{0}' is invalid. It does not contain attribute 'name'.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            string nameOfIdentifier = nameAttribute.Value;

            // A missing attribute or any value other than "Yes" leaves the flag false, and letter
            // case is ignored. For example, "yes" and "YES" set the flag, while "true" does not.
            var pathMustExistAlreadyAttribute = attributeCollection.GetNamedItem(@"pathMustExistAlready");
            bool pathMustExistAlreadyValue = null != pathMustExistAlreadyAttribute
                && 0 == string.Compare("Yes", pathMustExistAlreadyAttribute.Value, true, CultureInfo.InvariantCulture);

            XmlElement deploymentPathIdentifierNode = (XmlElement)xmlNode;
            // GetElementsByTagName searches all descendants, so only the first PathPrefix in
            // document order is used. When there is none, no entry is stored for this name.
            using (XmlNodeList prefixPathNodeList = deploymentPathIdentifierNode.GetElementsByTagName("PathPrefix"))
            {
                var prefixPathNode = prefixPathNodeList.Item(0);
                if (null == prefixPathNode)
                {
                    return;
                }

                // Each child of PathPrefix is an alternative prefix. When there is more than one,
                // the loop stops at the first non-empty prefix, so earlier children act as
                // preferred sources and later ones as fallbacks.
                var prefixPathNodes = prefixPathNode.ChildNodes;
                var prefixPathNodesCount = prefixPathNodes.Count;
                foreach (XmlNode pathInfoTypeNode in prefixPathNodes)
                {
                    var prefixPath = ProcessPathInfoFromDeploymentXml(pathInfoTypeNode);

                    // Literal string elements must also be handled.
                    StringBuilder pathRelativeLiteral = new StringBuilder();
                    // The relative part is rebuilt on every pass from the children of every
                    // RelativePathPart descendant, concatenated in document order with no
                    // separator added.
                    using (var postfixPathNodeList = deploymentPathIdentifierNode.GetElementsByTagName("RelativePathPart"))
                    {
                        for (int i = 0; i < postfixPathNodeList.Count; i++)
                        {
                            foreach (XmlNode childNode in postfixPathNodeList.Item(i).ChildNodes)
                            {
                                pathRelativeLiteral.Append(ProcessPathInfoFromDeploymentXml(childNode));
                            }
                        }
                    }

                    var pathRelativeLiteralString = pathRelativeLiteral.ToString();
                    // Example: a ReadRegistry child yields "", a SHGetFolderPath child yields
                    // "C:\Data", and the relative part is "\App". The first pass stores "\App"
                    // without breaking; the second pass stores "C:\Data\App" and breaks.
                    if (false == string.IsNullOrEmpty(prefixPath) || false == string.IsNullOrEmpty(pathRelativeLiteralString))
                    {
                        // Prefix and relative part are joined by plain concatenation, so any
                        // backslash between them must come from the XML.
                        var deploymentPathIdentifier = new DeploymentFileIdentifier(prefixPath + pathRelativeLiteralString, pathMustExistAlreadyValue);
                        m_PathIdentifier[nameOfIdentifier] = deploymentPathIdentifier;
                        if (prefixPathNodesCount > 1 && false == string.IsNullOrEmpty(prefixPath))
                        {
                            break; // Because prefix path and child path are combined, to use Global Assembly Cache we must break the loop.
                        }
                    }
                    else
                    {
                        // When both parts are empty, a null-path entry is still stored. GetPath
                        // then returns null for this name unless a later alternative produces a
                        // path.
                        var deploymentPathIdentifier = new DeploymentFileIdentifier(null, pathMustExistAlreadyValue);
                        m_PathIdentifier[nameOfIdentifier] = deploymentPathIdentifier;
                    }
                }
            }
        }

        /// <summary>
        /// Turns one node into a path fragment; a node matching none of the recognised names, such
        /// as a comment, contributes an empty string. SHGetFolderPath and ReadRegistry are matched
        /// ignoring case, the other element names only with exact case.
        /// </summary>
        private string ProcessPathInfoFromDeploymentXml(XmlNode xmlNode)
        {
            StringBuilder path = new StringBuilder();

            if (XmlNodeType.Text == xmlNode.NodeType)
            {
                ProcessPathFromText(path, xmlNode);
            }

            if (0 == string.Compare("SHGetFolderPath", xmlNode.Name, true, CultureInfo.InvariantCulture))
            {
                ProcessPathFromShellGetFolderPath(path, xmlNode);
            }

            if (0 == string.Compare("ReadRegistry", xmlNode.Name, true, CultureInfo.InvariantCulture))
            {
                ProcessPathFromRegistry(path, xmlNode);
            }

            if (0 == string.Compare("InsertPath", xmlNode.Name))
            {
                ProcessPathFromInsertPath(path, xmlNode);
            }

            if (0 == string.Compare("InsertEnv", xmlNode.Name))
            {
                ProcessPathFromInsertEnvironmentVaraible(path, xmlNode);
            }

            if (0 == string.Compare("InsertConstantValue", xmlNode.Name))
            {
                ProcessPathFromInsertconstantValue(path, xmlNode);
            }

            if (0 == string.Compare("InsertLiteral", xmlNode.Name) || 0 == string.Compare("InsertRelativeLiteral", xmlNode.Name))
            {
                ProcessPathFromLiteral(path, xmlNode);
            }

            if (0 == string.Compare("OSLanguageDependent", xmlNode.Name))
            {
                ProcessPathFromOsLanguageDependent(path, xmlNode);
            }

            return path.ToString();
        }

        /// <summary>
        /// Surrounding whitespace is trimmed, so indentation around a literal path does not end up
        /// in the result.
        /// </summary>
        private static void ProcessPathFromText(StringBuilder path, XmlNode node)
        {
            var value = node.Value;
            if (value != null)
            {
                var pathFromText = value.Trim();
                if (pathFromText.Length > 0)
                {
                    path.Append(pathFromText);
                }
            }
        }

        private void ProcessPathFromShellGetFolderPath(StringBuilder path, XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The deploymentFile '{0}' is invalid. It does not contain any attributes for the ShellGetFolder", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            var id = node.Attributes.GetNamedItem("id").Value;
            // The id attribute is parsed as hexadecimal and cast to Environment.SpecialFolder; for
            // example, id "1A" gives 26, SpecialFolder.ApplicationData. When the folder does not
            // exist, GetFolderPath returns an empty string and nothing is appended.
            var pathFromShellGetFolder = GetFolderPath((SpecialFolder)Convert.ToInt32(id, 16));
            path.Append(pathFromShellGetFolder);
        }

        private void ProcessPathFromRegistry(StringBuilder path, XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The deploymentFile '{0}' is invalid. It does not contain any attributes for the Registry", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            // Both HKLMKey and entry are read from the node. The subkey is opened read-only under
            // HKEY_LOCAL_MACHINE, and a missing key or an empty value appends nothing rather than
            // failing.
            var key = node.Attributes.GetNamedItem("HKLMKey").Value;
            var entry = node.Attributes.GetNamedItem("entry").Value;

            RegistryKey regKeyMachine = Registry.LocalMachine;
            RegistryKey myRegKey = regKeyMachine.OpenSubKey(key);
            if (null != myRegKey)
            {
                string pathOfRegistry = (string)myRegKey.GetValue(entry);
                if (!string.IsNullOrEmpty(pathOfRegistry))
                {
                    path.Append(pathOfRegistry);
                }
            }
        }

        private static string ExpandXPath(string xpath)
        {
            return Regex.Replace(xpath, "/([^/@])", $"/{s_DefaultNamespacePrefix}:$1");
        }

        private void ProcessPathFromInsertPath(StringBuilder path, XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The deploymentFile '{0}' is invalid. It does not contain any attributes for the InsertPath", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            // from_xpath selects an element whose name attribute holds the name of another
            // identifier. That identifier's stored path is inserted, so one identifier can build
            // on another.
            string queryXPath = node.Attributes.GetNamedItem("from_xpath").Value + "/@name";
            queryXPath = ExpandXPath(queryXPath);

            // With href, the name is read from the referenced file, otherwise from this document;
            // in both cases a query matching nothing throws.
            string name_RootPath = GetPathFromInternOrExtern(node, queryXPath);

            // Only identifiers processed earlier in document order are visible here. Forward
            // references fall through to the merge below when an href is given.
            var deploymentPathIdentifier = (DeploymentFileIdentifier)m_PathIdentifier[name_RootPath];
            var pathFromIdentifier = null != deploymentPathIdentifier ? deploymentPathIdentifier.Path : null;
            if (null == pathFromIdentifier && null != node.Attributes.GetNamedItem("href"))
            {
                // The merge adds only names not already present, so local identifiers take
                // precedence. All merged names stay available to later GetPath calls on this
                // instance.
                MergeIdentifierFromFile(node);  //in case root file does not have path identifier, search it in next deployment file
                deploymentPathIdentifier = (DeploymentFileIdentifier)m_PathIdentifier[name_RootPath];
                pathFromIdentifier = null != deploymentPathIdentifier ? deploymentPathIdentifier.Path : null;
            }

            // An identifier still unknown after the merge, or one with a null path, inserts
            // nothing.
            if (null != pathFromIdentifier)
            {
                path.Append(pathFromIdentifier);
            }
        }

        private void ProcessPathFromInsertEnvironmentVaraible(StringBuilder path, XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The deploymentFile '{0}' is invalid. It does not contain any attributes for the EnvironmentVariable", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            // An unset or empty variable inserts nothing.
            string pathFromEnviromentVariable = GetEnvironmentVariable(node.Attributes.GetNamedItem("variable").Value);
            if (null != path && false == string.IsNullOrEmpty(pathFromEnviromentVariable))
            {
                path.Append(pathFromEnviromentVariable);
            }	
        }

        private void ProcessPathFromInsertconstantValue(StringBuilder path, XmlNode node)
        {
            // Inserts the inner text of the node at from_xpath, read from the href file when one
            // is given and from this document otherwise.
            var pathFromInternOrExtern = GetPathFromInternOrExtern(node);
            if (null != pathFromInternOrExtern)
            {
                path.Append(pathFromInternOrExtern);
            }
        }

        private void ProcessPathFromLiteral(StringBuilder path, XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The deploymentFile '{0}' is invalid. It does not contain any attributes for the Literal", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            string literal = node.Attributes.GetNamedItem("string").Value;
            // InsertLiteral appends the string attribute unchanged. For InsertRelativeLiteral,
            // with MetaDirectory "D:\meta" and literal "Cfg", the result is "D:\meta\Global\Cfg".
            // A rooted literal replaces the whole combination, as Path.Combine does.
            if (0 == string.Compare("InsertRelativeLiteral", node.Name))
            {
                // On server side the "\\meta" is not existing, therefore we insert Global here directly.
                literal = Path.Combine(Path.Combine(PlatformEnvironment.MetaDirectory, "Global"), literal);
            }

            path.Append(literal);
        }

        private static void ProcessPathFromOsLanguageDependent(StringBuilder path, XmlNode node)
        {
            if (XmlNodeType.Element != node.NodeType)
            {
                throw new DeploymentFileException("The OS langauge cannot be read because the XML is not valid.");
            }
            XmlElement osLanguageDepentedNode = (XmlElement)node;

            // Check if an location for the called OsLanguage does exists.
            // If yes return this path. Otherwise use the Default path.
            var osLanguageDependentPathNodeName = new StringBuilder();
            osLanguageDependentPathNodeName.Append("Lang-");
            // The element name uses the current UI culture's LCID; for example, 1033 gives
            // "Lang-1033". GetElementsByTagName searches all descendants.
            osLanguageDependentPathNodeName.Append(CultureInfo.CurrentUICulture.LCID.ToString());

            using (var osLanguageDependentNodeList = osLanguageDepentedNode.GetElementsByTagName(osLanguageDependentPathNodeName.ToString()))
            {
                // Exactly one match is required. Zero or several matches fall through to Default,
                // and if Default is not exactly one element either, nothing is appended.
                if (1 == osLanguageDependentNodeList.Count)
                {
                    // The first child must be a text node. An empty element gives null from the
                    // index and raises the exception.
                    var osLanguageDependentNode = osLanguageDependentNodeList[0].ChildNodes[0];
                    if (null == osLanguageDependentNode || XmlNodeType.Text != osLanguageDependentNode.NodeType)
                    {
                        throw new DeploymentFileException("The languageNode does not contain a value from Type Text.");
                    }

                    path.Append(osLanguageDependentNode.Value);
                    return;
                }

                using (var osLanguageDefaultPathList = osLanguageDepentedNode.GetElementsByTagName("Default"))
                {
                    if (1 == osLanguageDefaultPathList.Count)
                    {
                        var osLanguageDefaultPath = osLanguageDefaultPathList[0].ChildNodes[0];
                        if (null == osLanguageDefaultPath || XmlNodeType.Text != osLanguageDefaultPath.NodeType)
                        {
                            throw new DeploymentFileException("The languageNode does not contain a value from Type Text.");
                        }

                        path.Append(osLanguageDefaultPath.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Used by InsertConstantValue; it expands from_xpath with the "def" prefix before
        /// querying.
        /// </summary>
        private string GetPathFromInternOrExtern(XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The DeploymentFile '{0}' does not contain all necessary attributes.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            string queryXPath = node.Attributes.GetNamedItem("from_xpath").Value;
            queryXPath = ExpandXPath(queryXPath);
            return GetPathFromInternOrExtern(node, queryXPath);
        }

        /// <summary>
        /// Loads the href file as a whole new DeploymentFile with the same installation path
        /// service. That parses all of its identifiers, and in turn any files it references, before
        /// the names this instance lacks are copied over.
        /// </summary>
        private void MergeIdentifierFromFile(XmlNode node)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The DeploymentFile '{0}' does not contain all necessary attributes.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            XmlNode hrefAttribute = node.Attributes.GetNamedItem("href");
            if (null == hrefAttribute)
            {
                var message = string.Format("The DeploymentFile '{0}' does not contain a reference to a different DeploymentFile.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            string hrefFile = hrefAttribute.Value;
            if (hrefFile == null)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "Error href attribute from node {0}", node.Value);
                throw new DeploymentFileException(message);
            }
            
            var diffFile = new DeploymentFile(hrefFile, m_InstallationPathService);

            foreach (var key in diffFile.m_PathIdentifier.Keys)
            {
                if (!m_PathIdentifier.ContainsKey(key))
                {
                    m_PathIdentifier.Add(key, diffFile.m_PathIdentifier[key]);
                }
            }
        }

        // If there is this/these 'attribute(s)', the XML-FILE will be loaded and the 'path' will be evaluated from it/them.
        // If there is no attribute 'ID', the 'path' will just be evaluated from the 'current/local' file.
        private string GetPathFromInternOrExtern(XmlNode node, string queryXPath)
        {
            if (null == node.Attributes)
            {
                var message = string.Format("The DeploymentFile '{0}' does not contain all necessary attributes.", s_DeploymentFileName);
                throw new DeploymentFileException(message);
            }
            // With href, the query runs against the referenced file using this document's
            // namespace manager, so "def" there resolves to the root namespace of this file.
            XmlNode hrefAttribute = node.Attributes.GetNamedItem("href");
            if (null != hrefAttribute)
            {
                string hrefFile = hrefAttribute.Value;
                if (hrefFile == null)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Error href attribute from node {0}", node.Value);
                    throw new DeploymentFileException(message);
                }

                // another XML-FILE
                return m_InstallationPathService.GetPathBasedOnXPathExpression(hrefFile, queryXPath, m_NamespaceManager);
            }

            // SAME XML-FILE
            XmlNode requestedNode = m_XmlDocument.SelectSingleNode(queryXPath, m_NamespaceManager);
            // A query matching nothing is treated as an error rather than as an empty path.
            if (null == requestedNode)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "Error reading XPath {0}", queryXPath);
                throw new DeploymentFileException(message);
            }
            // InnerText joins the text of all descendants of a selected element, or gives the
            // value of a selected attribute.
            return requestedNode.InnerText;
        }

        /// <summary>
        /// m_XmlDocument and m_NamespaceManager must be set before the identifier loop, because the
        /// InsertPath and InsertConstantValue queries inside ProcessNode use both.
        /// </summary>
        private void ProcessXMLDocument(Stream stream)
        {
            SecureXmlDocument secureXmlDocument = new SecureXmlDocument();
            m_XmlDocument = secureXmlDocument;

            // Load XML File
            TryLoadXMLDocument(stream, secureXmlDocument);

            // Configure NameSpace Managment instances
            m_NamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
            if (null != m_XmlDocument.DocumentElement)
            {
                string defaultNameSpace = m_XmlDocument.DocumentElement.NamespaceURI;
                m_NamespaceManager.AddNamespace(s_DefaultNamespacePrefix, defaultNameSpace);
            }
            
            // At most one DeploymentunitMainIdentifier element is allowed and none is accepted;
            // its content is not otherwise read here.
            using (var deploumentUnitList = m_XmlDocument.GetElementsByTagName("DeploymentunitMainIdentifier"))
            {
                if (deploumentUnitList.Count > 1)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Incorrect number of MAIN_IDENTIFIER items. Expected: 0 or 1 item. Actual: {0} items", deploumentUnitList.Count);
                    throw new DeploymentFileException(message);
                }
            }

            // Identifiers are processed in document order, which decides what an InsertPath
            // without href can see.
            using (var deploymentPathIdentifierList = m_XmlDocument.GetElementsByTagName("DeploymentPathIdentifier"))
            {
                for (int i = 0; i < deploymentPathIdentifierList.Count; i++)
                {
                    XmlNode deploymentPathIdentifier = deploymentPathIdentifierList.Item(i);
                    ProcessNode(deploymentPathIdentifier);
                }
            }
        }

        /// <summary>
        /// Any load failure, including malformed XML, is rethrown as a DeploymentFileException
        /// naming the file, with the original as inner exception.
        /// </summary>
        private void TryLoadXMLDocument(Stream stream, SecureXmlDocument secureXmlDocument)
        {
            try
            {
                secureXmlDocument.Load(stream);
            }
            catch (Exception exception)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "File {0} corrupt.", s_DeploymentFileName);
                throw new DeploymentFileException(message, exception);
            }
        }
	}
}
