/*
 * Combines two setting states for an aliased setting: the default and changed flags come from the
 * original id's state, while GetValue reads from the alias's state.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private.Alias
{
    internal class SettingStateAliasAdapter : ISettingState
    {
        private readonly ISettingState m_SettingState;
        private readonly ISettingState m_SettingStateAlias;

        internal SettingStateAliasAdapter(ISettingState settingState, ISettingState settingStateAlias)
        {
            this.m_SettingState = settingState;
            this.m_SettingStateAlias = settingStateAlias;
        }

        bool ISettingState.HasDefault => this.m_SettingState.HasDefault;

        bool ISettingState.HasChanged => this.m_SettingState.HasChanged;

        SettingValueT ISettingState.GetValue<SettingValueT>()
        {
            return this.m_SettingStateAlias.GetValue<SettingValueT>();
        }
    }
}
