namespace Siemens.Automation.CommonServices.SettingsService.Private.Alias
{
  using System;

  /// <summary>
  /// Holds settings id alias settings.
  /// </summary>
  internal class SettingsIdAliasItem
  {
    #region Properties

    /// <summary>
    /// Gets the settings id.
    /// </summary>
    internal string SettingsId { get; private set; }

    /// <summary>
    /// Gets the settings id alias.
    /// </summary>
    internal string SettingsIdAlias { get; private set; }

    #endregion

    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="SettingsIdAliasItem"/> class.
    /// </summary>
    /// <param name="settingsId">The settings id.</param>
    /// <param name="settingsIdAlias">The settings id alias.</param>
    internal SettingsIdAliasItem(string settingsId, string settingsIdAlias)
    {
      // Both ids must be non-empty; an empty string is rejected with the same null-argument
      // exception as null.
      if (String.IsNullOrEmpty(settingsId))
      {
        throw new ArgumentNullException("settingsId");
      }

      if (String.IsNullOrEmpty(settingsIdAlias))
      {
        throw new ArgumentNullException("settingsIdAlias");
      }

      SettingsId = settingsId;
      SettingsIdAlias = settingsIdAlias;
    }
    #endregion
  }
}
