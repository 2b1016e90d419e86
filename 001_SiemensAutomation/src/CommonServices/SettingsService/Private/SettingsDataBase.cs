/*
 * Reads a settings tree from XML and writes it back, for derived import and export classes.
 * Reading checks the Settings root, copies its changeCounter into the tree, then walks SettingNode
 * and Setting elements recursively. Along the way it finds or creates navigation nodes, static
 * setting nodes or template-based nodes, and applies each value under the given read strategy.
 * Writing increments the tree's change counter, emits the root with version and counter, and
 * recurses through the nodes the filter admits, writing each setting as a typed value element. All
 * reader helpers advance one shared XmlReader, so each relies on where the previous one left it.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Text;
  using System.Xml;
  using Siemens.Automation.Basics;
  using Siemens.Automation.Basics.Resources;

  /// <summary>
  /// Class to extract the setting information form a XML.
  /// </summary>
  internal abstract class SettingsDataBase
  {
    /// <summary>
    /// The tree that is both filled by reading and serialized by writing; assigned once in the
    /// constructor.
    /// </summary>
    private readonly SettingTree m_SettingTree;

    /// <summary>
    /// When true, a Setting element missing from the tree is read instead of skipped, and every
    /// Setting element gets a fresh static node even when a child with that name already exists.
    /// </summary>
    private bool m_AppendChildsExplicity;

    /// <summary>
    /// Gets the current setting tree instance.
    /// </summary>
    protected SettingTree SettingTreeInstance
    {
      get
      {
        return m_SettingTree;
      }
    }

    /// <summary>
    /// Sets a value indicating whether child should be appended explicitly to enable a do/undo.
    /// </summary>
    internal bool AppendChildsExplicity
    {
      set
      {
        m_AppendChildsExplicity = value;
      }
    }

    #region Ctor

    /// <summary>
    /// Creates a new instance of <see cref="SettingsDataBase"/>.
    /// </summary>
    /// <param name="currentSettingTree">The <see cref="SettingTree"/> as root.</param>
    internal SettingsDataBase(SettingTree currentSettingTree )
    {
      m_SettingTree = currentSettingTree;
    }

    #endregion
  
    /// <summary>
    /// The reader may start before the root; the first element it reaches must be Settings in the
    /// settings namespace, otherwise a SettingsMetaException is thrown.
    /// </summary>
    protected void ReadSettingTreeFromXml(XmlReader reader, SettingDataReadStrategy readStrategy)
    {
      // Skips the XML declaration, whitespace and comments so the reader stands on the first
      // element.
      ReadToNextElement(reader);

      if (!reader.IsStartElement("Settings", "http://www.siemens.com/Automation/2009/SettingsData"))
      {
        throw new SettingsMetaException("The xmlReader is not set to SettingsRoot");
      }

      var changeCounterAttr = reader.GetAttribute("changeCounter");
      // A missing or empty attribute gives 0; otherwise Convert.ToInt32 parses it and throws on
      // non-numeric text. For example, changeCounter="7" gives 7.
      var changeCounter     = string.IsNullOrEmpty(changeCounterAttr) ? 0 : Convert.ToInt32(changeCounterAttr);

      // The counter from the file replaces the tree's counter before any nodes are read.
      m_SettingTree.ChangeCounter = changeCounter;

      ReadSettingSubNodes(m_SettingTree.RootNode, reader, readStrategy);
    }

    /// <summary>
    /// Serializes into a private buffer first and copies it into the caller's stream only after the
    /// writer has flushed. Any failure is rethrown wrapped in a SettingsMetaException.
    /// </summary>
    protected internal void FlushSettingsToStream(MemoryStream settingsStream, ISettingServiceNodeFilter nodeFilter)
    {
      try
      {
        var dataStream = new MemoryStream();
        var settingsWriter = new XmlTextWriter(dataStream, Encoding.UTF8)
        {
          Formatting  = Formatting.Indented,
          Indentation = 4,
          IndentChar  = ' '
        };

        // This also increments the tree's ChangeCounter, so every flush changes the tree even when
        // nothing else changed.
        FlushSettingsTreeToXml(m_SettingTree, nodeFilter, settingsWriter);
        settingsWriter.Flush();
        // After writing, the position sits at the end of the buffer, so without this rewind CopyTo
        // would copy nothing.
        dataStream.Position = 0;
        // Appends at the current position of the caller's stream.
        dataStream.CopyTo(settingsStream);
      }
      catch (Exception exception)
      {
        throw new SettingsMetaException("Error during Flush Settings", exception);
      }
    }

    #region Private Reader Part

    /// <summary>
    /// Handles one SettingNode element by using the child of that name under parent, or creating a
    /// User-scope navigation node when there is none.
    /// </summary>
    private void ReadSettingNavigationNodeFromXml(NavigationTreeNode parent, XmlReader reader, SettingDataReadStrategy readStrategy)
    {
      var readName = Conversion.ReadName(reader.GetAttribute("name"));

      var createNewNavNode = false;
      // A child with this name may be a setting rather than a navigation node; the cast below then
      // yields null and the exception follows.
      var navChild = parent[readName];

      if (navChild == null)
      {
        createNewNavNode = true;
      }

      var navNode = navChild as NavigationTreeNode;
      
      if (createNewNavNode)
      { 
        // Create a new nav node.
        var navigationInfo = new NodeInfo(Conversion.CombinePath(parent.Id, readName),
                                          readName,
                                          TreeSettingScopes.User,
                                          true);

        navNode = new NavigationTreeNode(readName, navigationInfo);

        // A new node that matches an entry in the parent's deleted collection is not attached, yet
        // its subnodes are still read into it below.
        if (!parent.IsChildInDeletedCollection(navNode))
        {
          parent.AddChild(navNode);
        }
      }
      else if (navNode == null)
      {
        throw new SettingsMetaException("The subtree does not exist.");
      }

      // An empty element such as a self-closing SettingNode has no children and no end tag, so
      // recursing would read its following siblings as its children.
      if (!reader.IsEmptyElement)
      {
        ReadSettingSubNodes(navNode, reader, readStrategy);
      }
    }

    private void MergeSettingNodeFromXml(NavigationTreeNode parent, XmlReader reader, SettingDataReadStrategy readStrategy)
    {
      var name       = Conversion.ReadName(reader.GetAttribute("name"));
      var templateId = Conversion.ReadSettingID(reader.GetAttribute("template"));

      var child = parent[name];

      // A setting that is unknown to the tree and has no template attribute is created only when
      // AppendChildsExplicity is set. Otherwise its value is consumed and discarded so the reader
      // still ends after it.
      if (child == null && templateId == null && !m_AppendChildsExplicity)
      {
        IgnoreSettingAndReadToNextNode(reader);
        return;
      }

      ReadSettingNode(name, templateId, reader, parent, child, readStrategy);
    }

    /// <summary>
    /// Moves onto the value element, reads its content according to its type, then moves to the
    /// next tag, leaving the reader where ReadSettingNode would leave it.
    /// </summary>
    private static void IgnoreSettingAndReadToNextNode(XmlReader reader)
    {
      ReadToNextElement(reader);
      var type = ReadType(reader);
      ReadValue(reader, type);
      ReadToNextElement(reader);
    }

    /// <summary>
    /// Applies a Setting element to one of three nodes: a new static node when the setting is
    /// unknown and has no template, or when AppendChildsExplicity is set; a node built from the
    /// template when only the template is known; otherwise the existing child.
    /// </summary>
    private void ReadSettingNode(string name, string templateId, XmlReader reader, NavigationTreeNode parent, TreeNodeBase child, SettingDataReadStrategy readStrategy)
    {
      // Moves from the Setting start tag onto its typed value element.
      ReadToNextElement(reader);
      SettingTreeNode newSettingNode;

      if ((child == null && templateId == null) || m_AppendChildsExplicity)
      {
        newSettingNode = ReadNewSettingNode(name, reader, parent);
      }
      else if (templateId != null && child == null)
      {
        newSettingNode = ReadSettingNodeFromTemplate(name, templateId, parent);
      }
      else
      {
        // Setting was already created -> recreate node type must be same
        newSettingNode = child as SettingTreeNode;
      }

      // Reached when the existing child is not a SettingTreeNode, for example a navigation node
      // with the same name.
      if (newSettingNode == null)
      {
        throw new SettingsMetaException(string.Format("No SettingsTreeNode found for Id: {0}", Conversion.CombinePath(parent.Id, name)));
      }

      var type = ReadType(reader);

      // The value element's name must match the node's declared type; for example, an Int element
      // for a String setting throws.
      if (type != newSettingNode.SettingInfo.Type)
      {
        throw new SettingsMetaException(string.Format("Type mismatch for SettingId: {0}", name));
      }

      // ReadValue consumes the value element, and the following call moves on to the next tag,
      // normally the Setting end tag, where the sibling loop in ReadSettingSubNodes resumes.
      var value = ReadValue(reader, type);
      ReadToNextElement(reader);

      switch (readStrategy)
      {
        case SettingDataReadStrategy.Strict:
          {
            // Strict accepts only settings that already have a default value; any other setting
            // aborts the read with an exception.
            if (!newSettingNode.SettingState.HasDefault)
            {
              throw new SettingsMetaException();
            }

            // overwrites the current value
            newSettingNode.Value = value;
            newSettingNode.SetChanged(false, false);
            break;
          }

        // Overwrite and Force are handled alike: a node whose HasChanged is true keeps its
        // in-memory value, and the file's value is dropped.
        case SettingDataReadStrategy.Overwrite:
        case SettingDataReadStrategy.Force:
          {
            // This could be the case when setting a setting by the setting dialog (since the dialog is based to the core settings service).
            if (!newSettingNode.HasChanged)
            {
              // Passes the original child, which is null for nodes created above, so the scope
              // check applies only to settings that already existed.
              SetSetting(child, newSettingNode, value);
            }
            break;
          }
      }
    }

    /// <summary>
    /// Builds a dynamic setting under parent from the TemplateTreeNode found by templateId. Its id
    /// combines the parent's id with the name, and its info is derived from the template's info.
    /// </summary>
    private SettingTreeNode ReadSettingNodeFromTemplate(string name, string templateId, NavigationTreeNode parent)
    {
      var templateNode = m_SettingTree.Lookup(templateId) as TemplateTreeNode;

      if (templateNode == null)
      {
        throw new SettingsMetaException(string.Format("No template existing for template Id :{0}", templateId));
      }

      var info = new DynamicSettingInfo(Conversion.CombinePath(parent.Id, name), name, templateNode.Info);

      var newChild = new SettingTreeNode(name, info);
      // As with navigation nodes, a node matching a deleted entry is not attached but is still
      // returned and filled.
      if (!parent.IsChildInDeletedCollection(newChild))
      {
        parent.AddChild(newChild);
      }

      return newChild;
    }

    /// <summary>
    /// Creates a User-scope static setting typed by the current value element. The reader is not
    /// advanced here, so ReadSettingNode's ReadType reads the same element again.
    /// </summary>
    private static SettingTreeNode ReadNewSettingNode(string name, XmlReader reader,  NavigationTreeNode parent)
    {
      // single add
      var settingInfo = new StaticSettingInfo(Conversion.CombinePath(parent.Id, name), name, TreeSettingScopes.User, ReadType(reader), null, true);

      var newChild = new SettingTreeNode(name, settingInfo);
      if (!parent.IsChildInDeletedCollection(newChild))
      {
        parent.AddChild(newChild);
      }

      return newChild;
    }

    /// <summary>
    /// An existing node takes the value only if its scopes include User or AllUsers; for example, a
    /// node with neither scope keeps its value. A newly created node (child null) always takes it.
    /// </summary>
    private static void SetSetting(TreeNodeBase child, SettingTreeNode settingNode, object settingValue)
    {
      if (child != null)
      {
        if ((child.State.Info.Scopes & TreeSettingScopes.User) == TreeSettingScopes.User ||
            (child.State.Info.Scopes & TreeSettingScopes.AllUsers) == TreeSettingScopes.AllUsers)
        {

          // overwrites the current value
          settingNode.Value = settingValue;
          settingNode.SetChanged(false, false);
        }
      }
      else
      {
        settingNode.Value = settingValue;
        settingNode.SetChanged(false, false);
      }
    }

    /// <summary>
    /// Reads sibling elements under parent until the first end tag, which is the parent's own end
    /// tag, or until input runs out.
    /// </summary>
    private void ReadSettingSubNodes(NavigationTreeNode parent, XmlReader reader, SettingDataReadStrategy readStrategy)
    {
      while (ReadToNextElement(reader))
      {
        // An end tag closes this level; the reader stays on it, and the caller's next
        // ReadToNextElement steps past it.
        if (!reader.IsStartElement())
        {
          break;
        }

        switch (reader.LocalName)
        {
          case "SettingNode":
            ReadSettingNavigationNodeFromXml(parent, reader, readStrategy);
            break;

          case "Setting":
            MergeSettingNodeFromXml(parent, reader, readStrategy);
            break;

          default:
            // Any other element name aborts the whole read.
            throw new SettingsMetaException(string.Format("Unknown SettingsType: {0} only SettingNode and Setting is allowed", (reader.LocalName)));
        }
      }
    }

    /// <summary>
    /// Maps the local name of the current value element to a SettingType without moving the reader;
    /// a reader on an end tag throws.
    /// </summary>
    private static SettingType ReadType(XmlReader reader)
    {
      SettingType result;

      if (reader.IsStartElement())
      {
        result = Conversion.ToSettingType(reader.LocalName);
      }
      else
      {
        throw new SettingsMetaException("The XmlREader is not placed on a StartElement");
      }

      return result;
    }

    /// <summary>
    /// Reads the current value element; for most types this also moves the reader past its end tag.
    /// The returned object's type follows the case, for example int for both Int and
    /// MultiLanguageStringEnum.
    /// </summary>
    private static object ReadValue(XmlReader reader, SettingType type)
    {
      object result;

      switch (type)
      {
        case SettingType.Int:
          result = reader.ReadElementContentAsInt();
          break;

        case SettingType.Long:
          result = reader.ReadElementContentAsLong();
          break;

        case SettingType.Double:
          result = reader.ReadElementContentAsDouble();
          break;

        case SettingType.Bool:
          result = reader.ReadElementContentAsBoolean();
          break;

        case SettingType.Binary:
          result = ReadElementContentAsByteArray(reader);
          break;

        case SettingType.Color:
          result = ReadElementAsColor(reader);
          break;

        case SettingType.String:
          result = reader.ReadElementContentAsString();
          break;

        case SettingType.StringArray:
          result = ReadElementContentAsStringArray(reader);
          break;

        case SettingType.MultiLanguageString:
        case SettingType.MultiLanguageIcon:
          // Reads attributes only and leaves the reader on the element; the writer emits these
          // elements without content, so the next ReadToNextElement steps past them.
          result = ReadElementContentAsResourceIdentifier(reader);
          break;

        case SettingType.MultiLanguageStringEnum:
          result = reader.ReadElementContentAsInt();
          break;

        case SettingType.Path:
          result = reader.ReadElementContentAsString();
          break;

        default:
          throw new NotSupportedException("SettingType " + type + " not supported"); // Should not happen.
      }

      return result;
    }

    private static Color ReadElementAsColor(XmlReader reader)
    {
      // Colors are stored as the 32-bit ARGB integer that the writer produces with ToArgb.
      return Color.FromArgb(reader.ReadElementContentAsInt());
    }

    /// <summary>
    /// Decodes base64 content in 64 KiB chunks until ReadElementContentAsBase64 returns 0 at the
    /// element's end.
    /// </summary>
    private static byte[] ReadElementContentAsByteArray(XmlReader reader)
    {
      byte[] result;
      var buffer = new Byte[65536];

      using (var stream = new MemoryStream())
      {
        int read;

        // For example, 100,000 decoded bytes arrive as 65,536, then 34,464, then 0, which ends the
        // loop.
        while ((read = reader.ReadElementContentAsBase64(buffer, 0, 65536)) > 0)
        {
          stream.Write(buffer, 0, read);
        }

        result = stream.ToArray();
      }

      return result;
    }

    private static string[] ReadElementContentAsStringArray(XmlReader reader)
    {
      // The writer emits an empty string array as a self-closing StringArray element, which has no
      // children to read.
      if (reader.IsEmptyElement)
      {
        return new string[0];
      }

      var resultList = new List<String>();

      // Collects String children in document order and stops at the first other tag, normally the
      // StringArray end tag, where the reader is left.
      while (ReadToNextElement(reader))
      {
        // Check if end element is reached.
        if (!reader.IsStartElement("String", "http://www.siemens.com/Automation/2009/SettingsData"))
        {
          break;
        }

        resultList.Add(reader.ReadElementContentAsString());
      }

      return resultList.ToArray();
    }

    /// <summary>
    /// Reads assembly name, type name and resource id from attributes; a missing attribute comes
    /// back as null.
    /// </summary>
    private static ResourceIdentifier ReadElementContentAsResourceIdentifier(XmlReader reader)
    {
      var assemblyName = reader.GetAttribute("assemblyName");
      var typeName     = reader.GetAttribute("type");
      var resourceId   = reader.GetAttribute("resourceId");

      return new ResourceIdentifier(assemblyName, typeName, resourceId);
    }

    /// <summary>
    /// Always moves at least one node, so calling it on an element leaves that element. It then
    /// skips text, whitespace and comments until it stands on a start or end tag, and returns false
    /// at end of input.
    /// </summary>
    private static bool ReadToNextElement(XmlReader reader)
    {
      bool result;

      do
      {
        result = reader.Read();
      }
      while (result && (reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement));

      return result;
    }
    #endregion

    #region Private Writer Part

    private static void FlushSettingsTreeToXml(SettingTree tree, ISettingServiceNodeFilter nodeFilter, XmlWriter settingsWriter)
    {
      settingsWriter.WriteStartDocument();
      settingsWriter.WriteStartElement("Settings");
      // Written as a plain attribute named xmlns, which declares the default namespace that the
      // reader's IsStartElement checks require.
      settingsWriter.WriteAttributeString("xmlns", "http://www.siemens.com/Automation/2009/SettingsData");
      // Incremented before writing: a tree at counter 4 writes changeCounter="5" and keeps 5, and
      // reading that file back sets the counter to 5.
      tree.ChangeCounter++;
      settingsWriter.WriteAttributeString("version", tree.Version);
      settingsWriter.WriteAttributeString("changeCounter", tree.ChangeCounter.ToString());
      FlushSettingSubNodes(tree.RootNode, nodeFilter, settingsWriter);
      settingsWriter.WriteEndElement();
    }

    private static void FlushSettingSubNodes(NavigationTreeNode parent, ISettingServiceNodeFilter nodeFilter, XmlWriter settingsWriter)
    {
      // The filter is applied at every level because it is passed down the recursion.
      foreach (var child in FilteredNodeEnumerable.GetEnumerable(parent, nodeFilter))  // Filter applies here
      {
        // Navigation is tested as a flag, while settings need an exact type match; children that
        // are neither are not written.
        if ((child.NodeType & TreeNodeTypes.Navigation) == TreeNodeTypes.Navigation)
        {
          FlushSettingNavigationNodeToXml((NavigationTreeNode)child, nodeFilter, settingsWriter);
        }
        else
        {
          if (child.NodeType == TreeNodeTypes.Setting)
          {
            FlushSettingNodeToXml(child, settingsWriter);
          }
        }
      }
    }

    private static void FlushSettingNavigationNodeToXml(NavigationTreeNode navigationNode, ISettingServiceNodeFilter nodeFilter, XmlWriter settingsWriter)
    {
      // A navigation node whose children are all filtered out is still written, as an empty
      // SettingNode element.
      settingsWriter.WriteStartElement("SettingNode");
      settingsWriter.WriteAttributeString("name", navigationNode.Name);
      FlushSettingSubNodes(navigationNode, nodeFilter, settingsWriter);
      settingsWriter.WriteEndElement();
    }

    private static void FlushSettingNodeToXml(TreeNodeBase settingNode, XmlWriter settingsWriter)
    {
      var treeNode = (SettingTreeNode)settingNode;

      settingsWriter.WriteStartElement("Setting");
      settingsWriter.WriteAttributeString("name", treeNode.Name);

      // Dynamic settings record their template id, so on reading they can be rebuilt through
      // ReadSettingNodeFromTemplate when the node does not exist yet.
      if (treeNode.SettingInfo.IsDynamic)
      {
        settingsWriter.WriteAttributeString("template", treeNode.TemplateInfo.Id);
      }

      FlushSettingContentToXml(treeNode, settingsWriter);
      settingsWriter.WriteEndElement();
    }

    /// <summary>
    /// Each case opens an element named after the SettingType, and the shared WriteEndElement below
    /// closes it. The casts require Value to hold the matching CLR type; a mismatch throws
    /// InvalidCastException.
    /// </summary>
    private static void FlushSettingContentToXml(SettingTreeNode settingNode, XmlWriter settingsWriter)
    {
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
          settingsWriter.WriteValue((double)settingNode.Value);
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
          // if the value is a empty byte array it happens that writevalue fails.
          FlushByteArrayValue((byte[])settingNode.Value, settingsWriter);
          break;

        case SettingType.StringArray:
          settingsWriter.WriteStartElement("StringArray");
          FlushStringArrayValue((string[])settingNode.Value, settingsWriter);
          break;

        case SettingType.Color:
          settingsWriter.WriteStartElement("Color");
          settingsWriter.WriteValue(((System.Drawing.Color)settingNode.Value).ToArgb());
          break;

        case SettingType.MultiLanguageStringEnum:
          settingsWriter.WriteStartElement("MultiLanguageStringEnum");
          settingsWriter.WriteValue((int)settingNode.Value);
          break;

        case SettingType.MultiLanguageString:
          // These two cases open their element inside the helper and write attributes only, with
          // no content.
          FlushElementMultiLanguageString((Siemens.Automation.Basics.Resources.ResourceIdentifier)settingNode.Value, settingsWriter);
          break;

        case SettingType.MultiLanguageIcon:
          FlushElementMultiLanguageIcon((Siemens.Automation.Basics.Resources.ResourceIdentifier)settingNode.Value, settingsWriter);
          break;

        case SettingType.Path:
          settingsWriter.WriteStartElement("Path");
          settingsWriter.WriteValue((string)settingNode.Value);
          break;

        default:
          throw new SettingsMetaException(string.Format("Unknown SettingType: {0}", settingNode.SettingInfo.Type));
      }

      settingsWriter.WriteEndElement();
    }

    private static void FlushByteArrayValue(byte[] value, XmlWriter settingsWriter)
    {
      byte[] buffer = value;
      // With a zero length nothing is written, so an empty array gives an empty Binary element,
      // which the reader turns back into an empty array.
      settingsWriter.WriteBase64(buffer, 0, buffer.Length);
    }

    private static void FlushStringArrayValue(string[] value, XmlWriter settingsWriter)
    {
      // Each entry becomes its own String child element, in array order; an empty array gives an
      // empty StringArray element.
      for (int i = 0; i < value.Length; ++i)
      {
        settingsWriter.WriteStartElement("String");
        settingsWriter.WriteString(value[i]);
        settingsWriter.WriteEndElement();
      }
    }

    private static void FlushElementMultiLanguageString(ResourceIdentifier iResourceIdentifier, XmlWriter settingsWriter)
    {
      // The element is left open; FlushSettingContentToXml closes it.
      settingsWriter.WriteStartElement("MultiLanguageString");
      settingsWriter.WriteAttributeString("assemblyName", iResourceIdentifier.AssemblyName);
      settingsWriter.WriteAttributeString("type", iResourceIdentifier.TypeName);
      settingsWriter.WriteAttributeString("resourceId", iResourceIdentifier.ResourceId);
    }

    private static void FlushElementMultiLanguageIcon(ResourceIdentifier iResourceIdentifier, XmlWriter settingsWriter)
    {
      settingsWriter.WriteStartElement("MultiLanguageIcon");
      settingsWriter.WriteAttributeString("assemblyName", iResourceIdentifier.AssemblyName);
      settingsWriter.WriteAttributeString("type", iResourceIdentifier.TypeName);
      settingsWriter.WriteAttributeString("resourceId", iResourceIdentifier.ResourceId);
    }
    #endregion
  }
}
