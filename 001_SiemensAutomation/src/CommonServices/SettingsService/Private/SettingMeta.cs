/*
 * Builds the in-memory SettingTree and moves it between files. ReadAllSettings creates the tree
 * from the meta description and fills it from environment, installation, user and all-users
 * sources; the other read methods layer imported settings files onto that same tree through a
 * lazily created reader wrapper. ExportSettings writes the tree into a password-protected zip at a
 * chosen path, and FlushSettings writes the user and all-users scopes back to the persistence
 * provider's files. ReadAllSettings has to run first, because the wrapper and the writers all use
 * m_SettingsTree as it stands.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    #region Namespaces

    using System;
    using System.IO;

    using Siemens.Automation.Archiving;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.FileService;
    using Siemens.Automation.Basics.FileService.Robustness;
    using Siemens.Automation.CommonServices.SettingsService.Persistence;
    using Siemens.Automation.FileIO;

    #endregion

    /// <summary>
    /// This Class is Used to Read Settings for Installation Files, Environment and Users.
    /// It will Update the Setting Tree if Necessary.
    /// For Reading Installation Settings, a Setting Installation Strategy need to be Specified in the Meta file.
    /// This process can be extended for Protected Settings, Importing and Exporting Settings
    /// 
    /// </summary>
    internal class SettingMeta
    {
        #region Constants

        /// <summary>
        /// Compared in ExportSettings with the low 16 bits of an IOException's HResult, to tell a
        /// full disk apart from other write failures.
        /// </summary>
        private const uint s_DiskFullError = 112;
        /// <summary>
        /// Feedback service id set on every import success message this class queues.
        /// </summary>
        private const string s_SettingsFeedbackServiceId = "Siemens.Automation.FrameApplication.SettingsEditor.SettingsPages.ImportSettings";

        #endregion Constants

        #region Fields

        // the reference to the setting tree
        private readonly IUserSettingsPersistenceProvider m_UserSettingPersistenceProvider;
        /// <summary>
        /// Null until ReadAllSettings runs; every read, export and flush method works on this tree.
        /// </summary>
        private SettingTree m_SettingsTree;
        private SettingsMetaReaderWrapper m_SettingsMetaReaderWrapper;

        #endregion Fields



        #region Constructors

        public SettingMeta(IUserSettingsPersistenceProvider userSettingPersistenceProvider)
        {
            m_UserSettingPersistenceProvider = userSettingPersistenceProvider;
        }
        #endregion Constructors

        #region Properties
        private SettingsMetaReaderWrapper SettingsMetaReaderWrapper
        {
            get
            {
                // Built once, from whatever m_SettingsTree holds at first access, and then cached,
                // so ReadAllSettings must assign the tree before anything touches this property.
                return m_SettingsMetaReaderWrapper ?? (m_SettingsMetaReaderWrapper = new SettingsMetaReaderWrapper(m_SettingsTree));
            }
        }

        #endregion Properties

        #region Internal Methods

        internal SettingTree ReadAllSettings()
        {
            // The meta reader creates the tree; environment settings, installation files, the user
            // file and the all-users file are then read into it in that order.
            m_SettingsTree = new SettingsMetaReader(SettingInstallationStrategy.MergeInstallationSettings).ReadMeta();

            new SettingsEnvironmentReader(m_SettingsTree).ReadEnvironmentSettings();
            ReadInstallationSettings();
            // In a normal start-up this is the first access to SettingsMetaReaderWrapper, which
            // binds the cached wrapper to the tree just created.
            ReadUserSettings(SettingDataReadStrategy.Force);

			SettingsMetaReaderWrapper.ReadSettingsIfAvailable(m_UserSettingPersistenceProvider.AllUserSettings, SettingDataReadStrategy.Force);
            return m_SettingsTree;
        }

        internal void ReadUserSettings(SettingDataReadStrategy strategy)
        {
            // Passes the persistence provider's user settings location and the caller's strategy
            // to the wrapper, so this can be rerun after start-up with a strategy other than
            // Force.
            SettingsMetaReaderWrapper.ReadSettingsIfAvailable(m_UserSettingPersistenceProvider.UserSettings, strategy);
        }

        #region Export

        /// <summary>
        /// Exports the settings from SettingTree to a file on the given path
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="settingServiceNodeFilter"></param>
        internal void ExportSettings(string filePath, ISettingServiceNodeFilter settingServiceNodeFilter)
        {
            // Path checks run before the try, so their DriveNotFoundException or
            // FailedWritingSettingsDataException reaches the caller without the IOException
            // mapping below.
            var directoryPath = GetDirectoryPath(filePath);

            try
            {
                // Removes any earlier export at the same path before the new archive is created.
                ExportImportSettingsFileHandler.DeleteExportedSettingsFileIfExists(filePath);

                FileIO.IWriteableDirectory directory;
                // When the directory cannot be opened, an empty directory part or one equal to the
                // drive root from GetPathRoot means the drive itself is missing and
                // DriveNotFoundException is thrown; otherwise the directory is created and opened
                // again below.
                if (!FileIO.FileServiceFacade.UserFileService.TryGetDirectoryForWrite(directoryPath, out directory)
                    && directory == null)
                {
                    if (string.IsNullOrWhiteSpace(directoryPath) || Path.GetPathRoot(filePath) == directoryPath)
                    {
                        throw new Basics.DriveNotFoundException(
                          "Can't create '" + filePath
                          + "' to export the settings file. This may be due to unmapped drive.");
                    }
                    ExportImportSettingsFileHandler.CreateDirectory(directoryPath);
                }

                // Second attempt after the possible create; if it still fails, nothing is written
                // and no exception is raised.
                if (FileIO.FileServiceFacade.UserFileService.TryGetDirectoryForWrite(directoryPath, out directory))
                {
                    using (directory)
                    {
                        using (FileIO.IWriteableFile file = directory.CreateFile(
                            ExportImportSettingsFileHandler.ExportImportSettingFileService.GetFileName(
                                filePath)))
                        {
                            using (Stream fileStream = file.OpenWrite())
                            {
                                var archiveInfo = new @StreamBasedArchiveInfo(
                                    fileStream, ArchiveFormat.Zip)
                                {
                                    CompressionOption = CompressionOption.SplitCompressionHigh,
                                    Password = ExportImportSettingsEnvironment.GetExportSettingPassword()
                                };

                                // Zip options and password match those
                                // ExportImportSettingsFileHandler uses to read, so an exported
                                // file can later be imported again.
                                using (Archiving.IWriteableDirectory writeArchive = ArchivingServiceFacade.ArchivingService.CreateNew(
                                    archiveInfo))
                                {
                                    using (Archiving.IWriteableFile archivedFile = writeArchive.CreateFile(ExportImportSettingsEnvironment.ExportSettingsDefaultFileName))
                                    {
                                        using (Stream exportFileStream = archivedFile.OpenWrite())
                                        {
                                            // Filtered settings go into a memory buffer first and
                                            // are then copied into the single archive entry;
                                            // without resetting the position to 0, CopyTo would
                                            // copy nothing.
                                            ISettingsDataWriter writer = new SettingsData(m_SettingsTree, false);
                                            using (MemoryStream memoryStream = new MemoryStream())
                                            {
                                                writer.FlushSettingsToStream(memoryStream, settingServiceNodeFilter);
                                                memoryStream.Position = 0;
                                                memoryStream.CopyTo(exportFileStream);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // Masking keeps the low 16 bits of HResult, where a Win32 error code sits. If they
                // equal s_DiskFullError a DiskFullException is thrown; any other IOException
                // becomes FailedWritingSettingsDataException.
                if ((ex.HResult & 0xFFFF) == s_DiskFullError)
                {
                    throw new DiskFullException(ex.Message);
                }

                throw new FailedWritingSettingsDataException(ex.Message) { Reason = ex.Message };
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access denial is reported the same way as other write failures, with the message
                // also used as Reason.
                throw new FailedWritingSettingsDataException(ex.Message) { Reason = ex.Message };
            }
        }

        private static string GetDirectoryPath(string filePath)
        {
            try
            {
                // A FileSystemException from this call is caught below and turned into
                // FailedWritingSettingsDataException carrying the same Reason.
                var directoryPath = FileSystemExceptionHandler.TryFunction(() => ExportImportSettingsFileHandler.ExportImportSettingFileService.GetDirectoryName(filePath), filePath);

                if (!string.IsNullOrWhiteSpace(directoryPath))
                {
                    // A directory part of just "\" or a path with no root counts as a missing
                    // drive; an empty or blank directory part skips these checks and is returned
                    // as is.
                    if (directoryPath.Equals("\\") || String.IsNullOrEmpty(Path.GetPathRoot(filePath)))
                    {
                        throw new Basics.DriveNotFoundException(
                            "Can't create '" + filePath
                            + "' to export the settings file. This may be due to unmapped drive.");
                    }
                }
                return directoryPath;
            }
            catch (FileSystemException ex)
            {
                throw new FailedWritingSettingsDataException(ex.Reason.ToString()) { Reason = ex.Reason };
            }
        }

        #endregion Export

        #region Import  

        internal void FlushSettings()
        {
            // User scope is written before all-users scope; the all-users step also calls the
            // writer's DeleteRenamedManualImportSettingsFile after its flush.
            FlushUserSettings();
            FlushAllUsersSettings();
        }

        #endregion Import
        #endregion Internal Methods

        #region Private Methods

        private void ReadInstallationSettings()
        {
            // One reader serves all installation files, each read with the Strict strategy rather
            // than the Force strategy used for user and imported files.
            SettingsDataReader reader = new SettingsDataReader(m_SettingsTree, false);
            FilePath baseDir = FilePath.CreateFilePath(
                FileServiceStrategy.Installation,
                "Settings");

            // Takes every *.xml file in the Settings folder of the installation location, closing
            // each stream before the next file is opened.
            foreach (FilePath file in Basics.FileService.FileServiceFacade.FileService.GetFiles(baseDir, "*.xml"))
            {
                using (Stream stream = Basics.FileService.FileServiceFacade.FileService.ReadFile(file))
                {
                    reader.ReadSettings(stream, SettingDataReadStrategy.Strict);
                }
            }
        }

        #region Import

        #region Manual Import

        internal void ReadManualImportSettings(IImportSettingsLogMessageService importSettingsLogMessageServiceProvider)
        {
            // The renamed .bak file is tried first; if it reads, the plain manual import file is
            // deleted. Only when the .bak cannot be read is the plain file tried, and on success
            // it is renamed to .bak. Either success queues a message, while a double failure
            // queues nothing and touches no file.
            if (SettingsMetaReaderWrapper.ReadImportedSettings(ExportImportSettingsFileHandler.GetRenamedManualImportSettingsFileName(), SettingDataReadStrategy.Force, false))
            {
                ExportImportSettingsFileHandler.DeleteManualImportSettingsFileFromImportDirectory();
                QueueFeedBackMessageImportIsSuccessfull(importSettingsLogMessageServiceProvider, "InformationMessage_ManuallyImportedfileReadSucessfully");
            }
            else
           if (SettingsMetaReaderWrapper.ReadImportedSettings(ExportImportSettingsFileHandler.GetManualImportSettingsFileName(), SettingDataReadStrategy.Force, false))
            {
                ExportImportSettingsFileHandler.RenameManuallyImportedSettingsFile();
                QueueFeedBackMessageImportIsSuccessfull(importSettingsLogMessageServiceProvider, "InformationMessage_ManuallyImportedfileReadSucessfully");
            }
        }
        private static void QueueFeedBackMessageImportIsSuccessfull(IImportSettingsLogMessageService importSettingsLogMessageServiceProvider, string messageId)
        {
            // Shown with MessageBoxForce; the messageId selects the text, and no message
            // parameters are set.
            importSettingsLogMessageServiceProvider.QueueLogMessage(new SettingsServiceLogMessage()
            {
                FeedbackServiceId = s_SettingsFeedbackServiceId,
                MessageId = messageId,
                DisplayStrategy = DisplayStrategy.MessageBoxForce
            });
        }

        #endregion Manual Import

        #region Central Import

        internal void ReadLocalCopyofCentrallyManagedSettings(IImportSettingsLogMessageService importSettingsLogMessageServiceProvider)
        {
            // Reads only the fixed local copy, which CopyCentrallyManagedSettingsFiletoLocalCopy
            // places there; a failed read queues no message.
            if (SettingsMetaReaderWrapper.ReadImportedSettings(ExportImportSettingsFileHandler.GetLocalCopyofCentrallyManagedSettingsFileName(), SettingDataReadStrategy.Force, false))
            {
                QueueFeedBackMessageImportIsSuccessfull(importSettingsLogMessageServiceProvider, "InformationMessage_CorporateSettingsReadSucessfully");
            }
        }

        internal void ReadLocalCopyOfPredefinedCms(string path, IImportSettingsLogMessageService importSettingsLogMessageServiceProvider)
        {
            // path is used only as a message parameter; the settings are always read from the
            // fixed local copy of the predefined file.
            if (SettingsMetaReaderWrapper.ReadImportedSettings(ExportImportSettingsFileHandler.GetLocalCopyOfPredefinedCmsFileName(), SettingDataReadStrategy.Force, false))
            {
                importSettingsLogMessageServiceProvider.QueueLogMessage(new SettingsServiceLogMessage()
                {
                    FeedbackServiceId = s_SettingsFeedbackServiceId,
                    MessageId = "InformationMessage_PreDefinedCorporateSettingsReadSuccessfullyWithPath",
                    DisplayStrategy = DisplayStrategy.MessageBoxForce,
                    MessageCellParameters = new MessageCellParameters(null, path)
                });
            }
        }
        #endregion Central Import

        #endregion Import

        #region Flush

        private void FlushUserSettings()
        {
            // Writes setting nodes of user scope, with the filter's HasDefault set to false, to
            // the persistence provider's user settings file.
            var writer = new SettingsDataWriter(m_SettingsTree, m_UserSettingPersistenceProvider.UserSettings);
            writer.FlushSettingsFile(new NodeFilter { SettingScopes = TreeSettingScopes.User, HasDefault = false, NodeTypes = TreeNodeTypes.Setting });
        }

        private void FlushAllUsersSettings()
        {

            // Same as FlushUserSettings, but for the all-users scope and the all-users file.
            var writer = new SettingsDataWriter(m_SettingsTree, m_UserSettingPersistenceProvider.AllUserSettings);
            writer.FlushSettingsFile(new NodeFilter { SettingScopes = TreeSettingScopes.AllUsers, HasDefault = false, NodeTypes = TreeNodeTypes.Setting });
            // Called only after the all-users flush, with the same writer.
            writer.DeleteRenamedManualImportSettingsFile();
        }

        #endregion Flush

        #endregion Private Methods
    }
}
