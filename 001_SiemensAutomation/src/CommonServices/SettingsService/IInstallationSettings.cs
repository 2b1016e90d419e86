namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// IInstallationSettings provides access to so called installation settings.<br/>
    /// Installation settings are read-only values that refer to configurations only available to the SettingsService.<br/>
    /// Installation settings typically represent floors of the settings hierarchy. That means how the other (user) settings are defined in terms of ShadowLevel, SettingScoping and ScopeLevel.
    /// </summary>
    interface IInstallationSettings
    {
        /// <summary>
        /// Queries whether a setting with the given ID exists in the hierarchy of installation settings.
        /// </summary>
        /// <param name="settingId">To query setting.</param>
        /// <returns>Whether the setting with the given ID exists in the hierarchy of installation settings.</returns>
        bool SettingExists(string settingId);

        /// <summary>
        /// Returns the value of the installation settings that has been found in the hierarchical structure of installation settings.
        /// </summary>
        /// <typeparam name="TSettingValue">Expected type of the setting value.</typeparam>
        /// <param name="settingId">The ID of the setting to retrieve.</param>
        /// <returns>The value of the setting with the given ID, cast to the expected type.</returns>
        TSettingValue GetValue<TSettingValue>(string settingId);
    }
}
