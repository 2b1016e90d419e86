/*
 * Internal contract that reports whether write permission exists for user settings.
 */
namespace Siemens.Automation.CommonServices.SettingsService
{
    internal interface IUserSettingsWritePermissionChecker
    {
        bool CheckIfWritePermissionExists();
    }
}
