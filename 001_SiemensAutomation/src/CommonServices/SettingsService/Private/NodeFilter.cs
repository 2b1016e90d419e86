/*
 * Filter that a node passes when its type and its scopes each share at least one bit with the
 * filter's NodeTypes and SettingScopes, and its state fits HasChanged and HasDefault.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    class NodeFilter : ISettingServiceNodeFilter
    {
        #region Nested Nodetype Filter
        internal TreeNodeTypes NodeTypes
        {
            get { return m_NodeTypes; }
            set { m_NodeTypes = value; }
        }

        TreeNodeTypes m_NodeTypes = TreeNodeTypes.Any;
        #endregion

        #region Nested SettingScope Filter
        internal TreeSettingScopes SettingScopes
        {
            get { return m_SettingScopes; }
            set { m_SettingScopes = value; }
        }

        TreeSettingScopes m_SettingScopes = TreeSettingScopes.Any;
        bool m_HasChanged;
        bool m_HasDefault = true;

        #endregion

        /// <summary>
        /// Setting HasChanged keeps only changed nodes; clearing HasDefault drops nodes whose state
        /// has defaults. With the initial values, false and true, both state checks pass for every
        /// node.
        /// </summary>
        private bool CompliesWithFilter(TreeNodeBase node)
        {
            if ( (node.NodeType & m_NodeTypes) != 0
                && (node.Info.Scopes & m_SettingScopes) !=  0
                && (!node.State.HasDefault || m_HasDefault)
                && (node.State.HasChanged || ! m_HasChanged)
                )
                return true;

            return false;
        }

        internal bool HasChanged
        {
            get { return m_HasChanged; }
            set { m_HasChanged = value; }
        }

        internal bool HasDefault
        {
            get { return m_HasDefault; }
            set { m_HasDefault = value; }
        }

        #region ISettingServiceNodeFilter Members

        bool ISettingServiceNodeFilter.SelectNode(TreeNodeBase treeNodeToBeSelected)
        {
            return CompliesWithFilter(treeNodeToBeSelected);
        }

        #endregion
    }
}
