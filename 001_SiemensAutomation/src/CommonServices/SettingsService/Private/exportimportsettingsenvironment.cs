/*
 * Central constants and file names are kept here for settings export and import. They include the
 * setting IDs for the centrally managed storage location and the manual-import flag, local file
 * names, and the export password handed out as a SecureString. Several static readonly names
 * append an extension read from an installation setting, so that lookup runs once, when the class
 * is first used, and the result stays fixed for the process. If the lookup throws, the type
 * initializer fails and every later use of the class throws TypeInitializationException.
 */
using System.Security;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    internal static class ExportImportSettingsEnvironment
    {
        internal const string DefaultCentrallyManagedSettingsStorageLocation= "General/Application/DefaultCentrallyManagedSettingsStorageLocation";
        internal const string CentrallyManagedSettingsStorageLocationSourceSettingId = "General/Application/CentrallyManagedSettingsStorageLocationSource";
        internal const string PredefinedCentrallyManagedSettingsPathList = "General/Application/Corporate/PredefinedCentrallyManagedSettingsPathList";
        internal const string CanUpdatePredefinedCentrallyManagedSettingsPath = "General/Application/Corporate/CanUpdatePredefinedCentrallyManagedSettingsPath";
        /// <summary>
        /// This is an installation setting ID, not an extension itself; the extension getter below
        /// reads the actual extension from it.
        /// </summary>
        private const string s_ExportImportSettingsZipFileExtension = "Installation/FileExtensions/ExportImportSettingsZipExtension";

        /// <summary>
        /// Is accessed by the CAAS which in turn is invoked by the TIA UI.
        /// </summary>
        internal const string SettingIdForManualImportTriggerDetection = "General/Application/ImportTriggered";

        internal const string MyImportedSettingsFile = "MyImportedSettingsFile.bak";


        #region Predefined Central Location Properties
        /// <summary>
        /// The per-user settings folder is placed under the current user's application data path.
        /// </summary>
        internal static readonly string ExportImportSettingDirectory = ExportImportSettingsFileHandler.ExportImportSettingFileService.CombinePath(PlatformEnvironment.CurrentUserApplicationDataPath, "Settings");

        internal static readonly string LocalCopyOfCentrallyManagedSettingsFileName = "LocalCopyOfCentrallyManagedSettingsFile" + GetCurrentTIAVersionSettingsFileExtension();

        internal static readonly string LocalCopyOfPredefinedCmsFileName = "LocalCopyOfPredefinedCmsFile" + GetCurrentTIAVersionSettingsFileExtension();

        internal const int DelayServiceInvocationRequestTimerDelay = 100;
        #endregion

        #region OwnerSetting Utility methods

        private const string s_ExportSettingsPassword = "<export-settings-password>";

        /// <summary>
        /// Gets the password from the password string and returns a SecureString
        /// out of the password text.
        /// </summary>
        internal static SecureString GetExportSettingPassword()
        {
            // Characters are appended one at a time, and the string is then made read-only, so
            // later attempts to modify it throw. Each call builds a new SecureString instance.
            SecureString securePasswordString = new SecureString();
            string password = s_ExportSettingsPassword;

            for (var i = 0; i < password.Length; ++i)
            {
                var singlechar = password[i];
                securePasswordString.AppendChar(singlechar);
            }
            securePasswordString.MakeReadOnly();

            return securePasswordString;
        }

        /// <summary>
        /// Determines whether the asynchronous import operation is pending or not.
        /// </summary>
        internal static bool IsManualImportPending(ISettingsService settingsService)
        {
           // The existence check runs first and && short-circuits, so a missing flag reads as
           // false. The call never reaches GetValue, which in SettingsServiceBase throws for an
           // unknown setting ID.
           return settingsService.SettingNodeExists(SettingIdForManualImportTriggerDetection)
               && settingsService.GetValue<bool>(SettingIdForManualImportTriggerDetection);
        }
        #endregion

        #region Version specific storage location methods
        internal static string GetCurrentTIAVersionExportSettingsFileName()
        {
            // Unlike the cached readonly names, this reads the extension again on every call.
            return "ExportSettingsFile" + GetCurrentTIAVersionSettingsFileExtension();
        }

        internal static string GetCurrentTIAVersionSettingsFileExtension()
        {
            return InstallationSettings.GetValue<string>(s_ExportImportSettingsZipFileExtension);
        }

        internal static readonly string ManualImportSettingsFileName = "ManualImportSettingsFile" + GetCurrentTIAVersionSettingsFileExtension();


        /// <summary>
        /// This name has a fixed extension and does not depend on the installation setting.
        /// </summary>
        internal static readonly string ExportSettingsDefaultFileName = "ExportSettingsFile.tps";
        #endregion Version specific storage location methods
    }
}
