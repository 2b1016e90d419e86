/*
 * Contract with a single parameterless operation that imports corporate settings.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Corporate
{
    interface ICorporateSettings
    {
        void ImportCorporateSettings();
    }
}
