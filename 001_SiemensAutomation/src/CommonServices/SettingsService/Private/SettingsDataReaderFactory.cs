/*
 * Hands out a SettingsData over the given tree, with explicit appending off, as its reader.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal class SettingsDataReaderFactory : ISettingsDataReaderFactory
    {
        ISettingsDataReader ISettingsDataReaderFactory.CreateSettingsDataReader(SettingTree settingsTree)
        {
            return new SettingsData(settingsTree);
        }
    }
}
