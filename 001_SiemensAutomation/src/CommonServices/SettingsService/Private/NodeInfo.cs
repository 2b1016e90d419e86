/*
 * Id, name, scopes and read-only flag of a tree node; only Scopes can change after construction.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class NodeInfo
    {
        private string m_Id;
        private string m_Name;
        private TreeSettingScopes m_Scopes;
        private bool m_IsReadOnly;

        internal NodeInfo(string id, string name, TreeSettingScopes scopes, bool isReadOnly)
        {
            m_Name = name;
            m_Id = id;
            m_Scopes = scopes;
            m_IsReadOnly = isReadOnly;
        }

        internal string Id
        {
            get { return m_Id; }
        }

        internal string Name
        {
            get { return m_Name; }
        }

        internal bool IsReadOnly
        {
            get { return m_IsReadOnly; }
        }

        internal TreeSettingScopes Scopes
        {
            get { return m_Scopes; }
            // Writable because NavigationTreeNode widens or recomputes its scopes from its
            // children as they are added and removed.
            set {m_Scopes = value; }
        }
    }
}
