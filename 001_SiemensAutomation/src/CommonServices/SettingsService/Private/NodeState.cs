namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// State of a tree node: whether it changed since it was read and whether it holds its default
    /// value. The state of a setting also holds its value, so a copy of it is a snapshot for the
    /// setting changed events.
    /// </summary>
    internal sealed class NodeState : ISettingState
    {
        private readonly NodeInfo m_Info;
        private bool m_HasChanged;
        private bool m_HasDefault = true;
        private object m_Value;

        internal NodeState(NodeInfo info)
        {
            m_Info = info;
        }

        internal NodeState(NodeInfo info, object value, bool hasDefault, bool hasChanged)
        {
            m_Info = info;
            m_Value = value;
            m_HasDefault = hasDefault;
            m_HasChanged = hasChanged;
        }

        internal NodeInfo Info
        {
            get { return m_Info; }
        }

        internal object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public bool HasChanged
        {
            get { return m_HasChanged; }
            internal set { m_HasChanged = value; }
        }

        public bool HasDefault
        {
            get { return m_HasDefault; }
            internal set { m_HasDefault = value; }
        }

        public SettingValueT GetValue<SettingValueT>()
        {
            return (SettingValueT)m_Value;
        }

        /// <summary>
        /// A copy that keeps the current values when the node changes later.
        /// </summary>
        internal NodeState Clone()
        {
            return new NodeState(m_Info, m_Value, m_HasDefault, m_HasChanged);
        }
    }
}
