/*
 * Exposes the service's SettingTree and returns a SettingTree for a given file path.
 */
using Siemens.Automation.CommonServices.SettingsService.Private;

namespace Siemens.Automation.CommonServices.SettingsService.Tooling
{
    internal interface ISettingsServiceToolingExtension
    {
        SettingTree SettingTree { get; }

        SettingTree GetSettingTree(string filePath);
    }
}
