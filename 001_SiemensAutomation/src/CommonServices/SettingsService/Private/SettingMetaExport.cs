namespace Siemens.Automation.CommonServices.SettingsService.Private
{
  using System;
  using System.IO;
  using Siemens.Automation.CommonTrace;
  using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

  /// <summary>
  /// Export meta settings data from or to a stream containing xml.
  /// </summary>
  internal class SettingMetaExport : SettingsDataBase
  {
    private readonly ITrace m_STracer = TraceManager.Instance.CreateTracer("Siemens.Automation.CommonServices.SettingsService");

    /// <summary>
    /// Creates a new instance of <see cref="SettingMetaExport"/>.
    /// </summary>
    /// <param name="currentSettingTree"><see cref="SettingTree"/> containing the meta settings.</param>
    internal SettingMetaExport(SettingTree currentSettingTree)
      : base(currentSettingTree)
    {
    }

    /// <summary>
    /// Exports the settings tree into a xml as byte array.
    /// </summary>
    /// <returns>Byte array contains xml.</returns>
    internal byte[] ExportSettingsTree()
    {
      if (m_STracer.IsDebugAllowed)
      {
        m_STracer.Debug(
            "SettingsMetaExport->ExportSettingsTree(SettingTree currentSettingsTree)",
            "### SettingsService #### Foreground: Exporting tree into Stream.");
      }

      // Only user-scope settings without a default value are exported, so the snapshot holds just
      // values the user set.
      var nodeFilter = new NodeFilter { SettingScopes = TreeSettingScopes.User, HasDefault = false, NodeTypes = TreeNodeTypes.Setting };
      byte[] tempStream;

      using (var settingsStream = new MemoryStream())
      {
        // The temporary stream is turned into an array inside the using block because the stream
        // is closed afterwards.
        FlushSettingsToStream(settingsStream, nodeFilter);
        tempStream = settingsStream.ToArray();
      }

      // Exporting also increments the tree change counter, since writing the XML bumps it.
      if (m_STracer.IsDebugAllowed)
      {
        m_STracer.Debug(
            "SettingsMetaExport->ExportSettingsTree(SettingTree currentSettingsTree)",
            "### SettingsService #### Foreground: Export of Setting has finished.");
      }

      return tempStream;
    }
  }
}
