namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Lets a writer choose which tree nodes are kept when settings are flushed.
    /// </summary>
    internal interface ISettingServiceNodeFilter
    {
        /// <summary>
        /// defines if a tree node should be serialized or not
        /// </summary>
        bool SelectNode(TreeNodeBase treeNodeToBeSelected);
    }
}
