using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// ISettingState provides access to information about the state of a setting.
    /// </summary>
    [PublicUse]
    public interface ISettingState
    {
        /// <summary>
        /// Whether the setting has a default value.
        /// </summary>
        bool HasDefault { get; }

        /// <summary>
        /// Whether the value differs from its default value.
        /// </summary>
        bool HasChanged { get; }

        /// <summary>
        /// The setting's actual value. In the case the setting is inactive due 
        /// to its scope, the (virtual) setting value provided by the preceding
        /// application level group is returned.
        /// </summary>
        SettingValueT GetValue<SettingValueT>();
    }
}
