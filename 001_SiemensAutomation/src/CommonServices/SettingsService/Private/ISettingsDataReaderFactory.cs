/*
 * Creates a settings data reader bound to the given SettingTree.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal interface ISettingsDataReaderFactory
    {
        ISettingsDataReader CreateSettingsDataReader(SettingTree settingsTree);
    }
}
