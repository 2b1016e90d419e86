/*
 * Creates a settings data writer bound to the given SettingTree.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal interface ISettingsDataWriterFactory
    {
        ISettingsDataWriter CreateSettingsDataWriter(SettingTree settingsTree);
    }
}
