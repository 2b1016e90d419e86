using System;
using System.Linq;
using Siemens.Automation.CommonServices.SettingsService.Private;

namespace Siemens.Automation.CommonServices.SettingsService.CentrallyManaged
{
    /// <summary>
    /// Reads the centrally managed settings from the predefined location that the corporate
    /// settings name: the file is copied to the local copy in the user's settings folder and
    /// read from there.
    /// </summary>
    internal sealed class PredefinedCentralSettingsController : IPredefinedCentralSettingsController
    {
        private readonly ISettingsService m_SettingsService;
        private readonly SettingMeta m_SettingsMeta;
        private readonly IImportSettingsLogMessageService m_ImportSettingsLogMessageService;

        internal PredefinedCentralSettingsController(ISettingsService settingsService, SettingMeta settingsMeta, IImportSettingsLogMessageService importSettingsLogMessageService)
        {
            if (settingsService == null)
            {
                throw new ArgumentNullException(nameof(settingsService));
            }
            if (settingsMeta == null)
            {
                throw new ArgumentNullException(nameof(settingsMeta));
            }

            m_SettingsService = settingsService;
            m_SettingsMeta = settingsMeta;
            m_ImportSettingsLogMessageService = importSettingsLogMessageService;
        }

        /// <summary>
        /// Whether the predefined path list names a settings file that exists.
        /// </summary>
        public bool IsValidPathDefined()
        {
            return GetPredefinedPath() != null;
        }

        /// <summary>
        /// When the predefined location is the selected source of the centrally managed settings,
        /// its file replaces the local copy, which is then read.
        /// </summary>
        public void ReadPredefinedCentralSettings()
        {
            var path = GetPredefinedPath();
            if (path == null || !IsPredefinedSourceSelected())
            {
                return;
            }

            ExportImportSettingsFileHandler.CreateLocalCopyOfCentrallyManagedSettingsDirectorytIfNotExits();
            ExportImportSettingsFileHandler.CopyPredefinedCmsFiletoLocalCopy(path);
            m_SettingsMeta.ReadLocalCopyOfPredefinedCms(path, m_ImportSettingsLogMessageService);
        }

        private bool IsPredefinedSourceSelected()
        {
            return m_SettingsService.SettingExists(ExportImportSettingsEnvironment.CentrallyManagedSettingsStorageLocationSourceSettingId)
                   && (CentrallyManagedSettingsLocationSource)m_SettingsService.GetValue<int>(ExportImportSettingsEnvironment.CentrallyManagedSettingsStorageLocationSourceSettingId)
                   == CentrallyManagedSettingsLocationSource.Predefined;
        }

        private string GetPredefinedPath()
        {
            if (!m_SettingsService.SettingExists(ExportImportSettingsEnvironment.PredefinedCentrallyManagedSettingsPathList))
            {
                return null;
            }

            var paths = m_SettingsService.GetValue<string[]>(ExportImportSettingsEnvironment.PredefinedCentrallyManagedSettingsPathList);
            return paths?.FirstOrDefault(path => !string.IsNullOrWhiteSpace(path) && ExportImportSettingsFileHandler.FileExists(path));
        }
    }
}
