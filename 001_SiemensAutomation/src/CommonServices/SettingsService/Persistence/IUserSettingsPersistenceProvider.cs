using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService.Persistence
{
    /// <summary>
    /// This interface describes the SettingsService user settings persistence provider.
    /// </summary>
    [PublicImplements]
    public interface IUserSettingsPersistenceProvider
    {
        /// <summary>
        /// Return settings file for the current user
        /// </summary>
        /// <return>Settings file instance for the current user</return>
        IUserSettingsPersistence UserSettings { get; }

        /// <summary>
        /// Return settings file for the all users
        /// </summary>
        /// <return>Settings file instance.</return>
        IUserSettingsPersistence AllUserSettings { get; }
    }
}
