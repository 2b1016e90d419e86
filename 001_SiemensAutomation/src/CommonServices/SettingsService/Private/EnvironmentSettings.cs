/*
 * Holds fixed setting identifiers and names, where each identifier is a slash-separated path whose
 * last segment equals its name constant. For example, 'Installation/Process/IsWow64' ends in
 * 'IsWow64'.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    static class EnvironmentSettings
    {
        internal const string IsWow64ProcessId = @"Installation/Process/IsWow64";
        internal const string IsWow64ProcessName = "IsWow64";

        internal const string DefaultProjectPathId = @"_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY";
        internal const string DefaultProjectPathName = "DEFAULT_PROJECT_DIRECTORY";
        internal const string DefaultProjectPathDeployment = "AutomationProjectsDefaultFolder";
    }
}
