using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Base of every node of the setting tree: navigation nodes, settings and templates. A node
    /// knows its name, its info (id, scopes, read-only flag), its state (changed, default) and its
    /// parent.
    /// </summary>
    internal abstract class TreeNodeBase
    {
        internal readonly string m_Name;
        internal readonly NodeInfo m_Info;
        internal NodeState m_State;
        internal TreeNodeTypes m_NodeType;
        internal TreeNodeBase m_Parent;

        protected TreeNodeBase(string name, NodeInfo info)
        {
            m_Name = name;
            m_Info = info;
        }

        /// <summary>
        /// The name of the node, the last segment of its id.
        /// </summary>
        internal string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// The full path of the node, segments separated by '/'.
        /// </summary>
        internal string Id
        {
            get { return m_Info.Id; }
        }

        internal NodeInfo Info
        {
            get { return m_Info; }
        }

        internal NodeState State
        {
            get { return m_State; }
        }

        internal TreeNodeTypes NodeType
        {
            get { return m_NodeType; }
        }

        internal TreeNodeBase Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Whether the node or its subtree changed since it was last read or flushed.
        /// </summary>
        internal bool HasChanged
        {
            get { return m_State.HasChanged; }
        }

        /// <summary>
        /// Finds the node for path[index..]; null when there is none.
        /// </summary>
        internal abstract TreeNodeBase Lookup(string[] path, int index);

        /// <summary>
        /// Inserts node at the position path[index..] below this node.
        /// </summary>
        internal abstract void Insert(string[] path, int index, TreeNodeBase node);

        /// <summary>
        /// Resets the node (and its subtree) to the default values.
        /// </summary>
        internal abstract void Reset();

        /// <summary>
        /// Adds this node and its subtree to nodeList where the node type matches.
        /// </summary>
        internal abstract void CollectNodes(List<TreeNodeBase> nodeList, TreeNodeTypes nodeType);

        internal abstract void SetChanged(bool changed, bool propagateDeep);

        /// <summary>
        /// Sets the changed state of this node, and updates its ancestors.
        /// </summary>
        internal void SetChanged(bool changed)
        {
            SetChanged(changed, false);
        }

        /// <summary>
        /// Merges a node of the same name (read from another meta file) into this one.
        /// </summary>
        internal abstract void Extend(TreeNodeBase other);

        public override string ToString()
        {
            return Id;
        }
    }
}
