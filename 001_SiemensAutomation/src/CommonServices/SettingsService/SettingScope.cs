/*
 * Public setting scopes with explicit values starting at zero, so default(SettingScope) is User.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    [PublicUse]
    public enum SettingScope
    {
        User = 0,
        Installation = 1,
        Environment = 2
    }
}
