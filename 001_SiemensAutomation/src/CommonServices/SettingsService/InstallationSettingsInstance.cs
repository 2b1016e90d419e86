/*
 * Builds the installation settings tree once, when the object is constructed, and answers lookups
 * against it. The constructor first reads the setting metadata into a tree. It then applies
 * environment settings to that tree, and then every XML file in the installation's Settings
 * folder, so each step works on the tree the earlier ones filled. The public methods only look
 * values up in it.
 */
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.CommonServices.SettingsService.Private;
using System;
using System.IO;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// Represents the installation settings instance that holds the settings
    /// </summary>
    internal class InstallationSettingsInstance : IInstallationSettings
    {
        private readonly SettingTree m_InstallationSettings;

        internal InstallationSettingsInstance()
        {
            SettingsMetaReader settingsMetaReader = new SettingsMetaReader(SettingInstallationStrategy.PlainInstallationSettings);
            m_InstallationSettings = settingsMetaReader.ReadMeta();

            ReadEnvironmentSettings();
            ReadInstallationSettings();
        }

        #region IInstallationSettings Implementation

        /// <summary>
        /// Checks whether a particular setting exits
        /// </summary>
        public bool SettingExists(string settingId)
        {
            // A lookup that finds nothing, or finds a node that is not a SettingTreeNode, counts
            // as absent, so ids of non-setting entries return false.
            return m_InstallationSettings.Lookup(settingId) is SettingTreeNode;
        }
        /// <summary>
        /// Gets the specific setting from the installation
        /// </summary>
        public TSettingValue GetValue<TSettingValue>(string settingId)
        {
            SettingTreeNode setting = m_InstallationSettings.Lookup(settingId) as SettingTreeNode;
            // Missing ids throw instead of yielding a default, so callers unsure of an id should
            // call SettingExists first.
            if (setting == null)
            {
                throw new SettingsServiceException(string.Format(
                    "The SettingId '{0}' could not be found.", settingId));
            }
            return setting.SettingState.GetValue<TSettingValue>();
        }
        #endregion

        #region Private Methods

        private void ReadEnvironmentSettings()
        {
            SettingsEnvironmentReader settingsEnvironmentReader = new SettingsEnvironmentReader(m_InstallationSettings);

            settingsEnvironmentReader.ReadEnvironmentSettings();
        }

        private void ReadInstallationSettings()
        {
            // One reader is shared by all files, so every file is read into the same tree.
            SettingsDataReader settingsReader = new SettingsDataReader(m_InstallationSettings, false);

            FilePath settingsFilePath = FilePath.CreateFilePath(FileServiceStrategy.Installation, "Settings");
            foreach (FilePath filePath in FileServiceFacade.FileService.GetFiles(settingsFilePath, "*.xml"))
            {
                try
                {
                    using (Stream streamDataSource = FileServiceFacade.FileService.ReadFile(filePath))
                    {
                        settingsReader.ReadSettings(streamDataSource, SettingDataReadStrategy.Strict);
                    }
                }
                catch (Exception ex)
                {
                    // The first unreadable file ends the loop and, because this runs from the
                    // constructor, the whole instance creation fails; the message carries the file
                    // path and the original error is kept as the inner exception.
                    throw new SettingsMetaException(string.Format("Could not read file: {0}", filePath), ex);
                }
            }

        }
        #endregion
    }
}
