using System;
using System.IO;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.CommonServices.SettingsService.Persistence;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// The settings file writer. 
    /// Flushes the settings to the user settings file.
    /// </summary>
    internal class SettingsDataWriter
    {
        private readonly IUserSettingsPersistence m_UserSettingsPersistence;
        private readonly ISettingsDataWriter  m_SettingsDataWriter;

        #region Init

        internal SettingsDataWriter(SettingTree currentSettingsTree, IUserSettingsPersistence userSettingsPersistence)
        {
            m_UserSettingsPersistence = userSettingsPersistence;
            m_SettingsDataWriter = new SettingsData(currentSettingsTree);
        }

        #endregion Init

        #region Public

        /// <summary>
        /// Flush Settings to file.
        /// </summary>
        /// <remarks>
        /// File format --> XML
        /// </remarks>
        internal void FlushSettingsFile(ISettingServiceNodeFilter nodeFilter)
        {
            // Values already stored and then imported are merged first with Overwrite, so unsaved
            // in-memory edits win over both before saving.
            SettingsMetaReaderWrapper reader;
            reader = new SettingsMetaReaderWrapper(m_SettingsDataWriter.SettingTreeInstance);
            reader.ReadSettingsIfAvailable(m_UserSettingsPersistence, SettingDataReadStrategy.Overwrite);

            try
            {
                reader.ReadImportedSettings(ExportImportSettingsFileHandler.GetRenamedManualImportSettingsFileName(), SettingDataReadStrategy.Overwrite); // read the settings imported from the (manually imported) AIS-IS user backup file
            }
            catch (Exception e) when (e is IOException || e is SettingsMetaException)
            {
                // Exception (Manual Import) is already handled when command is executed
                return;
            }

            using (var settingsStream = new MemoryStream())
            {
                try
                {
                    m_SettingsDataWriter.FlushSettingsToStream(settingsStream, nodeFilter);
                }
                catch (Exception e) when (e is IOException || e is SettingsMetaException)
                {
                    // Nothing is written if building the XML fails, so the stored file is never
                    // truncated.
                    return;
                }

                try
                {
                    // An access failure on write is swallowed; the settings stay only in memory.
                    m_UserSettingsPersistence.Write(settingsStream);
                }
                catch (UserSettingsPersistenceAccessFailedException)
                {
                }
            }
        }

        /// <summary>
        /// Deletes the renamed (manual import) backup file (once the settings file is saved)
        /// </summary>
        internal void DeleteRenamedManualImportSettingsFile()
        {
            try
            {
                ExportImportSettingsFileHandler.DeleteRenamedManualImportSettingsFileFromImportDirectory();
            }
            catch (System.IO.IOException)
            {
            }
        }
        #endregion Public
    }
}
