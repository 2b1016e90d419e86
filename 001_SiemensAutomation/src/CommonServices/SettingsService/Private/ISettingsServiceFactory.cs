/*
 * Builds an ISettingsService around a supplied persistence provider, which gives access to
 * current-user and all-user settings storage.
 */
using Siemens.Automation.CommonServices.SettingsService.Persistence;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal interface ISettingsServiceFactory
    {
        ISettingsService CreateSettingsService(IUserSettingsPersistenceProvider userSettingPersistenceProvider);
    }
}
