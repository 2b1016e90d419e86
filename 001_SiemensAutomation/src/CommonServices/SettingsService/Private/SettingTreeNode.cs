using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Leaf node that holds the value of one setting. Setting a value that differs from the
    /// current one raises the pre, changed and post events and updates the states up to the root.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Id}")]
    internal sealed class SettingTreeNode : LeafTreeNode
    {
        internal event EventHandler<SettingChangedEventArgs> PreSettingChanged;
        internal event EventHandler<SettingChangedEventArgs> SettingChanged;
        internal event EventHandler<SettingChangedEventArgs> PostSettingChanged;

        internal SettingTreeNode(string name, NodeInfo info)
            : base(name, info)
        {
            m_NodeType = TreeNodeTypes.Setting;
            m_State = new NodeState(info, SettingInfo.GetDefaultValue<object>(), true, false);
        }

        /// <summary>
        /// The state of the setting, with its current value.
        /// </summary>
        internal ISettingState SettingState
        {
            get { return m_State; }
        }

        /// <summary>
        /// The template info of a setting created from a template; null for a static setting.
        /// </summary>
        internal ISettingInfo TemplateInfo
        {
            get
            {
                DynamicSettingInfo dynamicInfo = m_Info as DynamicSettingInfo;
                return dynamicInfo != null ? dynamicInfo.TemplateInfo : null;
            }
        }

        /// <summary>
        /// The value of the setting. The value must be of the setting's type.
        /// </summary>
        internal object Value
        {
            get { return m_State.Value; }
            set
            {
                ISettingInfo info = SettingInfo;
                if (SettingValue.IsSettingEqual(info.Type, m_State.Value, value))
                {
                    return;
                }
                object defaultValue = info.GetDefaultValue<object>();
                bool hasDefault = defaultValue != null && SettingValue.IsSettingEqual(info.Type, defaultValue, value);
                NodeState newState = new NodeState(m_Info, value, hasDefault, true);
                SettingChangedEventArgs args = new SettingChangedEventArgs(info, m_State.Clone(), newState);

                EventHandler<SettingChangedEventArgs> preHandler = PreSettingChanged;
                if (preHandler != null)
                {
                    preHandler(this, args);
                }

                m_State.Value = value;
                m_State.HasDefault = hasDefault;
                m_State.HasChanged = true;
                NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;
                if (parentNode != null)
                {
                    parentNode.UpdateState(this);
                }

                EventHandler<SettingChangedEventArgs> handler = SettingChanged;
                if (handler != null)
                {
                    handler(this, args);
                }
                EventHandler<SettingChangedEventArgs> postHandler = PostSettingChanged;
                if (postHandler != null)
                {
                    postHandler(this, args);
                }
            }
        }

        #region TreeNodeBase Members

        internal override void Reset()
        {
            Value = SettingInfo.GetDefaultValue<object>();
        }

        internal override void CollectNodes(List<TreeNodeBase> nodeList, TreeNodeTypes nodeType)
        {
            if ((nodeType & TreeNodeTypes.Setting) == TreeNodeTypes.Setting)
            {
                nodeList.Add(this);
            }
        }

        internal override void SetChanged(bool changed, bool propagateDeep)
        {
            m_State.HasChanged = changed;
            NavigationTreeNode parentNode = m_Parent as NavigationTreeNode;
            if (parentNode != null)
            {
                parentNode.SetChanged(changed, false);
            }
        }

        #endregion
    }
}
