namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// Path constants shared by reading and composing setting ids.
    /// </summary>
    static class StringConstants
    {
        /// <summary>
        /// Separator used to compose a complete node path from all NodeIds of its ancestor nodes.
        /// FYI: This separator/delimiter is also hardcoded in the build process MetaLibGen -
        /// there a change to '\'/"//" requires a MetaLib (e.g. all Root.cs) regeneration!
        /// Here is the right place for consideration of localized separators...
        /// </summary>
        internal const char SettingPathSeparatorChar = '/';

        /// <summary>
        /// The tree directory containing all settings and templates (and views) in the Meta directory.
        /// </summary>
        internal const string RelativeSettingMetaDir = "Settings";
    }
}
