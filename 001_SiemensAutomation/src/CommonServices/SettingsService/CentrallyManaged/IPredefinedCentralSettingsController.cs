/*
 * Contract for checking that a predefined central settings path is valid and reading the
 * predefined central settings.
 */
namespace Siemens.Automation.CommonServices.SettingsService.CentrallyManaged
{
    interface IPredefinedCentralSettingsController
    {
        bool IsValidPathDefined();
        void ReadPredefinedCentralSettings();
    }
}
