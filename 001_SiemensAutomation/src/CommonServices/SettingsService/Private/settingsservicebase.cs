/*
 * The shared core of the settings service holds the whole setting tree in memory, loaded from
 * persisted definitions when the object is constructed. It answers every ISettingsService,
 * change-event, synchronization and tooling call against that tree. Each call resolves its ID
 * through m_SettingsTree.Lookup and one of the Find helpers, which either return a node of the
 * required kind or throw SettingsServiceException, and then reads or changes that node. Reading,
 * flushing, exporting to a file and importing a change buffer are left abstract.
 * ImportSettingsTree can swap in a new tree, after which every lookup uses the new instance.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Resources;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.CommonServices.SettingsService.Persistence;
using Siemens.Automation.CommonServices.SettingsService.Private;
using Siemens.Automation.CommonServices.SettingsService.Synchronization;
using Siemens.Automation.CommonServices.SettingsService.Tooling;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
   internal abstract class SettingsServiceBase : ISettingsService,
                                                 ISettingsPersistence,
                                                 IExtendedSettingChangedEvents,
                                                 ISettingsServiceSynchronizer,
      // Only ISettingsService should use ISettingsServiceToolingExtension.
      // However, deriving from ISettingsService breaks existing code. 
                                                 ISettingsServiceToolingExtension
   {
      /// <summary>
      /// Built from the user persistence provider given to the constructor; the initial tree is
      /// read from it.
      /// </summary>
      private readonly SettingMeta m_SettingsMeta;
      /// <summary>
      /// Not readonly, because ImportSettingsTree replaces it; any reference held elsewhere keeps
      /// pointing at the old tree.
      /// </summary>
      private SettingTree m_SettingsTree;
      private readonly ISettingsDataReaderFactory m_SettingsDataReaderFactory;
      private readonly ISettingsDataWriterFactory m_SettingsDataWriterFactory;

      protected SettingsServiceBase(IUserSettingsPersistenceProvider userSettingPersistenceProvider,
         ISettingsDataReaderFactory settingsDataReaderFactory, ISettingsDataWriterFactory settingsDataWriterFactory)
      {
            m_SettingsMeta = new SettingMeta(userSettingPersistenceProvider);
            // The full tree is loaded eagerly, so a failure while reading definitions surfaces
            // from the constructor and no instance is created.
            m_SettingsTree = m_SettingsMeta.ReadAllSettings();
            // Null factories are allowed and replaced by the default implementations;
            // SettingsServiceFactory passes null for both.
            m_SettingsDataReaderFactory = settingsDataReaderFactory ?? new SettingsDataReaderFactory();
            m_SettingsDataWriterFactory = settingsDataWriterFactory ?? new SettingsDataWriterFactory();
        }

        #region Persistence
      public abstract void ReadSettings();

      public abstract void FlushSettings();

      public abstract void ExportSettingsToFile(string filepath, ISettingServiceNodeFilter settingServiceNodeFilter);

      public abstract void ImportSettingsServiceChanges(byte[] settingUpdate);

      #endregion

        #region ISettingsService methods
      TSettingValue ISettingsService.GetValue<TSettingValue>(string settingId)
      {
         return GetValue<TSettingValue>(settingId);
      }

      void ISettingsService.SetValue<TSettingValue>(string settingId, TSettingValue value)
      {
         SetValue(settingId, value);
      }

      TSettingValue ISettingsService.GetDefaultValue<TSettingValue>(string settingId)
      {
         // The format overload lets the not-found error mention the default value. The default
         // comes from the setting's info, not from its current state.
         return this.FindSettingTreeNode(settingId, "The default Value for the SettingId '{0}' could not be found.").SettingInfo.GetDefaultValue<TSettingValue>();
      }

      void ISettingsService.ResetSettings(string subtreeId)
      {
         // An existing node of any kind is accepted, and Reset is applied to that node.
         this.FindSubtreeNode(subtreeId).Reset();
      }

      void ISettingsService.AddSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
      {
            this.FindSettingTreeNode(settingId).SettingChanged += handler;
        }

        void ISettingsService.RemoveSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
      {
            this.FindSettingTreeNode(settingId).SettingChanged -= handler;
        }

        bool ISettingsService.SettingExists(string settingId)
        {
            // True only when the ID names a setting leaf. An ID naming a navigation or template
            // node gives false here but true from SettingNodeExists.
            return this.FindSettingsNode(settingId) is SettingTreeNode;
        }

        bool ISettingsService.SettingNodeExists(string settingId)
        {
            return this.SettingNodeExists(settingId);
        }

        ISettingNode ISettingsService.GetAvailableSettingNodes(string subtreeId)
        {
            // The subtree must exist, otherwise FindSubtreeNode throws, and it must be a
            // NavigationTreeNode. An ID that names a setting or template throws instead.
            NavigationTreeNode node = FindSubtreeNode(subtreeId) as NavigationTreeNode;
            if (node == null)
            {
                throw new SettingsServiceException("The returned settings subtree node is not a NavigationTreeNode");
            }

            return node;
        }

        ICollection<ISettingInfo> ISettingsService.GetAvailableSettings(string subtreeId)
        {
            List<ISettingInfo> availableSettings = new List<ISettingInfo>();
            // Collects the info of every setting node that GetTreeNodes finds under the subtree. A
            // subtree without settings yields an empty list, and a missing subtree throws.
            foreach (SettingTreeNode node in m_SettingsTree.GetTreeNodes(FindSubtreeNode(subtreeId), TreeNodeTypes.Setting))
            {
                availableSettings.Add(node.SettingInfo);
            }

            return availableSettings;
        }

        bool ISettingsService.TemplateExists(string templateId)
        {
            // As with SettingExists, the as test makes an ID that names another kind of node count
            // as absent.
            return this.FindSettingsNode(templateId) as TemplateTreeNode != null;
        }

        void ISettingsService.CreateSetting(string settingId, string templateId)
        {
            // The template is resolved first, so an unknown template throws before the tree is
            // touched.
            m_SettingsTree.CreateSetting(settingId, FindTemplateTreeNode(templateId));
        }

        void ISettingsService.DeleteSettings(string subtreeId)
        {
            m_SettingsTree.DeleteDynamic(this.FindSubtreeNode(subtreeId));
        }

        ISettingInfo ISettingsService.GetSettingInfo(string settingId)
        {
            return FindSettingTreeNode(settingId).SettingInfo;
        }

        ISettingInfo ISettingsService.GetTemplateInfo(string templateId)
        {
            TemplateTreeNode node = FindTemplateTreeNode(templateId);
            return node.SettingInfo;
        }

        ISettingState ISettingsService.GetSettingState(string settingId)
        {
            return this.FindSettingTreeNode(settingId).SettingState;
        }

        bool ISettingsService.TryGetValue<TSettingValue>(string settingId, out TSettingValue settingValue)
        {
            // Returns false only when no setting leaf is found; once the setting is found, any
            // exception from GetValue still propagates.
            var settingsNode = FindSettingsNode<SettingTreeNode>(settingId);
            if (settingsNode == null)
            {
                settingValue = default(TSettingValue);
                return false;
            }

            settingValue = settingsNode.SettingState.GetValue<TSettingValue>();
            return true;
        }

        IDictionary<int, ResourceIdentifier> ISettingsService.GetResourceTable(string settingId)
        {
              SettingTreeNode settingTreeNode = this.FindSettingTreeNode(settingId);

            // The node's Info must be an EnumSettingInfo over ResourceIdentifier; any other info
            // type throws.
            EnumSettingInfo<ResourceIdentifier> enumInfo = settingTreeNode.Info as EnumSettingInfo<ResourceIdentifier>;
            if (enumInfo == null)
            {
                throw new SettingsServiceException("Setting \"" + settingId + "\" is not an resource enum setting.");
            }

            return enumInfo.EnumTable;
        }

        #endregion

        #region IExtendedSettingChangedEvents implementation
        void IExtendedSettingChangedEvents.AddPreSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            this.FindSettingTreeNode(settingId).PreSettingChanged += handler;
        }

        void IExtendedSettingChangedEvents.RemovePreSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            this.FindSettingTreeNode(settingId).PreSettingChanged -= handler;
        }

        void IExtendedSettingChangedEvents.AddPostSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
            this.FindSettingTreeNode(settingId).PostSettingChanged += handler;
        }

        void IExtendedSettingChangedEvents.RemovePostSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
      {
            this.FindSettingTreeNode(settingId).PostSettingChanged -= handler;
      }
      #endregion

        #region ISettingsServiceSynchronizer methods
      byte[] ISettingsServiceSynchronizer.ExportSettingsServiceChanges()
      {

            // The filter restricts the output to user-scope setting nodes with HasDefault set to
            // false. The writer is created without a filter, and the filter is applied when
            // flushing to the stream instead.
            NodeFilter filter = new NodeFilter {SettingScopes = TreeSettingScopes.User, HasDefault = false, NodeTypes = TreeNodeTypes.Setting};
			// use filter free ctor
			// since we always create 
			// only user settings now
			ISettingsDataWriter dataWriter = m_SettingsDataWriterFactory.CreateSettingsDataWriter(
			   m_SettingsTree);
            byte[] settingChanges;
            // The stream is copied to an array before it is disposed, so the returned bytes stay
            // valid after the using block.
            using (var memoryStream = new MemoryStream())
			{
                dataWriter.FlushSettingsToStream(memoryStream, filter);
                settingChanges = memoryStream.ToArray();
			}
			return settingChanges;
		}
		#endregion ISettingsServiceSynchronizer methods

        #region ISettingsServiceToolingExtension methods
        SettingTree ISettingsServiceToolingExtension.SettingTree => m_SettingsTree;
        SettingTree ISettingsServiceToolingExtension.GetSettingTree(string filePath)
		{
         // A separate tree with an empty root is built for the file, so reading it never touches
         // m_SettingsTree; the caller gets a standalone tree.
         var localSettingsTree = new SettingTree(new NavigationTreeNode(string.Empty,
         new NodeInfo(string.Empty, string.Empty, TreeSettingScopes.None, true)));
         var localSerializer = new SettingsMetaReaderWrapper(localSettingsTree);
         // The reader fills localSettingsTree in place, which is why the tree itself is returned
         // afterwards.
         localSerializer.ReadImportedSettings(filePath, SettingDataReadStrategy.Force, appendChildsExplicity: true);
			return localSettingsTree;
		}

        #endregion ISettingsServiceToolingExtension methods

        protected SettingMeta SettingsMeta => m_SettingsMeta;

        protected SettingTree SettingsTree => m_SettingsTree;

        protected void ImportSettingsTree(Stream settingsStream)
        {
            // The reader is created over the current tree, but it exposes its result through
            // SettingTreeInstance, which may be a different instance; the field is reassigned from
            // it below.
            ISettingsDataReader importer = this.m_SettingsDataReaderFactory.CreateSettingsDataReader(this.m_SettingsTree);
            // Disposing the XmlReader leaves settingsStream open, because XmlReader.Create does
            // not close its input by default; the caller still owns the stream.
            using (XmlReader r = XmlReader.Create(settingsStream))
            {
                importer.ReadSettingTreeFromXml(r, SettingDataReadStrategy.Overwrite);
            }
            // From here on, every lookup, event registration and export uses the importer's tree.
            this.m_SettingsTree = importer.SettingTreeInstance;
        }

      #region Helper methods

      /// <summary>
      /// Accepts a node of any kind; only absence is an error.
      /// </summary>
      private TreeNodeBase FindSubtreeNode(string subtreeId)
        {
            TreeNodeBase node = FindSettingsNode(subtreeId);
            if (node == null)
            {
                throw new SettingsServiceException("The setting subtree \"" + subtreeId + "\" does not exist");
            }

            return node;
        }

        private TemplateTreeNode FindTemplateTreeNode(string templateId)
        {
            TemplateTreeNode templateNode = FindSettingsNode<TemplateTreeNode>(templateId);
            if (templateNode == null)
            {
                throw new SettingsServiceException("Template \"" + templateId + "\" does not exist.");
            }

            return templateNode;
        }

      private SettingTreeNode FindSettingTreeNode(string settingId)
      {
        return FindSettingTreeNode(settingId, "The SettingId '{0}' could not be found.");
      }

      private SettingTreeNode FindSettingTreeNode(string settingId, string exceptionMessageFormat)
      {
        // The as cast in FindSettingsNode<T> returns null for a node of the wrong kind. An ID that
        // names a folder or template therefore gets the same not-found message as an unknown ID.
        var settingsNode = FindSettingsNode<SettingTreeNode>(settingId);
        if (settingsNode == null)
        {
          // The format receives the ID as {0}; both callers pass a format with that placeholder.
          throw new SettingsServiceException(string.Format(exceptionMessageFormat, settingId));
        }

        return settingsNode;
      }

      private TreeNodeBase FindSettingsNode(string settingId)
        {
            return m_SettingsTree.Lookup(settingId);
        }

        private TTreeNode FindSettingsNode<TTreeNode>(string settingId) where TTreeNode: TreeNodeBase
        {
            return m_SettingsTree.Lookup(settingId) as TTreeNode;
        }
        #endregion

        #region helper methods for ISettingsService
        protected TSettingValue GetValue<TSettingValue>(string settingId)
      {
         var settingTreeNode = FindSettingTreeNode(settingId);
            // A missing ID throws through FindSettingTreeNode; the setting state converts the
            // stored value to TSettingValue.
            return settingTreeNode.SettingState.GetValue<TSettingValue>();
      }

      protected void SetValue<TSettingValue>(string settingId, TSettingValue value)
        {
            var settingsNode = this.FindSettingsNode<SettingTreeNode>(settingId);
            // Missing, wrong-kind and read-only settings are all rejected with one exception type,
            // and its message includes both the value and the ID.
            if (settingsNode == null || settingsNode.SettingInfo.IsReadOnly)
            {
                throw new SettingsServiceException(string.Format("The value {0} of the setting '{1}' could not be set.", value, settingId));
            }

            settingsNode.Value = value;
        }

        protected bool SettingNodeExists(string settingId)
        {
            // True for a node of any kind, unlike SettingExists.
            return this.FindSettingsNode(settingId) != null;
        }
      #endregion
   }
}
