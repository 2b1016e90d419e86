/*
 * Resolves and manipulates the fixed files in the export/import settings directory: the manual
 * import file, its renamed .bak copy, and the local copies of centrally managed and predefined
 * settings files. Splitting and combining paths, copying and moving all go through one lazily
 * created file service provider. Existence checks, deletes and directory creation open the parent
 * directory through the user file service and act on the last path segment. Settings files are zip
 * archives opened with the export password, and the two read methods look for the entry named by
 * ExportSettingsDefaultFileName inside them.
 */
namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    #region Namespaces

    using System;
    using System.IO;
    using System.Threading;

    using Siemens.Automation.Archiving;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices.SettingsService.ExportImportSettings;
    using Siemens.Automation.FileIO;

    using Directory = Siemens.Automation.FileIO.IDirectory;
    #endregion

    /// <summary>
    /// This class is used for managing operations on export-import settings file. Below are the main operations performed by this class
    /// 1. Create directory if not exists.
    /// 2. Fetch default file name and handle renamed settings file.
    /// 3. Verify the existance of settings file.
    /// 4. Copy imported file to settings directory.
    /// 5. Decrypt and unarchive the import settings file.
    /// 6. Check if settings file is corrupt.
    /// 7. Delete the settings file in case of successful loading of imported settings.
    /// </summary>
    internal static class ExportImportSettingsFileHandler
    {
        #region Private Fields

        /// <summary>
        /// Created on the first access to ExportImportSettingFileService; ExecutionAndPublication
        /// makes concurrent first callers share a single instance, so every helper here works
        /// through the same provider object.
        /// </summary>
        private static readonly Lazy<IExportImportSettingsFileServiceProvider> s_ExportImportSettingFileServiceInstance = Lazy.Create<IExportImportSettingsFileServiceProvider>(
         () =>
         {
            return new ExportImportSettings.Private.ExportImportSettingsFileServiceImpl();
         }, LazyThreadSafetyMode.ExecutionAndPublication);

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the instance of export import settings file provider i.e. Export Import Settings File Service Provider.
        /// </summary>
        public static IExportImportSettingsFileServiceProvider ExportImportSettingFileService
        {
            get
            {
                return s_ExportImportSettingFileServiceInstance.Value;
            }
        }

        #endregion Public Properties

        #region Internal Methods


        /// <summary>
        /// Method to check whether the file is existed or not.
        /// </summary>
        /// <param name="filePath">Absolute file path.</param>
        /// <returns>true if the file exists, false otherwise.</returns>
        internal static bool FileExists(string filePath)
        {
            // A null or empty path reports false before any directory lookup, so callers such as
            // DeleteFileIfExists treat it as a missing file.
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            Directory directory = null;
            // The path is split into its directory part and its file-name part; if the directory
            // cannot be opened for read, the result is false rather than an exception.
            if (FileServiceFacade.UserFileService.TryGetDirectoryForRead(ExportImportSettingFileService.GetDirectoryName(filePath), out directory))
            {
                // Disposes the directory handle on every way out of the block, including the early
                // return.
                using (directory)
                {
                    if (directory.FileExists(ExportImportSettingFileService.GetFileName(filePath)))
                    {
                       return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Method for creating new directory.
        /// </summary>
        /// <param name="directoryPath">Directory name along with path.</param>
        internal static void CreateDirectory(string directoryPath)
        {
            // The directory-name part of the path is opened for write and the file-name part is
            // created inside it, so the parent must already be reachable for write.
            using (FileIO.IWriteableDirectory directory = FileServiceFacade.UserFileService.GetDirectoryForWrite(ExportImportSettingFileService.GetDirectoryName(directoryPath)))
            {
                directory.CreateDirectory(ExportImportSettingFileService.GetFileName(directoryPath));
            }
        }

        /// <summary>
        /// Looks only for the plain manual import file; the renamed .bak copy is not checked here.
        /// </summary>
        internal static bool CheckIfManualImportSettingsFileExists()
        {
            return FileExists(GetManualImportSettingsFileName());
        }

        internal static string GetManualImportSettingsFileName()
        {
            // Both parts come from ExportImportSettingsEnvironment, so the copy, read, rename and
            // delete steps of a manual import all agree on this one path.
            return
                ExportImportSettingFileService.CombinePath(
                    ExportImportSettingsEnvironment.ExportImportSettingDirectory,
                    ExportImportSettingsEnvironment.ManualImportSettingsFileName);
        }

        internal static void RenameManuallyImportedSettingsFile()
        {
            var sourceFileName = GetManualImportSettingsFileName();
            // Does nothing when the manual import file is absent, so a second call is harmless.
            if (FileExists(sourceFileName))
            {
                // The target is the fixed .bak name, which SettingMeta.ReadManualImportSettings
                // tries first on a later read.
                ExportImportSettingFileService.MoveFile(sourceFileName, GetRenamedManualImportSettingsFileName());
                // we need to delete the file in case of successful Rename. The Renme method does not 
                // delete the source file present
                DeleteFile(sourceFileName);
            }
        }

        internal static void CreateImportDirectorytIfNotExits()
        {
            // Creates only the import directory itself; CreateDirectory needs that directory's
            // parent to exist already.
            CreateDirectoryIfNotExists(ExportImportSettingsEnvironment.ExportImportSettingDirectory);
        }


        internal static string GetRenamedManualImportSettingsFileName()
        {
            // The .bak name is a literal here, while the other file names come from
            // ExportImportSettingsEnvironment.
            return
                ExportImportSettingFileService.CombinePath(
                    ExportImportSettingsEnvironment.ExportImportSettingDirectory,
                    "MyImportedSettingsFile.bak");
        }

        internal static void DeleteRenamedManualImportSettingsFileFromImportDirectory()
        {
            // A missing file is ignored; DeleteFileIfExists reports whether a delete ran, but that
            // result is dropped here.
            DeleteFileIfExists(GetRenamedManualImportSettingsFileName());
        }

        internal static void DeleteManualImportSettingsFileFromImportDirectory()
        {
            DeleteFileIfExists(GetManualImportSettingsFileName());
        }

        internal static void CopySelectedSettingsFileToImportDirectory(string selectedImportSettingsFile)
        {
            // Overwrite is true, so only the most recently selected file is kept as the manual
            // import file.
            CopyFile(selectedImportSettingsFile, GetManualImportSettingsFileName(), true);
        }

        internal static string GetLocalCopyofCentrallyManagedSettingsFileName()
        {
            // This path is both where CopyCentrallyManagedSettingsFiletoLocalCopy writes and where
            // SettingMeta.ReadLocalCopyofCentrallyManagedSettings reads.
            return
                ExportImportSettingFileService.CombinePath(
                    ExportImportSettingsEnvironment.ExportImportSettingDirectory,
                    ExportImportSettingsEnvironment.LocalCopyOfCentrallyManagedSettingsFileName);
        }

        internal static string GetLocalCopyOfPredefinedCmsFileName()
        {
            return ExportImportSettingFileService.CombinePath(
                    ExportImportSettingsEnvironment.ExportImportSettingDirectory,
                    ExportImportSettingsEnvironment.LocalCopyOfPredefinedCmsFileName);
        }

        internal static void CopyCentrallyManagedSettingsFiletoLocalCopy(
           string selectedCentrallyManagedSettingsFileName)
        {
            // Overwrite is true, so a newly selected central file replaces the previous local
            // copy.
            CopyFile(
                       selectedCentrallyManagedSettingsFileName,
                       GetLocalCopyofCentrallyManagedSettingsFileName(), true);
        }

        internal static void CopyPredefinedCmsFiletoLocalCopy(
           string selectedCentrallyManagedSettingsFileName)
        {

            // Same copy as for centrally managed settings, but into the separate predefined local
            // copy, so both copies can sit side by side in the import directory.
            CopyFile(
                       selectedCentrallyManagedSettingsFileName,
                       GetLocalCopyOfPredefinedCmsFileName(), true);
        }

        internal static void CreateLocalCopyOfCentrallyManagedSettingsDirectorytIfNotExits()
        {
            // Targets the same import directory as CreateImportDirectorytIfNotExits; both local
            // copies and the manual import file live there.
            CreateDirectoryIfNotExists(ExportImportSettingsEnvironment.ExportImportSettingDirectory);
        }

        internal static bool DeleteLocalCopyOfCentrallyManagedSettingsFile()
        {
            // Builds the same path as GetLocalCopyofCentrallyManagedSettingsFileName and returns
            // true only when the file existed and a delete was attempted.
            return
                DeleteFileIfExists(
                    ExportImportSettingFileService.CombinePath(
                        ExportImportSettingsEnvironment.ExportImportSettingDirectory,
                        ExportImportSettingsEnvironment.LocalCopyOfCentrallyManagedSettingsFileName));
        }

        internal static bool DeleteLocalCopyOfPredefinedCmsFile()
        {
            // Mirrors DeleteLocalCopyOfCentrallyManagedSettingsFile for the predefined local copy.
            return
                DeleteFileIfExists(
                    ExportImportSettingFileService.CombinePath(
                        ExportImportSettingsEnvironment.ExportImportSettingDirectory,
                        ExportImportSettingsEnvironment.LocalCopyOfPredefinedCmsFileName));
        }

        internal static Stream GetArchivedFileStreamForRead(string filePath)
        {
            // The result is never null: when the directory, the file or the archive entry is
            // missing, this empty stream at position 0 is returned, so callers get no data rather
            // than an error.
            Stream importFileStream = new MemoryStream();

            Directory directory = null;
            if (FileServiceFacade.UserFileService.TryGetDirectoryForRead(ExportImportSettingFileService.GetDirectoryName(filePath), out directory))
            {
                using (directory)
                {
                    string fileName = ExportImportSettingFileService.GetFileName(filePath);
                    if (directory.FileExists(fileName))
                    {
                        using (FileIO.IFile file = directory.GetFile(fileName))
                        {
                          using (Stream fileStream = file.OpenRead())
                          {
                             // The file is read as a zip with high split compression and the
                             // password from ExportImportSettingsEnvironment, the same options
                             // SettingMeta.ExportSettings writes with, so its exported files can
                             // be opened here.
                             StreamBasedArchiveInfo archiveInfo = new StreamBasedArchiveInfo(fileStream, ArchiveFormat.Zip) { CompressionOption = CompressionOption.SplitCompressionHigh, Password = ExportImportSettingsEnvironment.GetExportSettingPassword()};

                             using (Archiving.IDirectory readArchive = ArchivingServiceFacade.ArchivingService.OpenRead(
                                archiveInfo))
                             {
                                // Only the entry named ExportSettingsDefaultFileName is read; any
                                // other entries in the archive are ignored.
                                if (readArchive.FileExists(ExportImportSettingsEnvironment.ExportSettingsDefaultFileName))
                                {
                                   using (Archiving.IFile archivedFile = readArchive.GetFile(ExportImportSettingsEnvironment.ExportSettingsDefaultFileName))
                                   {
                                      // Copying into memory lets the archive and file handles
                                      // close before the caller reads; resetting the position to 0
                                      // makes reading start at the first byte.
                                      archivedFile.OpenRead().CopyTo(importFileStream);
                                      importFileStream.Position = 0;
                                   }
                                }
                             }
                          }
                        }
                    }
                }
            }
            return importFileStream;
        }

        internal static void DeleteExportedSettingsFileIfExists(string exportedFilePath)
        {
            // For a missing or empty path this does nothing; ExportSettings calls it before
            // creating the new archive at the same path.
            if (FileExists(exportedFilePath))
            {
                DeleteFile(exportedFilePath);
            }
        }
     
        internal static bool CheckIfImportedSettingsFileisCorrupt(string absoluteFilePath)
        {
            // The result stays false unless every step succeeds: the parent opens, the file
            // exists, the zip opens with the export password, and the default entry exists and can
            // be opened. An IOException along the way also yields false, while other exception
            // types reach the caller.
            bool isCorruptFile = false;
            // A null or empty path throws ArgumentNullException here, whereas FileExists returns
            // false for the same input.
            if (string.IsNullOrEmpty(absoluteFilePath))
            {
                throw new ArgumentNullException("absoluteFilePath");
            }
            try
            {
                Directory directory = null;
                if (FileServiceFacade.UserFileService.TryGetDirectoryForRead(ExportImportSettingFileService.GetDirectoryName(absoluteFilePath), out directory))
                {
                    using (directory)
                    {
                        string fileName = ExportImportSettingFileService.GetFileName(absoluteFilePath);
                        if (directory.FileExists(fileName))
                        {
                            using (FileIO.IFile file = directory.GetFile(fileName))   
                            {
                                using (Stream fileStream = file.OpenRead())
                                {
                                    var archiveInfo = new StreamBasedArchiveInfo(
                                        fileStream, ArchiveFormat.Zip)
                                    {
                                        CompressionOption = CompressionOption.SplitCompressionHigh,
                                        Password = ExportImportSettingsEnvironment.GetExportSettingPassword()
                                    };
                                    using (Archiving.IDirectory readArchive = ArchivingServiceFacade.ArchivingService.OpenRead(
                                        archiveInfo))
                                    {
                                        if (readArchive.FileExists(ExportImportSettingsEnvironment.ExportSettingsDefaultFileName))
                                        {
                                            using (Archiving.IFile archivedFile = readArchive.GetFile(ExportImportSettingsEnvironment.ExportSettingsDefaultFileName))
                                            {
                                                using (Stream importFileStream = archivedFile.OpenRead())
                                                {
                                                    // Reaching this line means the entry could be
                                                    // opened; no bytes are read from it.
                                                    isCorruptFile = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (IOException)
            {
               isCorruptFile = false;
            }
            return isCorruptFile;
        }

        #endregion Internal Methods

        #region Private Methods


        /// <summary>
        /// Method to check whether the directory exists or not.
        /// </summary>
        /// <param name="directoryPath">Absolute directory path.</param>
        /// <returns>true if directory exists, false otherwise.</returns>
        private static bool DirectoryExists(string directoryPath)
        {
            Directory directory = null;
            // Same split as FileExists, but the last segment is looked up as a child directory; a
            // parent that cannot be opened counts as not existing.
            if (FileServiceFacade.UserFileService.TryGetDirectoryForRead(ExportImportSettingFileService.GetDirectoryName(directoryPath), out directory))
            {
                using (directory)
                {
                    if (directory.DirectoryExists(ExportImportSettingFileService.GetFileName(directoryPath)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Method for deleting a file.
        /// </summary>
        /// <param name="filePath">File name with path absolute path.</param>
        private static void DeleteFile(string filePath)
        {
            FileIO.IWriteableDirectory directory = null;
            // If the parent cannot be opened for write or the file is absent, nothing is deleted
            // and no error is raised.
            if (FileServiceFacade.UserFileService.TryGetDirectoryForWrite(ExportImportSettingFileService.GetDirectoryName(filePath), out directory))
            {
                using (directory)
                {
                    var file = ExportImportSettingFileService.GetFileName(filePath);
                    if (directory.FileExists(file))
                    {
                        directory.DeleteFile(file);
                    }
                }
            }
        }

        /// <summary>
        /// Create the directory if it doesn't exists.
        /// </summary>
        /// <param name="directoryPath">Directory name along with absolute path.</param>
        private static void CreateDirectoryIfNotExists(string directoryPath)
        {
            // DirectoryExists looks in the parent of directoryPath; CreateDirectory is called only
            // when that lookup fails or finds nothing.
            if (!DirectoryExists(directoryPath))
            {
                CreateDirectory(directoryPath);
            }
        }

        private static bool DeleteFileIfExists(string settingsFileName)
        {
            // Returns true once the file was seen and DeleteFile was called; DeleteFile checks
            // existence again under its write handle.
            if (FileExists(settingsFileName))
            {
                DeleteFile(settingsFileName);
                return true;
            }
            return false;
        }

        private static void CopyFile(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            // Sends every copy through the shared provider, passing overwrite through unchanged.
            ExportImportSettingFileService.CopyFile(sourceFilePath, destinationFilePath, overwrite);
        }

        #endregion Private Methods

    }
}
