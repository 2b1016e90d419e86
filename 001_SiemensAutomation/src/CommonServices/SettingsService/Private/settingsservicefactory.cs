/*
 * Builds the settings service. When BackgroundDetection reports that the application runs as a
 * background process, it creates SettingsServiceBackground, otherwise SettingsService, passing the
 * user persistence provider and null for both remaining arguments. It also creates installation
 * settings objects.
 */
using Siemens.Automation.CommonServices.ApplicationLifeCycle;
using Siemens.Automation.CommonServices.SettingsService.Persistence;
using Siemens.Automation.CommonServices.SettingsService.Private;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class SettingsServiceFactory : ISettingsServiceFactory
    {
        #region ISettingsServiceFactory Members

        ISettingsService ISettingsServiceFactory.CreateSettingsService(IUserSettingsPersistenceProvider userSettingPersistenceProvider)
        {
            ISettingsService settingsService;
            // The check runs on every call, so each service reflects the process mode at the
            // moment it is created.
            if (BackgroundDetection.Instance.IsApplicationRunnningAsBackgroundProcess)
            {
                settingsService = new SettingsServiceBackground(userSettingPersistenceProvider, null, null);
            }
            else
            {
                settingsService = new SettingsService(userSettingPersistenceProvider, null, null);
            }

            return settingsService;
        }
        #endregion

        internal static IInstallationSettings CreateInstallationSettingsService()
        {
            // Returns a new instance on each call; nothing is cached.
            return new InstallationSettingsInstance();
        }
    }
}
