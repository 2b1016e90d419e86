using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// The tree of all settings, addressed by ids whose segments are separated by '/'. The root is
    /// a navigation node with an empty id.
    /// </summary>
    internal sealed class SettingTree
    {
        private const string s_Version = "1.0";

        private readonly NavigationTreeNode m_RootNode;
        private int m_ChangeCounter;

        internal SettingTree(NavigationTreeNode rootNode)
        {
            if (rootNode == null)
            {
                throw new ArgumentNullException("rootNode");
            }
            m_RootNode = rootNode;
        }

        internal NavigationTreeNode RootNode
        {
            get { return m_RootNode; }
        }

        /// <summary>
        /// Counts the flushes of the settings file; it is written to and read from the file.
        /// </summary>
        internal int ChangeCounter
        {
            get { return m_ChangeCounter; }
            set { m_ChangeCounter = value; }
        }

        /// <summary>
        /// The version of the settings data format written to the file.
        /// </summary>
        internal string Version
        {
            get { return s_Version; }
        }

        /// <summary>
        /// Returns the node with the given id, the root for an empty id, or null if there is none.
        /// </summary>
        internal TreeNodeBase Lookup(string id)
        {
            string[] path = Conversion.SplitSettingID(id);
            if (path.Length == 0)
            {
                return m_RootNode;
            }
            return m_RootNode.Lookup(path, 0);
        }

        /// <summary>
        /// Inserts a node at the place its id names, creating missing navigation nodes on the way.
        /// </summary>
        internal void Insert(TreeNodeBase node)
        {
            m_RootNode.Insert(Conversion.SplitSettingID(node.Id), 0, node);
        }

        /// <summary>
        /// The nodes of the given type in the subtree of startNode, startNode included.
        /// </summary>
        internal List<TreeNodeBase> GetTreeNodes(TreeNodeBase startNode, TreeNodeTypes nodeType)
        {
            List<TreeNodeBase> nodes = new List<TreeNodeBase>();
            startNode.CollectNodes(nodes, nodeType);
            return nodes;
        }

        /// <summary>
        /// Creates a dynamic setting from a template; the new setting counts as changed.
        /// </summary>
        internal void CreateSetting(string settingId, TemplateTreeNode template)
        {
            string[] path = Conversion.SplitSettingID(settingId);
            if (path.Length == 0)
            {
                throw new SettingsTreeException("A setting needs a non-empty id.");
            }
            string name = path[path.Length - 1];
            SettingTreeNode node = new SettingTreeNode(name, new DynamicSettingInfo(settingId, name, template.Info));
            m_RootNode.Insert(path, 0, node);
            node.SetChanged(true);
        }

        /// <summary>
        /// Deletes the dynamic settings (created from templates) of the subtree of node.
        /// </summary>
        internal void DeleteDynamic(TreeNodeBase node)
        {
            foreach (TreeNodeBase settingNode in GetTreeNodes(node, TreeNodeTypes.Setting))
            {
                NavigationTreeNode parentNode = settingNode.Parent as NavigationTreeNode;
                if (parentNode != null && ((SettingTreeNode)settingNode).SettingInfo.IsDynamic)
                {
                    parentNode.RemoveChild(settingNode.Name);
                }
            }
        }
    }
}
