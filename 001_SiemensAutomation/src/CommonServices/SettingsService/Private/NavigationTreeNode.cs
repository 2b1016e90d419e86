/*
 * Inner node of the settings tree that holds named children and keeps two summaries of its subtree
 * up to date: the union of node types and scopes in its NodeInfo, and the HasChanged and
 * HasDefault flags in its NodeState. Adding or removing a child changes these summaries, and each
 * change walks up the m_Parent chain so ancestors reflect their descendants. Removed children go
 * to a separate dictionary, so the node still counts as changed after a removal. Lookup and Insert
 * walk a split path one segment per level.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    [System.Diagnostics.DebuggerDisplay("{Id}")]
    internal sealed class NavigationTreeNode : TreeNodeBase, IEnumerable<TreeNodeBase>, ISettingNode
    {
        /// <summary>
        /// Keyed by child name, so names are unique among the live children of one node.
        /// </summary>
        private readonly Dictionary<string, TreeNodeBase> m_Children = new Dictionary<string, TreeNodeBase>();
        /// <summary>
        /// Holds children taken out by RemoveChild, keyed by name; while it is not empty,
        /// UpdateAllStates marks this node as changed.
        /// </summary>
        private readonly IDictionary<string, TreeNodeBase> m_DeletedChildren = new Dictionary<string, TreeNodeBase>();
        
        internal NavigationTreeNode(string name, NodeInfo info)
            :base (name, info)
        {
            m_NodeType = TreeNodeTypes.Navigation;
            m_State = new NodeState(info);
        }

        /// <summary>
        /// Returns the child with this exact name, or null when there is none; a null or empty name
        /// throws ArgumentNullException.
        /// </summary>
        internal TreeNodeBase this[string name]
        {
            get
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentNullException("name");
                }
                TreeNodeBase node;
                if (m_Children != null && m_Children.TryGetValue(name, out node))
                {
                    return node;
                }
                return null;
            }
        }

        #region TreeNodeBase Members

        /// <summary>
        /// Resolves path[index] among the children and recurses into that child with index + 1
        /// until the last segment; e.g. path {"a","b"} at index 0 finds child a, then
        /// a.Lookup(path, 1) returns a's child b. A missing segment yields null.
        /// </summary>
        internal override TreeNodeBase Lookup(string[] path, int index)
        {
            TreeNodeBase result = null;
            TreeNodeBase foundNode = this[path[index]];
            if (foundNode != null)
            {
                if (index < path.Length - 1)
                {
                    result = foundNode.Lookup(path, index + 1);
                }
                else
                {
                    result = foundNode;
                }
            }
            return result;
        }

        /// <summary>
        /// Creates missing intermediate segments as read-only navigation nodes with User scope,
        /// whose id combines this node's id with the key, then places node at the last segment; an
        /// occupied last segment throws SettingsTreeException.
        /// </summary>
        internal override void Insert(string[] path, int index, TreeNodeBase node)
        {
            string key = path[index];
            TreeNodeBase subNode = this[key];
            if (index < path.Length - 1)
            {
                // Not the Leaf position
                if (subNode == null)
                {
                    // Create path node as navigation nodes
                    NodeInfo info = new NodeInfo(Private.Conversion.CombinePath(m_Info.Id, key), key, TreeSettingScopes.User, true);
                    subNode = new NavigationTreeNode(key, info);
                    this.AddChild(subNode);
                }
                subNode.Insert(path, index + 1, node);
            }
            else
            {
                if (subNode == null)
                {
                    this.AddChild(node);
                }
                else
                {
                    throw new SettingsTreeException("A leaf already exists where the setting is to be created");
                }
            }
        }

        internal override void Reset()
        {
            foreach (TreeNodeBase childNode in this)
            {
                childNode.Reset();
            }
        }

        /// <summary>
        /// Adds nodes in pre-order: this node first when nodeType has the Navigation flag, then
        /// each child subtree.
        /// </summary>
        internal override void CollectNodes(List<TreeNodeBase> nodeList, TreeNodeTypes nodeType)
        {
            if ((nodeType & TreeNodeTypes.Navigation) == TreeNodeTypes.Navigation)
            {
                nodeList.Add(this);
            }
            foreach (TreeNodeBase childNode in this)
            {
                childNode.CollectNodes(nodeList, nodeType);
            }
        }

        /// <summary>
        /// With propagateDeep, the whole subtree is set first and then this node. Without it, this
        /// node takes the given value but becomes true if any child still has changes. Either way
        /// the parent recomputes shallowly, so an ancestor returns to false only once none of its
        /// children is changed.
        /// </summary>
        internal override void SetChanged(bool changed, bool propagateDeep)
        {
            if (propagateDeep)
            {
                foreach (TreeNodeBase childNode in this)
                {
                    childNode.SetChanged(changed, true);
                }
                State.HasChanged = changed;
            }
            else
            {
                State.HasChanged = changed;
                // Check if one of this childs has changes
                foreach (TreeNodeBase childNode in this)
                {
                    if (childNode.HasChanged)
                    {
                        State.HasChanged = true;
                        break;
                    }
                }
            }
            NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;

            // The Changed State should only Change to false when all childs are clear
            if (parentNode != null)
            {
                parentNode.SetChanged(changed, false);
            }
        }

        #endregion

        #region IEnumerable<TreeNodeBase> Members

        public IEnumerator<TreeNodeBase> GetEnumerator()
        {
            return m_Children.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Merges another navigation node of the same name into this one: children with matching
        /// names are extended recursively, and the rest are attached here through AddChild, which
        /// sets their m_Parent to this node.
        /// </summary>
        internal override void Extend(TreeNodeBase other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            if (other.Name != m_Name)
            {
                throw new ArgumentException("Only nodes with the same name can be merged", "other");
            }
            NavigationTreeNode otherNode = other as NavigationTreeNode;
            if (otherNode == null)
            {
                throw new SettingsTreeException(string.Format("Could not cast node '{0} to NavigationTreeNode.", other));
            }

            foreach (TreeNodeBase childNode in otherNode)
            {
                TreeNodeBase node = this[childNode.Name];
                if (node != null)
                {
                    node.Extend(childNode);
                }
                else
                {
                    this.AddChild(childNode);
                }
            }
        }

        /// <summary>
        /// A duplicate name throws before any field changes; after attaching, the child's type,
        /// scopes and state flags are folded into this node and its ancestors.
        /// </summary>
        internal void AddChild(TreeNodeBase child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }
            if (!m_Children.ContainsKey(child.Name))
            {
                m_Children[child.Name] = child;
                child.m_Parent = this;
            }
            else
            {
                throw new SettingsTreeException(string.Format("There is already an child with the same name {0}", child.Name));
            }
            // Update the Info for the subtree.
            this.UpdateInfo(child);
            // Update the State for the subtree.
            this.UpdateState(child);
        }

        /// <summary>
        /// The child is moved to m_DeletedChildren rather than discarded. Because a removal can
        /// drop flags, infos and states are recomputed from the remaining children instead of
        /// updated incrementally.
        /// </summary>
        internal void RemoveChild(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            // First, locate the parent node to be removed
            TreeNodeBase node = this[name];
            if (node != null)
            {
                // Remove the node from child nodes and move it to another dictionary
                MoveChild(name, node);

                UpdateAllInfos();
                UpdateAllStates();
            }
            else
            {
                throw new SettingsTreeException(string.Format("Could not find child for name {0}", name));
            }
        }

        /// <summary>
        /// Matches by name only, so any node with the same name as a removed child counts as
        /// deleted.
        /// </summary>
        internal bool IsChildInDeletedCollection(TreeNodeBase settingTreeNode)
        {
            if (m_DeletedChildren.ContainsKey(settingTreeNode.Name))
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Private Methods

        private void MoveChild(string name, TreeNodeBase child)
        {
            m_Children.Remove(name);

            // A second removal under the same name replaces the earlier entry, leaving one deleted
            // node per name.
            if (m_DeletedChildren.ContainsKey(name))
            {
                m_DeletedChildren[name] = child;
                return;
            }

            m_DeletedChildren.Add(name, child);
        }

        /// <summary>
        /// Bits are ORed in only when the child brings a type or scope bit this node lacks, and
        /// then the parent does the same, so the climb stops at the first ancestor that already
        /// covers them; e.g. this node has scopes User and the child AllUsers, so this node becomes
        /// User|AllUsers and the parent is updated.
        /// </summary>
        private void UpdateInfo(TreeNodeBase child)
        {
            if ((m_NodeType & child.m_NodeType) != child.m_NodeType
                || (m_Info.Scopes & child.m_Info.Scopes) != child.m_Info.Scopes)
            {
                // Update info only when new flags are set
                m_NodeType |= child.m_NodeType;
                m_Info.Scopes |= child.m_Info.Scopes;

                NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;
                if (parentNode != null)
                {
                    parentNode.UpdateInfo(this);
                }
            } 
        }

        /// <summary>
        /// Recomputes the summary from scratch: Navigation plus every child's type, and the union
        /// of the children's scopes starting from None, so bits that came only from a removed child
        /// disappear. The parent is recomputed only if something changed.
        /// </summary>
        private void UpdateAllInfos()
        {
            TreeNodeTypes newNodeType = TreeNodeTypes.Navigation;
            TreeSettingScopes newScope = TreeSettingScopes.None;
            foreach(TreeNodeBase child in this)
            {
                newNodeType |= child.m_NodeType;
                newScope |= child.m_Info.Scopes;
            }
            if (newNodeType != m_NodeType
                || newScope != m_Info.Scopes)
            {
                // Update info only when new flags are set
                m_NodeType = newNodeType;
                m_Info.Scopes = newScope;

                NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;
                if (parentNode != null)
                {
                    parentNode.UpdateAllInfos();
                }
            }
        }

        /// <summary>
        /// Fast path when the child can only add to the summary: a changed child makes this node
        /// changed, a child without defaults clears HasDefault, and the parent is updated the same
        /// way. In every other case the flags may need to go down, so a full recomputation runs.
        /// </summary>
        internal void UpdateState(TreeNodeBase child)
        {
            if ((! m_State.HasChanged && child.m_State.HasChanged)
                || (m_State.HasDefault && (! child.m_State.HasDefault)))
            {
                m_State.HasChanged |= child.m_State.HasChanged;
                m_State.HasDefault &= child.m_State.HasDefault;

                NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;
                if (parentNode != null)
                {
                    parentNode.UpdateState(this);
                }
            }
            else
            {
                this.UpdateAllStates();
            }
        }

        internal void UpdateAllStates()
        {
            // A pending deletion alone counts as a change; otherwise any changed child sets it,
            // and the loop stops at the first one.
            bool newChangedState = m_DeletedChildren.Count > 0;
            bool newDefaultState = true;
            foreach (TreeNodeBase child in this)
            {
                newChangedState |= child.m_State.HasChanged;
                if (newChangedState)
                {
                    break;
                }
            }
            // HasDefault stays true only if every child has its defaults, so a node without
            // children has it true.
            foreach (TreeNodeBase child in this)
            {
                newDefaultState &= child.m_State.HasDefault;
                if (! newDefaultState)
                {
                    break;
                }
            }
            m_State.HasDefault = newDefaultState;
            m_State.HasChanged = newChangedState;
            
            // Unlike the incremental methods, this always recomputes every ancestor up to the
            // root.
            NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;
            if (parentNode != null)
            {
                parentNode.UpdateAllStates();
            }
        }

        /// <summary>
        /// Navigation nodes collect their children's type bits through UpdateInfo, so a node counts
        /// as a setting or a template only when the Navigation bit is absent.
        /// </summary>
        private static bool IsSettingNode(TreeNodeBase node)
        {
            return   (node.NodeType & TreeNodeTypes.Navigation) == 0 && (node.NodeType & TreeNodeTypes.Setting) == TreeNodeTypes.Setting;
        }

        private static bool IsTemplateNode(TreeNodeBase node)
        {
            return (node.NodeType & TreeNodeTypes.Navigation) == 0 && (node.NodeType & TreeNodeTypes.Template) == TreeNodeTypes.Template;
        }

        #endregion

        #region ISettingNode Members

        string ISettingNode.Name
        {
            get { return this.Name; }
        }

        string ISettingNode.Id
        {
            get { return this.Id; }
        }

        /// <summary>
        /// Lists the children that are neither pure setting nor pure template nodes, cast to
        /// NavigationTreeNode.
        /// </summary>
        ICollection<ISettingNode> ISettingNode.ChildSettingNodes
        {
            get 
            {
                List<ISettingNode> nodes = new List<ISettingNode>();
                foreach (KeyValuePair<string, TreeNodeBase> childPair in m_Children)
                {
                    if (! IsSettingNode(childPair.Value) && !IsTemplateNode(childPair.Value))
                    {
                        nodes.Add((NavigationTreeNode) childPair.Value);
                    }
                }
                return nodes;
            }
        }

        /// <summary>
        /// Collects the pure setting children first, then reads SettingInfo from each as a
        /// SettingTreeNode.
        /// </summary>
        ICollection<ISettingInfo> ISettingNode.Settings
        {
            get 
            {
                List<ISettingInfo> settings = new List<ISettingInfo>();
                List<TreeNodeBase> settingNodes = new List<TreeNodeBase>();
                foreach (KeyValuePair<string, TreeNodeBase> childPair in m_Children)
                {
                    if (IsSettingNode(childPair.Value) && !IsTemplateNode(childPair.Value))
                    {
                        settingNodes.Add(childPair.Value);
                    }
                }
                foreach (SettingTreeNode node in settingNodes)
                {
                    settings.Add(node.SettingInfo);
                }
                return settings;
            }
        }

        #endregion
    }
}
