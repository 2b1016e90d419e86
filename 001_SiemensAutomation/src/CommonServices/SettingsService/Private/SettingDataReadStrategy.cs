namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Indicates what should happen if the tree node already exists in the SettingTree that is being read into.
    /// </summary>
    internal enum SettingDataReadStrategy
    {
        /// <summary>
        /// Default value, meaning no strategy has been chosen.
        /// </summary>
        None,
        
        /// <summary>
        /// Clear the setting tree before reading and keep no backup.
        /// </summary>
        Strict,

        /// <summary>
        /// Any settings in already existing nodes are not read if the value is different.
        /// </summary>
        Overwrite,

        /// <summary>
        /// View documentation of SettingTree.Merge()
        /// </summary>
        Force,

        /// <summary>
        /// Member without its own documentation; keep its position, since members are numbered
        /// implicitly from None = 0.
        /// </summary>
        Reload
    }
}
