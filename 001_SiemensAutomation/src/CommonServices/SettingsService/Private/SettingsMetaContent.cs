/*
 * Holds the root navigation node of settings metadata, so that metadata content from several
 * sources can be merged into one tree through Extend.
 */
using Siemens.Automation.Basics.MetaService.MetaReading;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class SettingsMetaContent : IServiceMetaContent
    {
        private NavigationTreeNode m_RootNode = new NavigationTreeNode("", new NodeInfo("", "", TreeSettingScopes.None, true));
        internal NavigationTreeNode RootNode 
        { 
            get { return m_RootNode; } 
        }

        internal SettingsMetaContent(NavigationTreeNode rootNode)
        {
            m_RootNode = rootNode;
        }

        public void Extend(IServiceMetaContent other, bool allowReplace)
        {
            // The cast throws InvalidCastException when other is not a SettingsMetaContent; the
            // other root's nodes are merged into this root by NavigationTreeNode.Extend.
            SettingsMetaContent settingsMetaContent = (SettingsMetaContent)other;
            m_RootNode.Extend(settingsMetaContent.m_RootNode);
        }
    }
}
