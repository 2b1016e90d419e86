using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.SettingsService.Persistence;

namespace Siemens.Automation.CommonServices.SettingsService.Private.Persistence
{
    /// <summary>
    /// Creates the persistence of the user settings of a working context: the settings file of
    /// the current user in the user's application data folder, and the settings file that all
    /// users share in the common application data folder.
    /// </summary>
    internal sealed class UserSettingsPersistenceProviderFactory
    {
        internal const string SettingsFolderName = "Settings";
        internal const string UserSettingsFileName = "UserSettings.xml";
        internal const string AllUsersSettingsFileName = "AllUsersSettings.xml";

        private readonly IWorkingContext m_WorkingContext;

        internal UserSettingsPersistenceProviderFactory(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            m_WorkingContext = workingContext;
        }

        internal IUserSettingsPersistenceProvider Create()
        {
            return new UserSettingsPersistenceProvider(
                new UserSettingsFilePersistence(Path.Combine(Path.Combine(PlatformEnvironment.CurrentUserApplicationDataPath, SettingsFolderName), UserSettingsFileName)),
                new UserSettingsFilePersistence(Path.Combine(Path.Combine(PlatformEnvironment.CommonApplicationDataPath, SettingsFolderName), AllUsersSettingsFileName)));
        }
    }
}
