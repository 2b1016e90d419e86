using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Siemens.Automation.Basics.MetaService;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Automation.CommonServices.SettingsService.Corporate
{
    /// <summary>
    /// The CorporateSettingsParser provides methods to
    /// parse the corporate settings file.
    /// </summary>
    internal class CorporateSettingsParser
    {
        #region local constants

        /// <summary>
        /// The relative path of the schema file.
        /// </summary>
        private const string SchemaPath = @"Siemens.Automation._Schema.SettingsData.Automation-CorporateSettings.xsd";

        /// <summary>
        /// The target namespace of the schema file.
        /// </summary>
        private const string TargetNamespace = @"http://www.siemens.com/Automation-CorporateSettings.xsd";

        /// <summary>
        /// The name of the settings root element.
        /// </summary>
        private const string SettingsRoot = @"Settings.Settings";

        /// <summary>
        /// The name of the settings general element.
        /// </summary>
        private const string SettingsGeneral = @"Settings.General";

        /// <summary>
        /// The name of the attribute list corporate library paths element.
        /// </summary>
        private const string CorporateLibraryPaths = "CorporateLibraryPaths";

        /// <summary>
        /// The name of the company trusted add-ins path element .
        /// </summary>
        private const string CompanyTrustedAddInsPath = "CompanyTrustedAddInsPath";

        private const string PredefinedCentralSettingsPaths = "PredefinedCentralSettingsPaths";

        /// <summary>
        /// Names containing dots are matched literally against the element's qualified Name.
        /// </summary>
        private const string SettingsUserDocumentation = @"Settings.UserDocumentation";

        private const string DisplayLogInformation = "DisplayLogInformation";

        private const string EnableLookupFromCentralStorageLocation = "EnableLookupFromCentralStorageLocation";

        private const string CentralStorageLocation = @"CentralStorageLocation";

        private const string ObjectList = "ObjectList";

        private const string AttributeList = "AttributeList";

        private const string Value = "Value";

        private const string Item = "Item";

        private const string SettingsPasswordProviders = @"Settings.PasswordProviders";

        private const string EnablePasswordPreference = "EnablePasswordPreference";

        private const string DefaultPasswordPreference = "DefaultPasswordPreference";
        #endregion

        #region local fields

        /// <summary>
        /// The xml reader settings for validation the
        /// xml corporate settings file.
        /// </summary>
        private readonly XmlReaderSettings m_XmlReaderSettings;
        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CorporateSettingsParser"/> class.
        /// Thrown when the schema file can not be found in the expected path.
        /// Thrown when the schema can not be compiled.
        /// </summary>
        internal CorporateSettingsParser()
        {
            m_XmlReaderSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();

            // Set up the XmlResolver which ignores un-needed resources (schemas ..).
            m_XmlReaderSettings.Schemas.XmlResolver = new IgnoringResolver();

            // The schema is an embedded resource; if it is absent, every parse attempt fails with
            // InvalidOperationException.
            var schemaResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(SchemaPath);
            if (schemaResource == null)
            {
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    "Cannot find schema resource '{0}' in resource.",
                    SchemaPath);
                throw new InvalidOperationException(message);
            }

            using (var schemaReader = SecureXmlReader.Create(schemaResource))
            {
                m_XmlReaderSettings.Schemas.Add(TargetNamespace, schemaReader);
            }

            // Every validation event, warnings included, becomes an XmlException. The controller's
            // retry loop treats that as a retryable read failure.
            m_XmlReaderSettings.ValidationEventHandler += this.ValidationEventHandler;
        }

        /// <summary>
        /// This method parse the corporate settings from the input stream
        /// and set it to the corporate settings store.
        /// The input might be a I/O file stream or a web request stream.
        /// </summary>
        /// <param name="inputStream">The stream which contain the corporate settings.</param>
        /// <exception cref="ArgumentNullException">The parameter is null</exception>
        /// <exception cref="InvalidOperationException">
        ///     Pre- Or postcondition failed.
        /// </exception>
        /// <exception cref="XmlException">invalid configuration</exception>
        internal CorporateSettingsItems ParserCorporateSettings(Stream inputStream)
        {
            if (null == inputStream)
            {
                throw new ArgumentNullException(nameof(inputStream), "The parameter is null");
            }

            var items = new CorporateSettingsItems();
            // This StreamReader constructor detects a byte order mark and otherwise decodes as
            // UTF-8. The encoding in the XML declaration is not used.
            using (var reader = XmlReader.Create(new StreamReader(inputStream, Encoding.UTF8), this.m_XmlReaderSettings))
            {
                var document = new SecureXmlDocument();
                // Validation happens while loading, so a document that fails the schema throws
                // here before any item is filled.
                document.Load(reader);
                XmlNodeList settingsNodes = null;
                // try to get the settings root
                // there should be only one settings root element
                try
                {
                    // GetElementsByTagName searches the whole document, so a second
                    // Settings.Settings element anywhere, even nested, makes the count differ from
                    // 1.
                    settingsNodes = document.GetElementsByTagName(SettingsRoot);
                    if (settingsNodes.Count != 1)
                    {
                        throw new XmlException(string.Format("Not expected count of nodes  for:{0}", SettingsRoot));
                    }

                    // Non-element children such as comments and whitespace are skipped; any
                    // element other than ObjectList is rejected.
                    foreach (XmlNode objectListOuterNode in settingsNodes[0].ChildNodes)
                    {
                        if (objectListOuterNode.NodeType == XmlNodeType.Element)
                        {
                            if (objectListOuterNode.Name == ObjectList)
                            {
                                // Every element child must be Settings.General, or
                                // ParseSettingsGeneral throws.
                                this.ParseObjectList1(objectListOuterNode, items);
                            }
                            else
                            {
                                throw new XmlException(
                                    string.Format("Not expected element: {0}.", objectListOuterNode.Name));
                            }
                        }
                    }
                }
                finally
                {
                    ((IDisposable)settingsNodes)?.Dispose();
                }
            }

            return items;
        }

        #region event handler

        /// <summary>
        /// Handles the validation event to catch exceptions from
        /// the document validation.
        /// </summary>
        /// <param name="sender">The validation event sender.</param>
        /// <param name="e">The validation event arguments.</param>
        /// <exception cref="XmlException">xml validation problem</exception>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            throw new XmlException(e.Message);
        }
        #endregion

        #region parsing

        /// <summary>
        /// Parses the object list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseObjectList1(XmlNode node, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    this.ParseSettingsGeneral(childNode, items);
                }

                // else ignore comments, whitespace and the like
            }
        }

        /// <summary>
        /// Parses the settings general.
        /// </summary>
        /// <param name="settingsGeneral">The settings general.</param>
        /// <param name="items">The items.</param>
        private void ParseSettingsGeneral(XmlNode settingsGeneral, CorporateSettingsItems items)
        {
            if (settingsGeneral.Name != SettingsGeneral)
            {
                throw new XmlException("Not expected element name.");
            }

            foreach (XmlNode childNode in settingsGeneral.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    // An element may appear more than once. Each later occurrence overwrites
                    // values parsed from earlier ones.
                    switch (childNode.Name)
                    {
                        case AttributeList:
                            this.ParseAttributeList1(childNode, items);
                            break;

                        case ObjectList:
                            this.ParseObjectList2(childNode, items);
                            break;

                        default:
                            throw new XmlException(String.Format("The element {0} is not expected", childNode.Name));
                    }
                }

                // ignore all other node types
            }
        }

        /// <summary>
        /// Parses the attribute list.
        /// </summary>
        /// <param name="attributeList">The attribute list.</param>
        /// <param name="items">The items.</param>
        private void ParseAttributeList1(XmlNode attributeList, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in attributeList.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case CorporateLibraryPaths:
                            this.ParseCorporateLibraryPaths(childNode, items);
                            break;

                        case CompanyTrustedAddInsPath:
                            this.ParseCompanyTrustedAddInsPath(childNode, items);
                            break;

                        case PredefinedCentralSettingsPaths:
                            this.ParsePredefinedCentralSettingsPaths(childNode, items);
                            break;

                        default:
                            throw new XmlException(String.Format("The element {0} is not expected", childNode.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Zero Item children yield an empty array, which still counts as set; one Item is
        /// accepted, and two or more throw.
        /// </summary>
        private void ParsePredefinedCentralSettingsPaths(XmlNode node, CorporateSettingsItems items)
        {
            IList<string> centralSettingsItemList = new List<string>();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    centralSettingsItemList.Add(this.GetItems(childNode));
                }

                // ignore all other node types
            }

            if (centralSettingsItemList.Count > 1)
            {
                throw new XmlException("Only a single predefined central settings file is allowed.");
            }

            var centralSettingsPath = new string[centralSettingsItemList.Count];
            centralSettingsItemList.CopyTo(centralSettingsPath, 0);
            items.PredefinedCentralSettingsPaths = centralSettingsPath;

            items.CanUpdatePredefinedCentralSettingsPath = this.CanUpdatePath(node);
        }

        /// <summary>
        /// Without attributes the path stays editable (true). IsReadOnly="true" makes it read-only
        /// (false).
        /// </summary>
        private bool CanUpdatePath(XmlNode node)
        {
            // Can the path updated: If attributes are not set directly to the node then take the required value.
            if (node.Attributes?.Count > 0)
            {
                ValidatePredefinedCentralSettingsPathsAttributes(node.Attributes);
                // Validation allows only IsReadOnly with a valid bool, and Count > 0 here, so the
                // indexer always finds the attribute and Parse cannot fail.
                return !Boolean.Parse(node.Attributes["IsReadOnly"].Value);

            }

            return true;
        }

        /// <summary>
        /// Attribute names are compared case-sensitively, while bool.TryParse accepts any letter
        /// case, e.g. "TRUE".
        /// </summary>
        private void ValidatePredefinedCentralSettingsPathsAttributes(XmlAttributeCollection nodeAttributes)
        {
            var validAttributes = new[]
            {
                "IsReadOnly"
            };
            foreach (XmlAttribute attribute in nodeAttributes)
            {
                if (!validAttributes.Contains(attribute.Name))
                {
                    throw new XmlException("Invalid attribute '" + attribute.Name +
                                           "' specified for PredefinedCentralSettingsPaths element.");
                }

                bool value;
                var isVaildBool = bool.TryParse(attribute.Value, out value);
                if (!isVaildBool)
                {
                    throw new XmlException("Invalid value specified for attribute '" + attribute.Name +
                                           "' for PredefinedCentralSettingsPaths element. Valid values: true/false.");
                }
            }
        }

        /// <summary>
        /// Parses the corporate library paths.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseCorporateLibraryPaths(XmlNode node, CorporateSettingsItems items)
        {
            IList<string> corporatePaths = new List<string>();
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    corporatePaths.Add(this.GetItems(childNode));
                }

                // ignore all other node types
            }

            // Element order from the file is kept, and no Items gives a zero-length array.
            var corporateArray = new string[corporatePaths.Count];
            corporatePaths.CopyTo(corporateArray, 0);
            items.CorporateLibraryPaths = corporateArray;
        }

        /// <summary>
        /// Parses the company trusted add-ins path.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseCompanyTrustedAddInsPath(XmlNode node, CorporateSettingsItems items)
        {
            // The last Value child wins. Without one the result is an empty string, which clears
            // the trusted add-in path.
            var addInPath = string.Empty;
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    addInPath = this.GetValue(childNode);
                }

                // ignore all other node types
            }

            items.CompanyTrustedAddInsPath = addInPath;
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>Value of the item.</returns>
        private string GetItems(XmlNode node)
        {
            // InnerText joins all descendant text and keeps whitespace, so `<Item> C:\Lib </Item>`
            // yields " C:\Lib " with both spaces.
            if (node.Name != Item)
            {
                throw new XmlException("Not expected element name.");
            }

            return node.InnerText;
        }

        /// <summary>
        /// Parses the object list.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseObjectList2(XmlNode node, CorporateSettingsItems items)
        {
            // Every element child must be Settings.UserDocumentation or
            // Settings.PasswordProviders; any other name throws.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    this.ParseObjectListSettings(childNode, items);
                }
            }
        }

        /// <summary>
        /// Parses the object list settings.
        /// </summary>
        /// <param name="settingsNode">The settings node.</param>
        /// <param name="items">The items.</param>
        private void ParseObjectListSettings(XmlNode settingsNode, CorporateSettingsItems items)
        {
            if (settingsNode.Name == SettingsUserDocumentation)
            {
                this.ParseUserDocumentationSettings(settingsNode, items);
            }
            else if (settingsNode.Name == SettingsPasswordProviders)
            {
                this.ParsePasswordProviderSettings(settingsNode, items);
            }
            else
            {
                throw new XmlException("Not expected element name.");
            }
        }

        private void ParsePasswordProviderSettings(XmlNode settingsPasswordProvider, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in settingsPasswordProvider.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    if (childNode.Name == AttributeList)
                    {
                        this.ParsePasswordProviderAttributeList(childNode, items);
                    }
                    else
                    {
                        throw new XmlException(String.Format("The element {0} is not expected", childNode.Name));
                    }
                }
            }
        }

        private void ParsePasswordProviderAttributeList(XmlNode attributeList, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in attributeList.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case EnablePasswordPreference:
                            this.ParseEnablePasswordPreference(childNode, items);
                            break;
                        case DefaultPasswordPreference:
                            this.ParseDefaultPasswordPreference(childNode, items);
                            break;

                        default:
                            throw new XmlException(String.Format("The element {0} is not expected", childNode.Name));
                    }
                }
            }
        }

        private void ParseDefaultPasswordPreference(XmlNode node, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    // With several Value children the last one wins; a non-Value element throws in
                    // GetValue.
                    var originalValue = this.GetValue(childNode);
                    items.DefaultPasswordPreference = originalValue;
                }

                // else ignore comments, whitespace and the like
            }
        }

        private void ParseEnablePasswordPreference(XmlNode node, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    var originalValue = this.GetValue(childNode);
                    items.EnablePasswordPreference = originalValue;
                }

                // else ignore comments, whitespace and the like
            }
        }

        /// <summary>
        /// Parses the user documentation settings.
        /// </summary>
        /// <param name="settingsUserDocumentation">The settings user documentation.</param>
        /// <param name="items">The items.</param>
        private void ParseUserDocumentationSettings(XmlNode settingsUserDocumentation, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in settingsUserDocumentation.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    if (childNode.Name == AttributeList)
                    {
                        this.ParseUserDocumentationAttributeList(childNode, items);
                    }
                    else
                    {
                        throw new XmlException(String.Format("The element {0} is not expected", childNode.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Parses the user documentation attribute list.
        /// </summary>
        /// <param name="attributeList">The attribute list.</param>
        /// <param name="items">The items.</param>
        private void ParseUserDocumentationAttributeList(XmlNode attributeList, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in attributeList.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case DisplayLogInformation:
                            this.ParseLogInformation(childNode, items);
                            break;

                        case EnableLookupFromCentralStorageLocation:
                            this.ParseLookupFromCentralStorageLocation(childNode, items);
                            break;

                        case CentralStorageLocation:
                            this.ParseCentralStorageLocation(childNode, items);
                            break;

                        default:
                            throw new XmlException(String.Format("The element {0} is not expected", childNode.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Parses the central storage location.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseCentralStorageLocation(XmlNode node, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    var originalValue = this.GetValue(childNode);
                    items.CentralStorageLocation = originalValue;
                }

                // else ignore comments, whitespace and the like
            }
        }

        /// <summary>
        /// Parses the lookup from central storage location.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseLookupFromCentralStorageLocation(XmlNode node, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    var originalValue = this.GetValue(childNode);
                    items.LookUpCentralStorage = originalValue;
                }

                // else ignore comments, whitespace and the like
            }
        }

        /// <summary>
        /// Parses the log information.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="items">The items.</param>
        private void ParseLogInformation(XmlNode node, CorporateSettingsItems items)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    var originalValue = this.GetValue(childNode);
                    items.DisplayLogInformation = originalValue;
                }

                // else ignore comments, whitespace and the like
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>value of the node.</returns>
        private string GetValue(XmlNode node)
        {
            // Requires the element to be named Value; returns its InnerText with whitespace kept.
            if (node.Name != Value)
            {
                throw new XmlException("Not expected element name.");
            }

            return node.InnerText;
        }
        #endregion
    }
}
