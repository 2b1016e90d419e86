/*
 * Hands out a SettingsData over the given tree as its writer, with explicit appending off.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    class SettingsDataWriterFactory : ISettingsDataWriterFactory
    {
        ISettingsDataWriter ISettingsDataWriterFactory.CreateSettingsDataWriter(SettingTree settingsTree)
        {
            return new SettingsData(settingsTree);
        }
    }
}
