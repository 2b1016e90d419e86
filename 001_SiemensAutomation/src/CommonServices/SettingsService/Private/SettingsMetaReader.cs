/*
 * Builds the settings tree from installation meta data. ReadMeta opens the Settings meta and
 * registers a schema, a validation handler and this object as the Settings service reader. It then
 * merges the packages read and wraps the root node in a SettingTree. FromXml turns one Settings
 * element into a root NavigationTreeNode by recursive descent: ReadMetaSubNodes sends each child
 * element to the reader for navigation nodes, settings or templates, and these read a type element
 * and its default value. The installation strategy decides whether User and AllUsers settings are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using System.Drawing;
using System.IO;

using MetaAccess = Siemens.Automation.Basics.MetaService.IMetaAccess;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.DeploymentFiles;
using Siemens.Automation.Basics.MetaService;
using Siemens.Automation.Basics.MetaService.MetaReading;
using Siemens.Automation.Basics.Resources;



namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal sealed class SettingsMetaReader : IServiceMetaReader
    {
        private const string SettingsServiceName = "Settings";
        private const string SettingsMetaNamespace = "http://www.siemens.com/Automation/2009/Meta/Settings";

        private readonly SettingInstallationStrategy m_Strategy;
        /// <summary>
        /// Cache of deployment files by alias, filled on first use in ReadElementContentAsPath and
        /// kept for the life of this reader.
        /// </summary>
        private readonly IDictionary<string, DeploymentFile> m_DeploymentFiles = new Dictionary<string, DeploymentFile>();

        internal SettingsMetaReader(SettingInstallationStrategy strategy)
        {
            m_Strategy = strategy;
        }

        /// <summary>
        /// The meta reader is disposed before the descriptor is merged. The content must be a
        /// SettingsMetaContent, or the cast throws; a null content throws SettingsMetaException.
        /// </summary>
        internal SettingTree ReadMeta()
        {
            IMetaDescriptor desc = null;
            using (MetaAccess metaAccess = MetaServiceFacade.InstallationMetaService.GetServiceMeta(SettingsServiceName))
            {
                if (metaAccess == null)
                {
                    throw new SettingsMetaException("The diretory <InstallDir>/Meta/Settings is not existing");
                }
                IMetaReaderSettings readerSettings = MetaReadingFacade.CreateReaderSettings();
                readerSettings.AddSchema(SettingsMetaNamespace, "Siemens.Automation.Basics.dll", "Siemens.Automation._Schema.Meta.Automation-2009-Meta-Settings.xsd");
                readerSettings.AddServiceReader(SettingsServiceName, this);
                // Any validation message aborts the read, because the handler throws a
                // SettingsMetaException that wraps it.
                readerSettings.ValidationEventHandler += MetaValidationEventHandler;
                using (IMetaReader metaReader = MetaReadingFacade.GetMetaReader(metaAccess, readerSettings))
                {
                    desc = metaReader.ReadMeta();
                }
            }
            
            IPackageDescriptor mergedDesc = desc.MergePackages();
            SettingsMetaContent settingsContent = (SettingsMetaContent)mergedDesc.GetService(SettingsServiceName).ServiceMetaContent;            

            if (settingsContent == null)
            {
                throw new SettingsMetaException("Could not retrieve SettingsContent.");
            }
            else
            {
                return new SettingTree(settingsContent.RootNode);
            }
        }

        /// <summary>
        /// Expects the reader on a Settings element in the settings namespace; the root is an
        /// unnamed, read-only node with scopes None, which widen as children are added.
        /// </summary>
        IServiceMetaContent IServiceMetaReader.FromXml(XmlReader reader)
        {
            if (! reader.IsStartElement("Settings", SettingsMetaNamespace))
            {
                throw new SettingsMetaException();
            }
            NavigationTreeNode rootNode = new NavigationTreeNode("", new NodeInfo("", "", TreeSettingScopes.None, true));
            ReadMetaSubNodes(rootNode, reader);
            return new SettingsMetaContent(rootNode);
        }

        private void MetaValidationEventHandler(object sender, ValidationEventArgs e)
        {
            throw new SettingsMetaException("Error during parse of SettingsMeta", e.Exception);
        }

        /// <summary>
        /// Consumes the child elements of the current element up to its end element:
        /// ReadToNextElement stops on elements and end elements, and an end element makes
        /// IsStartElement false, which ends the loop. Unknown elements throw.
        /// </summary>
        private void ReadMetaSubNodes(NavigationTreeNode parent, XmlReader reader)
        {
            while (ReadToNextElement(reader))
            {
                TreeNodeBase treeNode;
                if (reader.IsStartElement("SettingNode", SettingsMetaNamespace))
                {                    
                    treeNode = ReadMetaNavigationNodeFromXml(parent, reader);                    
                }
                else if (reader.IsStartElement("Setting", SettingsMetaNamespace))
                {                    
                    treeNode = ReadMetaSettingNodeFromXml(parent, reader);                    
                }
                else if (reader.IsStartElement("SettingTemplate", SettingsMetaNamespace))
                {                    
                    treeNode = ReadMetaTemplateNodeFromXml(parent, reader);                    
                }
                else if (reader.IsStartElement())
                {
                    throw new SettingsMetaException();
                }
                else
                {
                    break;
                }

                // Only the plain installation strategy may skip a node, and only the setting
                // reader returns null; under any other strategy a null node throws.
                if (treeNode == null && m_Strategy != SettingInstallationStrategy.PlainInstallationSettings)
                {
                    throw new SettingsMetaException("Error during read of Settings Meta. Tried to ignore SettingNode, but Strategy was full mode.");
                }

                if (treeNode != null)
                {
                    parent.AddChild(treeNode);
                }
            }

        }

        private NavigationTreeNode ReadMetaNavigationNodeFromXml(TreeNodeBase parent, XmlReader reader)
        {
            NavigationTreeNode node;
            
            string name = reader.GetAttribute("name");
            // The id combines the parent's id with the name; scopes start at None and grow from
            // the children through AddChild.
            string id = Conversion.CombinePath(parent.Id, name);
            node = new NavigationTreeNode(name, new NodeInfo(id, name, TreeSettingScopes.None, true));

            // An empty element has no end tag, so recursing would read the parent's following
            // siblings as children.
            if (!reader.IsEmptyElement)
            {
                ReadMetaSubNodes(node, reader);                
            }
            return node;
        }

        /// <summary>
        /// Moves to the type element inside the template, reads it as a read-only info with User
        /// scope, then steps to the next element or end element.
        /// </summary>
        private TemplateTreeNode ReadMetaTemplateNodeFromXml(TreeNodeBase parent, XmlReader reader)
        {
            string name = reader.GetAttribute("name");
            ReadToNextElement(reader);
            string id = Conversion.CombinePath(parent.Id, name);
            NodeInfo templateInfo = ReadSettingInfo(id, name, TreeSettingScopes.User, true, reader);
            var node = new TemplateTreeNode(name, templateInfo);
            ReadToNextElement(reader);
            return node;
        }

        /// <summary>
        /// The name, scope and reloadable attributes are read before the reader moves off the
        /// Setting element, because attributes are only available while the reader is on it.
        /// </summary>
        private SettingTreeNode ReadMetaSettingNodeFromXml(TreeNodeBase parent, XmlReader reader)
        {
            string name = reader.GetAttribute("name");
            TreeSettingScopes scopes = Conversion.ToTreeSettingScopes(reader.GetAttribute("scope"));

            SettingTreeNode node = null;
            // The plain installation tree holds only installation settings, so User and AllUsers
            // settings are invisible there and skipped.
            if (m_Strategy == SettingInstallationStrategy.PlainInstallationSettings && (IsUserSetting(scopes) || IsAllUsersSetting(scopes)))
            { // Ignore invisible settings
                // Skipped settings are still read through ReadSettingInfo, so the reader ends
                // where the normal branch would leave it; the result is discarded and null is
                // returned.
                ReadToNextElement(reader);
                ReadSettingInfo(Conversion.CombinePath(parent.Id, name), name, scopes, true, reader);
                ReadToNextElement(reader);

            }
            else
            {
                string reloadableAttribute = reader.GetAttribute("reloadable");
                // A missing reloadable attribute means false; bool.Parse throws FormatException
                // for values other than true or false.
                bool reloadable = reloadableAttribute != null && bool.Parse(reloadableAttribute);
                ReadToNextElement(reader);     
                string id = Conversion.CombinePath(parent.Id, name);
                // Only a scope exactly equal to User or AllUsers is writable; every other scope
                // value gives a read-only setting.
                NodeInfo info = ReadSettingInfo(id, name, scopes, !IsSettingReadWriteAble(scopes), reader, reloadable);
                node = new SettingTreeNode(name, info);                
                ReadToNextElement(reader);
            }

            return node;
        }

        private bool IsUserSetting(TreeSettingScopes scopes)
        {
            return scopes == TreeSettingScopes.User;
        }

        private bool IsAllUsersSetting(TreeSettingScopes scopes)
        {
            return scopes == TreeSettingScopes.AllUsers;
        }

        private bool IsSettingReadWriteAble(TreeSettingScopes scopes)
        {
            return scopes == TreeSettingScopes.User || scopes == TreeSettingScopes.AllUsers;
        }

        /// <summary>
        /// Reads the type from the element name, then the default value. For
        /// MultiLanguageStringEnum the default comes from the default attribute, and the entries
        /// come from the following ResourceIdentifier elements into the enum table.
        /// </summary>
        private NodeInfo ReadSettingInfo(string id, string name, TreeSettingScopes scopes, bool isReadOnly, XmlReader reader, bool reloadable = false)
        {
            SettingType type = ReadType(reader);
            object defaultValue = ReadValue(reader, type);
            NodeInfo info;

            if (type == SettingType.MultiLanguageStringEnum)
            {
                IDictionary<int, ResourceIdentifier> enumTable = ReadElementContentAsResourceTable(reader);
                info = new EnumSettingInfo<ResourceIdentifier>(id, name, scopes, type, enumTable, (int)defaultValue, isReadOnly, reloadable);
            }
            else
            {
                info = new StaticSettingInfo(id, name, scopes, type, defaultValue, isReadOnly, reloadable);
            }

            return info;
        }

        private SettingType ReadType(XmlReader reader)
        {
            SettingType type;

            // IsStartElement skips to content first; an end element here means the type element is
            // missing, and it throws.
            if (reader.IsStartElement())
            {
                type = Conversion.ToSettingType(reader.LocalName);
            }
            else
            {
                throw new SettingsMetaException();
            }
            return type;
        }

        /// <summary>
        /// Most cases read and consume the element's text; the resource and enum cases read only
        /// attributes and leave the reader on the element.
        /// </summary>
        private object ReadValue(XmlReader reader, SettingType type)
        {
            object value;

            switch(type)
            {
                case SettingType.Int:
                    value = reader.ReadElementContentAsInt();
                    break;
                case SettingType.Long:
                    value = reader.ReadElementContentAsLong();
                    break;
                case SettingType.Double:
                    value = reader.ReadElementContentAsDouble();
                    break;
                case SettingType.Bool:
                    value = reader.ReadElementContentAsBoolean();
                    break;
                case SettingType.Binary:
                    value = ReadElementContentAsByteArray(reader);
                    break;
                case SettingType.String:
                    value = reader.ReadElementContentAsString();
                    break;
                case SettingType.StringArray:
                    value = ReadElementContentAsStringArray(reader);
                    break;
                case SettingType.MultiLanguageString:
                case SettingType.MultiLanguageIcon:
                    value = ReadElementContentAsResourceIdentifier(reader);
                    break;
                case SettingType.MultiLanguageStringEnum:
                    // Convert.ToInt32 returns 0 for a null string, so a missing default becomes
                    // key 0.
                    value = Convert.ToInt32(reader.GetAttribute("default"));
                    break;
                case SettingType.Color:
                    // The text is one int holding alpha, red, green and blue packed as ARGB.
                    value = Color.FromArgb(reader.ReadElementContentAsInt());
                    break;
                case SettingType.Path:
                    value = ReadElementContentAsPath(reader);
                    break;
                default:
                    throw new NotSupportedException("SettingType " +  type.ToString() + " not supported");
            }

            return value;
        }

        /// <summary>
        /// Both the deploymentIdentifier and delpoymentFile attributes are required. The file alias
        /// is resolved once through DeploymentFileFactory, and that deployment file then maps the
        /// identifier to a path.
        /// </summary>
        private string ReadElementContentAsPath(XmlReader reader)
        {
            string deploymentIdentifierKey = reader.GetAttribute("deploymentIdentifier");
            string deploymentFileAlias = reader.GetAttribute("delpoymentFile");

            if (string.IsNullOrEmpty(deploymentFileAlias) || string.IsNullOrEmpty(deploymentIdentifierKey))
            {
                throw new SettingsMetaException("The Settings meta has not all necessary inputs for SettingsType path.");
            }

            if (!m_DeploymentFiles.ContainsKey(deploymentFileAlias))
            {
                DeploymentFile deploymentFile = DeploymentFileFactory.CreateDeploymentFile(deploymentFileAlias);
                m_DeploymentFiles.Add(deploymentFileAlias, deploymentFile);
            }

            return m_DeploymentFiles[deploymentFileAlias].GetPath(deploymentIdentifierKey);
        }

        /// <summary>
        /// Decodes base64 text in chunks of 64 KiB until ReadElementContentAsBase64 returns 0,
        /// appending each chunk to a memory stream; e.g. 100 000 bytes arrive as 65 536 plus 34
        /// 464.
        /// </summary>
        private byte[] ReadElementContentAsByteArray(XmlReader reader)
        {
            int Step = 64 * 1024;
            byte[] buffer = new byte[Step];
            int cnt;
            using (MemoryStream stream = new MemoryStream())
            {
                while ((cnt = reader.ReadElementContentAsBase64(buffer, 0, Step)) > 0)
                {
                    stream.Write(buffer, 0, cnt);
                }
                return stream.ToArray();
            }
        }

        private string[] ReadElementContentAsStringArray(XmlReader reader)
        {
            // An empty element has no children to read, so it returns at once instead of reading
            // past it.
            if (reader.IsEmptyElement)
            {
                return new string[] {};
            }
            List<string> strArr = new List<string>();
            // Reads String child elements; the first other element or the end element stops the
            // loop.
            while (ReadToNextElement(reader))
            {
                if (!reader.IsStartElement("String", SettingsMetaNamespace))
                {
                    break;
                }
                strArr.Add(reader.ReadElementContentAsString());
            }
            return strArr.ToArray();
        }

        private ResourceIdentifier ReadElementContentAsResourceIdentifier(XmlReader reader)
        {
            string typeLocation = reader.GetAttribute("assemblyName");
            string typeName = reader.GetAttribute("type");
            string resourceId = reader.GetAttribute("resourceId");
            return new ResourceIdentifier(typeLocation, typeName, resourceId);
        }

        /// <summary>
        /// Each ResourceIdentifier child adds an entry keyed by its key attribute, which becomes 0
        /// when missing; the loop stops at the first other element or end element.
        /// </summary>
        private IDictionary<int, ResourceIdentifier> ReadElementContentAsResourceTable(XmlReader reader)
        {
            IDictionary<int, ResourceIdentifier> enumTable = new XmlSerializableDictionary<int, ResourceIdentifier>();
            while (ReadToNextElement(reader))
            {
                if (!reader.IsStartElement("ResourceIdentifier", SettingsMetaNamespace))
                {
                    break;
                }
                int key = Convert.ToInt32(reader.GetAttribute("key"));
                string typeLocation = reader.GetAttribute("assemblyName");
                string typeName = reader.GetAttribute("type");
                string resourceId = reader.GetAttribute("resourceId");
                enumTable.Add(key, new ResourceIdentifier(typeLocation, typeName, resourceId));
            }
            return enumTable;
        }

        /// <summary>
        /// Skips text, whitespace, comments and other node kinds up to the next element or end
        /// element; returns false when the input is exhausted.
        /// </summary>
        private bool ReadToNextElement(XmlReader reader)
        {
            bool isMoreData;
            do
            {
                isMoreData = reader.Read();
            }
            while (isMoreData && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement);
            return isMoreData;
        }
    }
}
