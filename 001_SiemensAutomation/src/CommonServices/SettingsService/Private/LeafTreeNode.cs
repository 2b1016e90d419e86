/*
 * Terminal node of the settings tree: it exposes its node info as a setting, matches a lookup only
 * when the path ends on it, and rejects extension and insertion with SettingsTreeException.
 */
using System.Linq;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal abstract class LeafTreeNode : TreeNodeBase
    {
        internal ISettingInfo SettingInfo
        {
            get
            {
                // Assumes m_Info implements ISettingInfo; otherwise this getter throws
                // InvalidCastException.
                return (ISettingInfo)m_Info;
            }
        }

        protected LeafTreeNode(string name, NodeInfo nodeInfo) : base(name, nodeInfo) { }

        internal override void Extend(TreeNodeBase other)
        {
            // don't allow extending leaf
            throw new SettingsTreeException(
                string.Format(
                "Duplicate settings are not allowed. The setting or template \"{0}\" is already defined in another meta file. Please give each setting a unique name",
                Id));
        }

        internal override TreeNodeBase Lookup(string[] path, int index)
        {
            TreeNodeBase result = null;
            // A leaf has no children, so for path {"A","B"} index 2 returns this node, index 1
            // returns null.
            if (index == path.Length)
            {
                result = this;
            }
            return result;
        }

        internal override void Insert(string[] path, int index, TreeNodeBase node)
        {
            // can't insert on leaf
            throw new SettingsTreeException("Cannot insert on leaf node.");
        }

    }
}
