using Siemens.Automation.CommonServices.SettingsService.Private;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// ISettingsPersistence represents the SettingsService to application level connection.
    /// </summary>
    [InternalUse]
    internal interface ISettingsPersistence
    {
        /// <summary>
        /// Reads the persisted user level settings.
        /// </summary>
        void ReadSettings();

        /// <summary>
        /// Flushes user level settings to the outside world.
        /// </summary>
        void FlushSettings();

        /// <summary>
        /// Exports settings to the given file path.
        /// </summary>
        /// <param name="filepath">The target file.</param>
        /// <param name="settingServiceNodeFilter">Specifies subset of NodeServices to be exported.</param>
        void ExportSettingsToFile(string filepath, ISettingServiceNodeFilter settingServiceNodeFilter);
    }
}
