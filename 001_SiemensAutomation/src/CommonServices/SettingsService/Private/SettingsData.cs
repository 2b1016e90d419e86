/*
 * Reads a settings tree from XML and writes it back as XML, with both directions working on the
 * same SettingTree passed in at construction. Reading checks the root Settings element and takes
 * its change counter, then ReadSettingSubNodes walks the child elements recursively: SettingNode
 * elements become navigation nodes and Setting elements become setting nodes, whose values are
 * merged according to the read strategy. Writing renders the tree into an indented UTF-8 memory
 * buffer through a node filter, raising the tree's change counter, and then copies the buffer into
 * the target stream. The reading helpers depend on ReadToNextElement to step the reader from
 * element to element, so each handler must consume its whole element before the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Siemens.Automation.Basics.Resources;
using System.Xml;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Handle persistence of settings to stream
    /// </summary>
    internal class SettingsData : ISettingsDataReader, ISettingsDataWriter
    {
        /// <summary>
        /// Tree that reads merge into and writes serialize; reading may add new navigation and
        /// setting nodes to it.
        /// </summary>
        private readonly SettingTree m_SettingTree;
        /// <summary>
        /// When true, every Setting element builds a new static setting node from its XML value
        /// type, even if a child of that name exists or a template is named, and unknown settings
        /// are not skipped.
        /// </summary>
        private readonly bool m_AppendChildsExplicity;
        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsData" /> class.
        /// </summary>
        /// <param name="currentSettingTree">The current settings tree, must not be null.</param>
        /// <param name="appendChildsExplicity">"If chlds are added explicity (no other source), set this to true."</param>
        internal SettingsData(SettingTree currentSettingTree,bool appendChildsExplicity=false)
        {

	        m_SettingTree = currentSettingTree;
            m_AppendChildsExplicity = appendChildsExplicity;
        }
        #endregion Init

        SettingTree ISettingsDataBase.SettingTreeInstance
        {
            get
            {
                return m_SettingTree;
            }
        }

        /// <summary>
        /// The reader must be positioned before or on the root element; the first element found
        /// must be Settings in the settings namespace.
        /// </summary>
        void ISettingsDataReader.ReadSettingTreeFromXml(XmlReader reader, SettingDataReadStrategy readStrategy)
        {
            // Skips the XML declaration, whitespace and comments up to the first element.
            ReadToNextElement(reader);
            if (!reader.IsStartElement("Settings", "http://www.siemens.com/Automation/2009/SettingsData"))
            {
                throw new SettingsMetaException("The xmlReader is not set to SettingsRoot");
            }

            var xmlVal = reader.GetAttribute("changeCounter");
            // A missing or empty attribute gives 0; text that is not an Int32 makes
            // Convert.ToInt32 throw FormatException or OverflowException.
            var chCounter = string.IsNullOrEmpty(xmlVal) ? 0 : Convert.ToInt32(xmlVal);
            // The counter from the file replaces the tree's counter before any nodes are merged.
            m_SettingTree.ChangeCounter = chCounter;
            ReadSettingSubNodes(m_SettingTree.RootNode, reader, readStrategy);

        }
        void ISettingsDataWriter.FlushSettingsToStream(Stream settingsStream, ISettingServiceNodeFilter nodeFilter)
        {
            try
            {
                // The document is built in memory first, so a failure during serialization leaves
                // settingsStream unwritten.
                var ms = new MemoryStream();
                var settingsWriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8)
                                            {
                                                Formatting = Formatting.Indented,
                                                Indentation = 4,
                                                IndentChar = ' '
                                            };
                FlushSettingsTreeToXml(m_SettingTree, nodeFilter, settingsWriter);
                // Pushes the writer's buffered output into ms before the rewind; without it the
                // copy could be incomplete.
                settingsWriter.Flush();
                // Rewinds the buffer so CopyTo sends the whole document, starting at
                // settingsStream's current position.
                ms.Position = 0;
                ms.CopyTo(settingsStream);
            }
            catch (Exception e)
            {
                // Every failure, including an invalid value cast or an unknown setting type, is
                // rethrown wrapped with the original as inner exception.
                throw new SettingsMetaException("Error during Flush Settings", e);
            }
        }
        #region Reading
        /// <summary>
        /// Only merges the values of a SettingNavgationNode
        /// </summary>
        /// <param name="parent">The navigation node where the settings node should be inserted or read in.</param>
        /// <param name="reader">The settings data xml reader.</param>
        /// <param name="readStrategy"></param>
        private void ReadSettingNavigationNodeFromXml(NavigationTreeNode parent, XmlReader reader,
                                                      SettingDataReadStrategy readStrategy)
        {
            var name = Conversion.ReadName(reader.GetAttribute("name"));


            var isNewNavNode = false;

            // The parent's name indexer returns null when no child of that name exists.
            TreeNodeBase naviNodeBase = parent[name];
            if (naviNodeBase == null)
            {
                // if the subnode does not exist, then create a new navigation node and add it to the parent
                isNewNavNode = true;
            }
            // An existing child that is not a navigation node yields null here and ends in the
            // exception below.
            var thisNode = (naviNodeBase as NavigationTreeNode);
            if (isNewNavNode)
            {
                // A new node gets User scope and an id made by combining the parent's id with its
                // name.
                var info = new NodeInfo(Conversion.CombinePath(parent.Id, name), name, TreeSettingScopes.User, true);
                thisNode = new NavigationTreeNode(name, info);
                // A node the parent lists as deleted is not re-added, but reading still descends
                // into it, so its XML children are consumed without reaching the tree.
                if (!parent.IsChildInDeletedCollection(thisNode))
                {
                    parent.AddChild(thisNode);
                }
            }
            else if (thisNode == null)
            { 
                throw new SettingsMetaException("The subtree does not exist."); 
            }

            // An empty element has no end tag, so without this check ReadSettingSubNodes would
            // read the following siblings as this node's children.
            if (!reader.IsEmptyElement)
            {
                ReadSettingSubNodes(thisNode, reader, readStrategy);
            }
        }


        private void MergeSettingNodeFromXml(NavigationTreeNode parent, XmlReader reader, 
                                             SettingDataReadStrategy readStrategy)
        {
            var name = Conversion.ReadName(reader.GetAttribute("name"));
            var templateId = Conversion.ReadSettingID(reader.GetAttribute("template"));

            TreeNodeBase child = parent[name];
            // Skipped only when the name is unknown, no template is given and explicit appending
            // is off; for example a setting no longer in the metadata and without a template
            // attribute has its value read and discarded.
            if (child == null && templateId == null && !m_AppendChildsExplicity)
            {
                // current setting node metadata is not available in the meta data tree. Ignor this value error and go ahead..
                IgnoreSettingAndReadToNextNode(reader);
                return;
            }
            ReadSettingNode(name, templateId, reader, parent, child, readStrategy);
        }


        /// <summary>
        /// Steps from the Setting start tag to its value element, consumes that element, then steps
        /// to the next element or end tag so the caller's loop resumes after this setting.
        /// </summary>
        private static void IgnoreSettingAndReadToNextNode(XmlReader reader)
        {
            ReadToNextElement(reader);
            var type = ReadType(reader);
            ReadValue(reader, type);
            ReadToNextElement(reader);
        }


        private void ReadSettingNode(string name, string templateId, XmlReader reader, 
                                     NavigationTreeNode parent, TreeNodeBase child, SettingDataReadStrategy readStrategy)
        {
            // Moves from the Setting start tag to the value element, whose local name gives the
            // setting type.
            ReadToNextElement(reader);

            SettingTreeNode settingNode;
            // Since && binds tighter than ||, this means unknown and untemplated, or explicit
            // mode; the first half is reached only in explicit mode, because
            // MergeSettingNodeFromXml skips such settings otherwise.
            if (child == null && templateId == null || m_AppendChildsExplicity)
            {
                settingNode = ReadNewSettingNode(name, reader, parent);
            }
            else if (templateId != null && child == null)
            {
                // An unknown name that carries a template id is created from that template.
                settingNode = ReadSettingNodeFromTemplate(name, templateId, parent);
            }
            else
            {
                // An existing child that is not a SettingTreeNode gives null and triggers the
                // exception below.
                settingNode = child as SettingTreeNode;
            }

            if (settingNode == null)
            {
                throw new SettingsMetaException("No SettingsTreeNode found for Id: " + Conversion.CombinePath(parent.Id, name));
            }

            // The value element's name must match the declared type: metadata of type Int with a
            // String element in the file throws; a node created by ReadNewSettingNode took its
            // type from this same element, so it always matches.
            var settingNodeType = ReadType(reader);
            if (settingNodeType != settingNode.SettingInfo.Type)
                throw new SettingsMetaException("Type mismatch for SettingId: " + name);


            var settingValue = ReadValue(reader, settingNodeType);
            // Steps past the consumed value to the next element or end tag.
            ReadToNextElement(reader);

            // Strict needs a default and always sets; Force always applies; Overwrite applies only
            // when the in-memory value is unchanged; Reload applies only to reloadable settings.
            // Any applied value clears the changed flag, and a value that is not applied is read
            // and dropped.
            switch (readStrategy)
            {
                case SettingDataReadStrategy.Strict:
                    // Strict reading throws, with no message, for a setting that has no default.
                    if (!settingNode.SettingState.HasDefault)
                        throw new SettingsMetaException();
                    settingNode.Value = settingValue;
                    settingNode.SetChanged(false);
                    break;
                case SettingDataReadStrategy.Force:
                    // The original child is passed, null for newly created nodes, so SetSetting
                    // knows whether existing scopes must be checked.
                    SetSetting(child, settingNode, settingValue);
                    break;
                case SettingDataReadStrategy.Overwrite:
                    // A value changed in memory since the last load wins over the file.
                    if (!settingNode.HasChanged)
                    {
                        SetSetting(child, settingNode, settingValue);
                        break;
                    }
                    break;
                case SettingDataReadStrategy.Reload:
                    if (settingNode.SettingInfo.IsReloadable)
                    {
                        SetSetting(child, settingNode, settingValue);
                        break;
                    }
                    break;
            }
        }
        

        private SettingTreeNode ReadSettingNodeFromTemplate(string name, string templateId, NavigationTreeNode parent)
        {
            // The template id must resolve to a TemplateTreeNode, otherwise the exception below is
            // thrown.
            var node = m_SettingTree.Lookup(templateId) as TemplateTreeNode;
            if (node == null)
            {
                throw new SettingsMetaException("No template existing for template Id :" + templateId);
            }
            // A dynamic info is built from the template's info; when written, such settings carry
            // the template attribute, so they can be recreated here on the next read.
            var info = new DynamicSettingInfo(
                                        Conversion.CombinePath(parent.Id, name),
                                        name, node.Info);
            var settingNode = new SettingTreeNode(name, info);
            // As with navigation nodes, a deleted node is not re-added, but it is still returned
            // and receives the value.
            if (!parent.IsChildInDeletedCollection(settingNode))
                parent.AddChild(settingNode);
            return settingNode;
        }

        private static SettingTreeNode ReadNewSettingNode(string name, XmlReader reader, NavigationTreeNode parent)
        {
            // The type comes from the element the reader is on, which must be the value element;
            // the node gets User scope and a null default.
            var info = new StaticSettingInfo(
                                        Conversion.CombinePath(parent.Id, name),
                                        name, TreeSettingScopes.User, ReadType(reader), null, true);
            var settingNode = new SettingTreeNode(name, info);
            if (!parent.IsChildInDeletedCollection(settingNode))
            {
                parent.AddChild(settingNode);
            }
            return settingNode;
        }

        /// <summary>
        /// Existing settings take the value only if their scopes include User or AllUsers, so an
        /// existing Environment-only setting keeps its value; new nodes always take it, and in both
        /// cases the changed flag is cleared.
        /// </summary>
        private static void SetSetting(TreeNodeBase child, SettingTreeNode settingNode, object settingValue)
        {
            //use scops from reader or from existing setting
            if (child != null)
            {
                if ((child.State.Info.Scopes & TreeSettingScopes.User) == TreeSettingScopes.User
                    || (child.State.Info.Scopes & TreeSettingScopes.AllUsers) == TreeSettingScopes.AllUsers)
                {
                    settingNode.Value = settingValue;
                    settingNode.SetChanged(false);
                }
            }
            else
            {
                settingNode.Value = settingValue;
                settingNode.SetChanged(false);
            }
        }
        #endregion Reading


        /// <summary>
        /// Each iteration handles one child element, whose handler consumes it fully; the loop ends
        /// at the first end tag, the parent's closing tag, or at end of input.
        /// </summary>
        private void ReadSettingSubNodes(NavigationTreeNode parent, XmlReader reader, 
                                         SettingDataReadStrategy readStrategy)
        {
            while (ReadToNextElement(reader))
            {

                // An end element means the parent's element has closed.
                if (!reader.IsStartElement())
                {
                    break;
                }
                switch(reader.LocalName)
                {
                    case "SettingNode":
                        ReadSettingNavigationNodeFromXml(parent, reader, readStrategy);
                        break;
                    case "Setting":
                        MergeSettingNodeFromXml(parent, reader, readStrategy);
                        break;
                    default:
                        // Any other element name is rejected.
                        throw new SettingsMetaException("Unknown SettingsType: "+reader.LocalName+" only SettingNode and Setting is allowed");
                }
            }
        }

        #region XmlHelper

        /// <summary>
        /// IsStartElement may skip whitespace to reach content, and the element's local name is
        /// then mapped to a SettingType.
        /// </summary>
        private static SettingType ReadType(XmlReader reader)
        {
            if (!reader.IsStartElement())
            {
                throw new SettingsMetaException("The XmlREader is not placed on a StartElement");
            }
            return Conversion.ToSettingType(reader.LocalName);
        }


        /// <summary>
        /// Most branches consume the whole element and leave the reader past it; the two
        /// multi-language types only read attributes and leave the reader on the element, and the
        /// enum type is stored as its int value.
        /// </summary>
        private static object ReadValue(XmlReader reader, SettingType type)
        {
            switch (type)
            {
                case SettingType.Int:
                    return reader.ReadElementContentAsInt();

                case SettingType.Long:
                    return reader.ReadElementContentAsLong();

                case SettingType.Double:
                    return reader.ReadElementContentAsDouble();

                case SettingType.Bool:
                    return reader.ReadElementContentAsBoolean();

                case SettingType.Binary:
                    return ReadElementContentAsByteArray(reader);

                case SettingType.Color:
                    return ReadElementAsColor(reader);

                case SettingType.String:
                    return reader.ReadElementContentAsString();

                case SettingType.StringArray:
                    return ReadElementContentAsStringArray(reader);

                case SettingType.MultiLanguageString:
                case SettingType.MultiLanguageIcon:
                    return ReadElementContentAsResourceIdentifier(reader);
                case SettingType.MultiLanguageStringEnum:
                    return reader.ReadElementContentAsInt();

                case SettingType.Path:
                    return reader.ReadElementContentAsString();

                default:
                    throw new NotSupportedException("SettingType " + type.ToString() + " not supported");
            }
        }

        private static Color ReadElementAsColor(XmlReader reader)
        {
            // .Net Framework does not have XmlReader.ReadElementAsColor()
            return Color.FromArgb(reader.ReadElementContentAsInt());
        }

        private static byte[] ReadElementContentAsByteArray(XmlReader reader)
        {
            // Reads in 64 KiB chunks until ReadElementContentAsBase64 returns 0; for example
            // 100000 bytes arrive as 65536 plus 34464.
            var buffer = new byte[65536];
            using (var stream = new MemoryStream())
            {
                int sizeOfBuffer;
                while ((sizeOfBuffer = reader.ReadElementContentAsBase64(buffer, 0, 65536)) > 0)
                {
                    stream.Write(buffer, 0, sizeOfBuffer);
                }
                return stream.ToArray();
            }
        }

        private static string[] ReadElementContentAsStringArray(XmlReader reader)
        {
            // An empty StringArray element, which is how an empty array is written, gives an empty
            // array.
            if (reader.IsEmptyElement)
            {
                return new string[0];
            }

            var stringArray = new List<string>();
            // Collects consecutive String children and stops at the first node that is not one,
            // normally the closing StringArray tag.
            while (ReadToNextElement(reader))
            {
                // String items must be in the settings namespace, which the default namespace on
                // the written root supplies.
                if (!reader.IsStartElement("String", "http://www.siemens.com/Automation/2009/SettingsData"))
                {
                    break;
                }
                stringArray.Add(reader.ReadElementContentAsString());
            }
            return stringArray.ToArray();
        }

        private static ResourceIdentifier ReadElementContentAsResourceIdentifier(XmlReader reader)
        {
            // Only attributes are read; a missing attribute gives null in the identifier.
            var assemblyname = reader.GetAttribute("assemblyName");
            var resourcetype = reader.GetAttribute("type");
            var resourceId = reader.GetAttribute("resourceId");
            var returnValue = new ResourceIdentifier(assemblyname, resourcetype, resourceId);
            return returnValue;
        }

        /// <summary>
        /// Always advances at least one node, so calling it while on an element moves past that
        /// element. It skips text, whitespace and comments, stops on any start or end tag, and
        /// returns false at end of input.
        /// </summary>
        private static bool ReadToNextElement(XmlReader reader)
        {
            bool ret;
            do
            {
                ret = reader.Read();
            }
            while (ret && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement);
            return ret;
        }
        #endregion XmlHelper

        #region Writing
        /// <summary>
        /// Writes the root with a default-namespace declaration so that the unprefixed children
        /// written below fall into the settings namespace.
        /// </summary>
        private static void FlushSettingsTreeToXml(SettingTree tree, ISettingServiceNodeFilter nodeFilter, XmlWriter settingsWriter)
        {
            settingsWriter.WriteStartDocument();
            settingsWriter.WriteStartElement("Settings");
            settingsWriter.WriteAttributeString("xmlns", "http://www.siemens.com/Automation/2009/SettingsData");
            // The tree's own counter is raised in place before it is written; for example a
            // counter of 5 read from the file is written as 6.
            tree.ChangeCounter = tree.ChangeCounter + 1;
            settingsWriter.WriteAttributeString("version", tree.Version);
            settingsWriter.WriteAttributeString(  "changeCounter", tree.ChangeCounter.ToString());



            FlushSettingSubNodes(tree.RootNode, nodeFilter, settingsWriter);

            // Closes the root Settings element.
            settingsWriter.WriteEndElement();
        }


        /// <summary>
        /// Nodes carrying the Navigation flag recurse into SettingNode elements, nodes whose type
        /// is exactly Setting become Setting elements, and all other node types are left out.
        /// </summary>
        private static void FlushSettingSubNodes(NavigationTreeNode parent, 
                                                 ISettingServiceNodeFilter nodeFilter, 
                                                 XmlWriter settingsWriter)
        {
            var enumerable = 
                FilteredNodeEnumerable.GetEnumerable(parent, nodeFilter);
            foreach (var subNode in enumerable)
            {

                if ((subNode.NodeType & TreeNodeTypes.Navigation) == TreeNodeTypes.Navigation)
                {
                    FlushSettingNavigationNodeToXml((NavigationTreeNode)subNode, nodeFilter, settingsWriter);
                    continue;
                }

                if (subNode.NodeType == TreeNodeTypes.Setting)
                {
                    FlushSettingNodeToXml(subNode, settingsWriter);
                }
            }
        }


        private static void FlushSettingNavigationNodeToXml(NavigationTreeNode navigationNode, 
                                                            ISettingServiceNodeFilter nodeFilter, 
                                                            XmlWriter settingsWriter)
        {
           
            // Mirrors the reading side: the name attribute is what
            // ReadSettingNavigationNodeFromXml looks up.
            settingsWriter.WriteStartElement("SettingNode");
            settingsWriter.WriteAttributeString("name", navigationNode.Name);
            
            FlushSettingSubNodes(navigationNode, nodeFilter, settingsWriter);

            settingsWriter.WriteEndElement();
        }
        
        private static void FlushSettingNodeToXml(TreeNodeBase settingNode, XmlWriter settingsWriter)
        {
            // The caller passes only nodes whose type is Setting.
            var setting = (SettingTreeNode) settingNode;

            settingsWriter.WriteStartElement("Setting");
            settingsWriter.WriteAttributeString("name", setting.Name);
            if (setting.SettingInfo.IsDynamic)
            {
                // Dynamic settings record their template id, so reading can recreate them through
                // ReadSettingNodeFromTemplate when the name is not yet in the tree.
                settingsWriter.WriteAttributeString("template", setting.TemplateInfo.Id);
            }

            FlushSettingContentToXml(setting, settingsWriter);

            settingsWriter.WriteEndElement();
        }


        private static void FlushSettingContentToXml(SettingTreeNode settingNode, XmlWriter settingsWriter)
        {
            // Each case opens one typed element and casts the value to that type; a mismatched
            // value throws InvalidCastException, which FlushSettingsToStream wraps.
            switch (settingNode.SettingInfo.Type)
            {
                case SettingType.Int:
                    settingsWriter.WriteStartElement("Int");
                    settingsWriter.WriteValue((int)settingNode.Value);
                    break;
                case SettingType.Long:
                    settingsWriter.WriteStartElement("Long");
                    settingsWriter.WriteValue((long)settingNode.Value);
                    break;
                case SettingType.Double:
                    settingsWriter.WriteStartElement("Double");
                    settingsWriter.WriteValue((Double)settingNode.Value);
                    break;
                case SettingType.Bool:
                    settingsWriter.WriteStartElement("Bool");
                    settingsWriter.WriteValue((bool)settingNode.Value);
                    break;
                case SettingType.String:
                    settingsWriter.WriteStartElement("String");
                    settingsWriter.WriteString((string)settingNode.Value);
                    break;
                case SettingType.Binary:
                    settingsWriter.WriteStartElement("Binary");
                    FlushByteArrayValue((byte[])settingNode.Value, settingsWriter);
                    break;
                case SettingType.StringArray:
                    settingsWriter.WriteStartElement("StringArray");
                    FlushStringArrayValue((string[])settingNode.Value, settingsWriter);
                    break;
                case SettingType.Color:
                    settingsWriter.WriteStartElement("Color");
                    // Colors are stored as their ARGB int, which ReadElementAsColor turns back
                    // into a Color.
                    settingsWriter.WriteValue(((Color)settingNode.Value).ToArgb());
                    break;
                case SettingType.MultiLanguageStringEnum:
                    settingsWriter.WriteStartElement("MultiLanguageStringEnum");
                    settingsWriter.WriteValue((int)settingNode.Value);
                    break;
                case SettingType.MultiLanguageString:
                    FlushElementMultiLanguageString((ResourceIdentifier)settingNode.Value, settingsWriter);
                    break;
                case SettingType.MultiLanguageIcon:
                    FlushElementMultiLanguageIcon((ResourceIdentifier)settingNode.Value, settingsWriter);
                    break;
                case SettingType.Path:
                    settingsWriter.WriteStartElement("Path");
                    settingsWriter.WriteValue((string)settingNode.Value);
                    break;
                default:
                    throw new SettingsMetaException(
                        string.Format("Unknown SettingType: {0}",
                                      settingNode.SettingInfo.Type));
            }
            // Closes the element opened by the case above, including the elements the
            // multi-language helpers leave open.
            settingsWriter.WriteEndElement();
        }

        #region FlushXml

        private static void FlushByteArrayValue(byte[] values, XmlWriter settingsWriter)
        {
            // The whole array is written as base64 text inside the open Binary element.
            settingsWriter.WriteBase64(values, 0, values.Length);
        }


        private static void FlushStringArrayValue(IEnumerable<string> values, XmlWriter settingsWriter)
        {
            // Each item becomes a String child; an empty array writes no children, giving the
            // empty element that the reading side turns into an empty array.
            foreach (var value in values)
            {
                settingsWriter.WriteStartElement("String");
                settingsWriter.WriteString(value);
                settingsWriter.WriteEndElement();
            }
        }



        private static void FlushElementMultiLanguageString(ResourceIdentifier iResourceIdentifier, XmlWriter settingsWriter)
        {
            // The value is written only as attributes and the element is left open for
            // FlushSettingContentToXml to close; ReadElementContentAsResourceIdentifier reads the
            // same three attributes.
            settingsWriter.WriteStartElement("MultiLanguageString");
            settingsWriter.WriteAttributeString("assemblyName", iResourceIdentifier.AssemblyName);
            settingsWriter.WriteAttributeString("type", iResourceIdentifier.TypeName);
            settingsWriter.WriteAttributeString("resourceId", iResourceIdentifier.ResourceId);
        }
        private static void FlushElementMultiLanguageIcon(ResourceIdentifier iResourceIdentifier, XmlWriter settingsWriter)
        {
            // Same layout as the multi-language string, under the MultiLanguageIcon element name.
            settingsWriter.WriteStartElement("MultiLanguageIcon");
            settingsWriter.WriteAttributeString("assemblyName", iResourceIdentifier.AssemblyName);
            settingsWriter.WriteAttributeString("type", iResourceIdentifier.TypeName);
            settingsWriter.WriteAttributeString("resourceId", iResourceIdentifier.ResourceId);
        }
        #endregion


        #endregion
    }
}
