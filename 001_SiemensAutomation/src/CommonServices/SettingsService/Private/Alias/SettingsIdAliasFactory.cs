/*
 * Builds the lookup from setting ids to alias ids that the settings alias adapter uses. A fixed
 * set of pairs is always added first, followed by any extra items passed to the constructor, in
 * their enumeration order. Each key is an original setting id and each value is the id of the
 * setting read in its place when that setting exists.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private.Alias
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    internal class SettingsIdAliasFactory
    {
        /// <summary>
        /// Extra pairs are copied in at construction; later changes to the source sequence do not
        /// affect them.
        /// </summary>
        private readonly ICollection<SettingsIdAliasItem> m_AliasItems = new Collection<SettingsIdAliasItem>();

        internal SettingsIdAliasFactory()
        {
        }

        /// <summary>
        /// A null sequence throws NullReferenceException in the foreach; otherwise items are copied
        /// one by one so the factory keeps its own list.
        /// </summary>
        internal SettingsIdAliasFactory(IEnumerable<SettingsIdAliasItem> items)
        {
            foreach (SettingsIdAliasItem settingsIdAliasItem in items)
            {
                this.m_AliasItems.Add(settingsIdAliasItem);
            }
        }

        /// <summary>
        /// Returns a new dictionary on every call, so callers may change it without affecting later
        /// calls. Dictionary.Add throws ArgumentException on a duplicate key: an extra item whose
        /// SettingsId equals a fixed key, or two extra items with the same SettingsId, makes the
        /// call fail rather than overwrite.
        /// </summary>
        internal IDictionary<string, string> CreateSettingsIdAliasCollection()
        {
            var pairs = new Dictionary<string, string>();

            // Fixed pairs; each left-hand id is what callers ask for and each right-hand id is the
            // alias consulted first.
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableCatalogPanel", "Hwcn/EditorSettings/Checkbox/DisableCatalog");
            pairs.Add("Hwcn/EditorSettings/Checkbox/EnableCatalogHighlightingPackageVersionErrors",
                "Hwcn/EditorSettings/Checkbox/EnableCatalogProductVersionCheck");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableGraphicalDeviceViewId", "Hwcn/EditorSettings/Checkbox/GraphicalDeviceViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableDeviceViewTableId", "Hwcn/EditorSettings/Checkbox/DeviceViewTableId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableGraphicalNetViewId", "Hwcn/EditorSettings/Checkbox/GraphicalNetViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableConnectionViewId", "Hwcn/EditorSettings/Checkbox/ConnectionViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableDDETableViewId", "Hwcn/EditorSettings/Checkbox/DDETableViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableLinkViewId", "Hwcn/EditorSettings/Checkbox/LinkViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableNetViewTableId", "Hwcn/EditorSettings/Checkbox/NetViewTableId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableGraphicalTopologicalViewId",
                "Hwcn/EditorSettings/Checkbox/GraphicalTopologicalViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableTopologicalViewTableId",
                "Hwcn/EditorSettings/Checkbox/TopologicalViewTableId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/DisableVpnViewId", "Hwcn/EditorSettings/Checkbox/VpnViewId_CheckValue");
            pairs.Add("Hwcn/EditorSettings/Checkbox/EnableTopologicalEditor", "Hwcn/EditorSettings/Checkbox/EnableTopologicalView");
            pairs.Add("Hwcn/EditorSettings/Checkbox/EnableTopoScanSimulator", "Hwcn/EditorSettings/Checkbox/UseTopologySimulator");
            pairs.Add("Hwcn/EditorSettings/Checkbox/EnableClassicTopologicalDetectionTrace",
                "Hwcn/EditorSettings/Checkbox/EnableTopologicalDetectionTrace");
            pairs.Add("Hwcn/EditorSettings/Checkbox/EnableExtendedCatalogFunctions",
                "Hwcn/EditorSettings/Checkbox/EnableCatalogTestFunctions");

            pairs.Add("BusinessLogic/ClockSync/LogPathClockSync", "BusinessLogic/ClockSync/ClockSyncTracePath");

            // Example: a GetValue request for Basics/SystemData/EnableInconsistentCompile is
            // answered from Basics/SystemData/CompileIfNotConsistent when that setting exists.
            pairs.Add("Basics/SystemData/EnableInconsistentCompile", "Basics/SystemData/CompileIfNotConsistent");
            pairs.Add("Basics/SystemData/IgnoreResultOfConsistencyCheck", "Basics/SystemData/IgnoreConsistencyCheck");
            pairs.Add("Basics/SystemData/DisableAutomaticCompileBeforDownload",
                "Basics/SystemData/TurnOffCompileBeforeDownload");
            pairs.Add("Basics/SystemData/EnableS7PlusDownloadTracing", "Basics/SystemData/TraceS7PlusDownload");
            pairs.Add("Basics/SystemData/IgnoreResultOfCompileErrors", "Basics/SystemData/IgnoreCompileErrors");
            pairs.Add("Basics/SystemData/DisableProjectInformationCompile", "Basics/SystemData/SkipProjectInformation");
            pairs.Add("Basics/SystemData/DisableCompressingProjectInformation",
                "Basics/SystemData/UncompressedProjectInformation");
            pairs.Add("Basics/SystemData/DisableOnlineOfflineCompare", "Basics/SystemData/DontCompareOnlineOffline");
            pairs.Add("Basics/SystemData/LogPathSystemDataLogging", "Basics/SystemData/System_Data_Logging");

            pairs.Add("Hwcn/Hmi/Test/DisableHmiInstallationCheck", "Hwcn/Hmi/Test/SkipCheckForHmiInstallation");

            // Extra items are added after the fixed ones, so a clash with a fixed key throws here.
            foreach (SettingsIdAliasItem settingsIdAliasItem in this.m_AliasItems)
            {
                pairs.Add(settingsIdAliasItem.SettingsId, settingsIdAliasItem.SettingsIdAlias);
            }

            return pairs;
        }
    }
}
