namespace Siemens.Automation.CommonServices.SettingsService.Private
{
  using System.IO;
  using System.Xml;
  using Siemens.Automation.CommonTrace;
  using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

  /// <summary>
  /// Class to import meta settings data.
  /// </summary>
  internal class SettingMetaImport : SettingsDataBase
  {
    private readonly ITrace m_STracer = TraceManager.Instance.CreateTracer("Siemens.Automation.CommonServices.SettingsService");

    /// <summary>
    /// Creates a new instance of <see cref="SettingMetaImport"/>.
    /// </summary>
    /// <param name="currentSettingTree"><see cref="SettingTree"/> to import the settings into.</param>
    internal SettingMetaImport(SettingTree currentSettingTree)
      : base(currentSettingTree)
    {
    }

    /// <summary>
    /// Impoert a <see cref="SettingTree"/> from a stream.
    /// </summary>
    /// <param name="settingStream">Stream containing the Meta-Settings.</param>
    /// <returns>New instance of the <see cref="SettingTree"/>.</returns>
    internal SettingTree ImportSettingTree(Stream settingStream)
    {
      if (m_STracer.IsDebugAllowed)
      {
        m_STracer.Debug(
          "SettingsMetaImport->ImportSettingTree(Stream settingStream)",
            "### SettingsService #### Background: Import SettingService SnapShot.");
      }

      // The reader is disposed after the tree is read; the caller's stream itself may be closed
      // with it, depending on the reader settings.
      using (var reader = XmlReader.Create(settingStream))
      {
        // Overwrite updates a value only when the node has not changed locally, so local edits
        // survive the import.
        ReadSettingTreeFromXml(reader, SettingDataReadStrategy.Overwrite);
      }

      if (m_STracer.IsDebugAllowed)
      {
        m_STracer.Debug(
          "SettingsMetaImport->ImportSettingTree(Stream settingStream)",
          "### SettingsService #### Background: Import of Settings SnapShot has finished.");
      }

      // The same tree passed to the constructor is returned, now filled with the imported values.
      return SettingTreeInstance;
    }
  }
}
