namespace Siemens.Automation.CommonServices.SettingsService.Private.Alias
{
  using System;

  /// <summary>
  /// Adapter class allows separated meta and data ids.
  /// </summary>
  internal class SettingsInfoAliasAdapter : ISettingInfo
  {
    /// <summary>
    /// Supplies every property except the default value.
    /// </summary>
    private readonly ISettingInfo m_SettingInfo;
    /// <summary>
    /// Supplies only the default value, letting a setting keep its own id while reading defaults
    /// from another one.
    /// </summary>
    private readonly ISettingInfo m_SettingInfoAlias;

    #region Ctor

    /// <summary>
    /// Initializes a new instance of the SettingsInfoAliasAdapter class.
    /// </summary>
    /// <param name="settingInfo">Current setting info.</param>
    /// <param name="settingInfoAlias">Alias setting info.</param>
    internal SettingsInfoAliasAdapter(ISettingInfo settingInfo, ISettingInfo settingInfoAlias)
    {
      m_SettingInfo = settingInfo;
      m_SettingInfoAlias = settingInfoAlias;
    }
    #endregion

    /// <summary>
    /// Gets the id of the setting.
    /// </summary>
    string ISettingInfo.Id
    {
      get { return m_SettingInfo.Id; }
    }

    /// <summary>
    /// Gets the name of the setting.
    /// </summary>
    string ISettingInfo.Name
    {
      get { return m_SettingInfo.Name; }
    }

    /// <summary>
    /// Gets the type of the setting.
    /// </summary>
    SettingType ISettingInfo.Type
    {
      get { return m_SettingInfo.Type; }
    }

    /// <summary>
    /// Gets the clr type of the setting.
    /// </summary>
    System.Type ISettingInfo.ClrType
    {
      get { return m_SettingInfo.ClrType; }
    }

    /// <summary>
    /// Gets the scope of the setting.
    /// </summary>
    SettingScope ISettingInfo.Scope
    {
      get { return m_SettingInfo.Scope; }
    }

    /// <summary>
    /// Gets a value indicating whether this setting is read-only.
    /// </summary>
    bool ISettingInfo.IsReadOnly
    {
      get { return m_SettingInfo.IsReadOnly; }
    }

    /// <summary>
    /// Gets a value indicating whether the setting is dynamic.
    /// This means that the setting is based on a template setting of the same scope whose default value was changed. 
    /// </summary>
    bool ISettingInfo.IsDynamic
    {
      get { return m_SettingInfo.IsDynamic; }
    }

    bool ISettingInfo.IsReloadable
    {
      get { return m_SettingInfo.IsReloadable; }
    }

    /// <summary>
    /// Allows the access of the current setting default values.
    /// </summary>
    /// <returns>The connected setting value or null.</returns>
    SettingValueT ISettingInfo.GetDefaultValue<SettingValueT>()
    {
      // The default value comes from the alias, not from the setting whose id and type this
      // adapter reports.
      return m_SettingInfoAlias.GetDefaultValue<SettingValueT>();
    }
  }
}
