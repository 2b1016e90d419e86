using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// ISettingsInfo provides access to meta information about a setting.
    /// </summary>
    [PublicUse]
    public interface ISettingInfo
    {
        /// <summary>
        /// The ID of the setting.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The name of the setting.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The type of the setting, e.g. Integer, String, BindableString, MultiLanguageString.
        /// </summary>
        SettingType Type { get; }

        /// <summary>
        /// The corresponding managed type of the setting, e.g. int, string, IBindableString, MultiLanguageString.
        /// </summary>
        Type ClrType { get; }

        /// <summary>
        /// The scope that defines the level where settings can be defined (UserLevel or ApplicationLevel).
        /// </summary>
        SettingScope Scope { get; }

        /// <summary>
        /// Whether the setting could be changed by a user.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Whether the setting has a dynamic default value.
        /// </summary>
        bool IsDynamic { get; }

        /// <summary>
        /// Retrieves the default value of the setting.
        /// </summary>
        /// <returns>The default value of the setting.</returns>
        SettingValueT GetDefaultValue<SettingValueT>();

        /// <summary>
        /// States whether after a change of the setting, the settings file can be reloaded.<br/>
        /// It could happen that an older notepad instance does not update the settings. This
        /// setting needs to be marked with false to prevent a reload.
        /// </summary>
        bool IsReloadable { get; }
    }
}
