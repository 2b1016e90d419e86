using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Leaf node that describes a setting template: type, scope and default value for the
    /// settings that are created from it at run time. A template holds no value.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Id}")]
    internal sealed class TemplateTreeNode : LeafTreeNode
    {
        internal TemplateTreeNode(string name, NodeInfo info)
            : base(name, info)
        {
            m_NodeType = TreeNodeTypes.Template;
            m_State = new NodeState(info);
        }

        #region TreeNodeBase Members

        internal override void Reset()
        {
        }

        internal override void CollectNodes(List<TreeNodeBase> nodeList, TreeNodeTypes nodeType)
        {
            if ((nodeType & TreeNodeTypes.Template) == TreeNodeTypes.Template)
            {
                nodeList.Add(this);
            }
        }

        internal override void SetChanged(bool changed, bool propagateDeep)
        {
            m_State.HasChanged = changed;
        }

        #endregion
    }
}
