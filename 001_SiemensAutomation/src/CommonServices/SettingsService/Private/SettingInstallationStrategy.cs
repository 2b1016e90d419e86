/*
 * Two choices for how installation settings are applied: merged or plain.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    enum SettingInstallationStrategy
    {
        MergeInstallationSettings,
        PlainInstallationSettings
    }
}
