/*
 * Holds the reset setting identifiers. ResetSettingsId equals ResetCommonSettingNodeId plus
 * '/Settings', so changing one of them means changing the other.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    static class ResetSettings
    {
        internal const string ResetCommonSettingNodeId = @"FrameApplication/Reset";
        internal const string ResetTemplateNodeId = @"Automation.FrameApplication.ResetSettings";
        internal const string ResetAllSettingId = "All";
        internal const string ResetSettingsId = @"FrameApplication/Reset/Settings";
    }
}
