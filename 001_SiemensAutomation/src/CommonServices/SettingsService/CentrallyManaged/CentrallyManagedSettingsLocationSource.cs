/*
 * Names the two sources a centrally managed settings location can come from, numbered from one so
 * the zero default matches neither.
 */
namespace Siemens.Automation.CommonServices.SettingsService.CentrallyManaged
{
    enum CentrallyManagedSettingsLocationSource
    {
        Predefined = 1,
        UserDefined
    }
}
