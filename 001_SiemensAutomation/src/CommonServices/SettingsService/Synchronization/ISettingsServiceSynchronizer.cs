using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService.Synchronization
{
    /// <summary>
    /// This interface provides methods used for synchronization of SettingsService.
    /// </summary>
    [Private]
    public interface ISettingsServiceSynchronizer
    {
        /// <summary>
        /// Imports SettingsService changes.
        /// </summary>
        /// <param name="settingUpdate">SettingsService updates.</param>
        void ImportSettingsServiceChanges(byte[] settingUpdate);
        /// <summary>
        /// Exports SettingsService changes.
        /// </summary>
        /// <returns>SettingsService updates or <c>null</c> if no SettingsService changes exist.</returns>
        byte[] ExportSettingsServiceChanges();
    }
}
