using System;
using Siemens.Automation.CommonServices.SettingsService.Persistence;

namespace Siemens.Automation.CommonServices.SettingsService.Private.Persistence
{
    /// <summary>
    /// The persistence of the settings of the current user and of all users. It offers no
    /// further services (such as change notification) through <see cref="IServiceProvider"/>.
    /// </summary>
    internal sealed class UserSettingsPersistenceProvider : IUserSettingsPersistenceProvider, IServiceProvider
    {
        private readonly IUserSettingsPersistence m_UserSettings;
        private readonly IUserSettingsPersistence m_AllUserSettings;

        internal UserSettingsPersistenceProvider(IUserSettingsPersistence userSettings, IUserSettingsPersistence allUserSettings)
        {
            m_UserSettings = userSettings;
            m_AllUserSettings = allUserSettings;
        }

        public IUserSettingsPersistence UserSettings
        {
            get { return m_UserSettings; }
        }

        public IUserSettingsPersistence AllUserSettings
        {
            get { return m_AllUserSettings; }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }
    }
}
