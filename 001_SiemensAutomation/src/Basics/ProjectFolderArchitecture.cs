using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.Xml;
using System.Linq;
using System.Runtime.InteropServices;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// This class holds the project folder architecture
    /// </summary>
    [PublicUse]
    public static class ProjectFolderArchitecture
    {
        /// <summary>
        /// This works because s_SysFolder is a const and is inlined at compile time, so declaring
        /// it further down does not leave it null here. The resulting value is "System" combined
        /// with "BLOBs", i.e. a path relative to the project root rather than a bare folder name.
        /// </summary>
        private static readonly string s_BlobFolder = Path.Combine(s_SysFolder, "BLOBs");

        /// <summary>
        /// The folder names below are joined onto a project root with Path.Combine. Renaming any of
        /// them changes where existing projects on disk are looked up.
        /// </summary>
        private const string s_SysFolder = "System";
        private const string s_TempFolder = "TMP";
        private const string s_LogFolder = "Logs";
        private const string s_IntermediateFolder = "IM";
        private const string s_AdditionalFolder = "AdditionalFiles";
        private const string s_SubProjectFolder = "IPI";
        private const string s_UserFolder = "UserFiles";
        private const string s_PrintService = "PrintService";
        private const string s_PortalV10_5 = "Portal V10.5";
        //do not rename DataName at any case!
        private const string s_DataName = "PEData";
        //do not rename ProjectExtension at any case!
        private const string s_ProjectExtension = ".plf";
        //do not rename Idx at any case!
        private const string s_Idx = ".idx";

        /// <summary>
        /// Each setting key is this prefix plus a name, for example
        /// "Installation/FileExtensions/SupportedLocalSessions". The prefix must stay in step with
        /// the installation settings store.
        /// </summary>
        private const string s_PathPrefix = "Installation/FileExtensions/";
        private const string s_SystemLibraryExtensionSetting = s_PathPrefix + "SystemLibraryExtension";
        private const string s_SupportedProjectsExtensionSetting = s_PathPrefix + "SupportedProjectExtensions";
        private const string s_SupportedLocalSessionExtensionSetting = s_PathPrefix + "SupportedLocalSessions";
        private const string s_SupportedLibraryExtensionSetting = s_PathPrefix + "SupportedGlobalLibraryExtensions";

        /// <summary>
        /// Gets the project extension.
        /// </summary>
        public static string ProjectExtension
        {
            get
            {
                return s_ProjectExtension;
            }
        }

        /// <summary>
        /// Gets the project indexfile extension.
        /// </summary>
        public static string ProjectIndexExtension
        {
            get
            {
                return s_Idx;
            }
        }

        /// <summary>
        /// Gets the name of the folder for storage of system files.
        /// </summary>
        public static string SysFolder
        {
            get
            {
                return s_SysFolder;
            }
        }

        /// <summary>
        /// Gets the name of the folder for temporary files.
        /// </summary>
        public static string TempFolder
        {
            get
            {
                return s_TempFolder;
            }
        }

        /// <summary>
        /// Gets the name of the folder for protocollogfiles
        /// </summary>
        public static string LogFolder
        {
            get
            {
                return s_LogFolder;
            }
        }

        /// <summary>
        /// Gets the path of the intermediate data folder.
        /// </summary>
        public static string IntermediateFolder
        {
            get
            {
                return s_IntermediateFolder;
            }
        }

        /// <summary>
        /// Gets the additional folder where you can add external files.
        /// </summary>
        public static string AdditionalFolder
        {
            get
            {
                return s_AdditionalFolder;
            }
        }

        /// <summary>
        /// The folder for sub-project storage.
        /// </summary>
        public static string IpiFolder
        {
            get
            {
                return s_SubProjectFolder;
            }
        }

        /// <summary>
        /// The folder for blob storage.
        /// </summary>
        public static string BlobFolder
        {
            get
            {
                return s_BlobFolder;
            }
        }

        /// <summary>
        /// Folder for user files.
        /// </summary>
        public static string UserFolder
        {
            get
            {
                return s_UserFolder;
            }
        }
        
        /// <summary>
        /// The sub-folder of System, containing data related to the print project.
        /// </summary>
        public static string PrintService
        {
            get
            {
                return s_PrintService;
            }
        }

        /// <summary>
        /// Gets the name of the project DataName
        /// </summary>
        public static string DataName
        {
            get
            {
                return s_DataName;
            }
        }

        /// <summary>
        /// Gets the name of the project folder which contains the derived V10.5 projects from the portal channel
        /// </summary>
        public static string PortalV105
        {
            get
            {
                return s_PortalV10_5;
            }
        }

        /// <summary>
        /// Gets the corresponding uri for a given plf file path.
        /// </summary>
        /// <param name="path">Path to work on.</param>
        /// <returns>Uri for the given path.</returns>
        public static string GetUri(string path)
        {
            // When path cannot be resolved to a project, GetPlfPath returns it unchanged, so the
            // URI is then built from the raw input.
            var persistenceAbsolutePath = GetPlfPath(path);
            return FormatPersistencePath(persistenceAbsolutePath);
        }

        /// <summary>
        /// Formats a hmi persistence absolute file name.
        /// </summary>
        /// <param name="persistenceAbsolutePath">hmi persistence absolute file name</param>
        /// <returns>formatted string</returns>
        public static string FormatPersistencePath(string persistenceAbsolutePath)
        {
            // Null is rejected up front because the Replace calls below would otherwise fail with
            // a less clear NullReferenceException.
            if (persistenceAbsolutePath == null)
            {
                throw new ArgumentNullException("persistenceAbsolutePath");
            }

            //Forward slash and backward slash are valid pathsegmentchar in Uri, 
            //but Persistence of explorer doesn't accept forward slash, replace it with backward slash 
            var formatted = persistenceAbsolutePath;
            // '#' and '&' are percent-encoded so they are read as part of the path rather than as
            // a URI fragment or query separator. For example, "C:\A#B" becomes "C:\A%23B".
            formatted = formatted.Replace("#", "%23");
            formatted = formatted.Replace("&", "%26");
            // This runs after the escaping, so only slashes are changed here. A path such as
            // "C:/P/x.plf" becomes "C:\P\x.plf".
            formatted = formatted.Replace("/", Path.DirectorySeparatorChar.ToString());

            return string.Format(CultureInfo.InvariantCulture, "objectframe://{0}/{1}",
                                 SystemInformation.ComputerName,
                                 formatted);
        }

        /// <summary>
        /// Create the project folder structure structure inside the folder with filepath. If the library
        /// variable is not false the creation of the Log-folder is skipped, because projectlibraries
        /// do not have a Log-folder.
        /// <para>WARNING: For performance reasons: This method is substituted by
        /// CreateStructure(path, library, checkDirectoriesForExistence) to be
        /// called with checkDirectoriesForExistence = true.</para>
        /// </summary>
        /// <param name="path">Path to parent directory of the project</param>
        /// <exception cref="ProjectNotCreatableException">if the project can not be created. Look at the InnerException for more details.</exception>
        public static void CreateStructure(string path)
        {
            // This overload does not check for existing folders; Directory.CreateDirectory is
            // called for every folder, and it does not fail when a folder is already there.
            CreateStructure(path, false);
        }

        /// <summary>
        /// Create the project folder structure structure inside the folder with filepath. If the library
        /// variable is not false the creation of the Log-folder is skipped, because projectlibraries
        /// do not have a Log-folder.
        /// <para>WARNING: For performance reasons: This method is substituted by
        /// CreateStructure(path, library, checkDirectoriesForExistence) to be
        /// called with checkDirectoriesForExistence = true.</para>
        /// </summary>
        /// <param name="path">Path to parent directory of the project</param>
        /// <param name="library">Set to true if the project is a library to skip the Log-folder</param>
        /// <exception cref="ProjectNotCreatableException">if the project can not be created. Look at the InnerException for more details.</exception>
        public static void CreateStructure(string path, bool library)
        {
            // Passing false means every folder is created unconditionally, without an Exists check
            // first.
            CreateStructure(path, library, false);
        }

        /// <summary>
        /// Create the project folder structure structure inside the folder with filepath. If the library
        /// variable is not false the creation of the Log-folder is skipped, because projectlibraries
        /// do not have a Log-folder.
        /// </summary>
        /// <param name="path">Path to parent directory of the project</param>
        /// <param name="library">Set to true if the project is a library to skip the Log-folder</param>
        /// <param name="checkDirectoriesForExistence">True, if folders should be created bit by bit with checking that they do not already exist.</param>
        /// <exception cref="ProjectNotCreatableException">if the project can not be created. Look at the InnerException for more details.</exception>
        /// <remarks>
        /// Network drives could not be used with Directory.CreateDirectory directly. 
        /// This was also impossible with Unc paths.
        /// </remarks>
        public static void CreateStructure(string path, bool library, bool checkDirectoriesForExistence)
        {
            try
            {
                // The loop walks from path up to the root, calling Path_GetDirectoryName until it
                // returns null or empty. Every ancestor that exists has its subdirectories
                // enumerated, and the result is discarded. Any IO or access exception raised while
                // doing so surfaces through the catch blocks below.
                string pathToCheck = path;
                //find the first path component that exists
                while (!string.IsNullOrEmpty(pathToCheck))
                {
                    pathToCheck = IOLayer.Instance.Path_GetDirectoryName(pathToCheck);
                    if (IOLayer.Instance.Directory_Exists(pathToCheck))
                    {
                        //found an existing top level directory
                        IOLayer.Instance.Directory_GetDirectories(pathToCheck, "*");
                    }
                }
                // System is created first. The remaining folders are independent of one another,
                // so if a later call fails, the folders made before it stay on disk.
                PrivateCreateDirectory(checkDirectoriesForExistence, Path.Combine(path, SysFolder));
                PrivateCreateDirectory(checkDirectoriesForExistence, Path.Combine(path, IntermediateFolder));
                PrivateCreateDirectory(checkDirectoriesForExistence, Path.Combine(path, TempFolder));
                PrivateCreateDirectory(checkDirectoriesForExistence, Path.Combine(path, AdditionalFolder));
                PrivateCreateDirectory(checkDirectoriesForExistence, Path.Combine(path, UserFolder));

                // Log folder is only created outside library folders
                if (!library)
                {
                    // Libraries never receive a Logs folder, so code that reads logs has to
                    // tolerate its absence.
                    PrivateCreateDirectory(checkDirectoriesForExistence, Path.Combine(path, LogFolder));
                }
            }
            catch (PathTooLongException)
            {
                // PathTooLongException derives from IOException, so this catch has to stay ahead
                // of the IOException catch, or it would never be reached.
                throw new ProjectNameTooLongException("The project name is too long: ", path);
            }
            catch (IOException ex)
            {
                throw new ProjectNotCreatableException("The project " + path + " can not be created. You might not have enough right to create file in this folder/driver", ex, path);
            }
            catch (SystemException ex)
            {
                // SystemException also covers UnauthorizedAccessException and ArgumentException
                // from bad paths. All of them are reported as ProjectNotCreatableException.
                throw new ProjectNotCreatableException("The project " + path + " can not be created. You might not have enough right to create file in this folder/driver", ex, path);
            }
        }

        private static void PrivateCreateDirectory(bool checkDirectoriesForExistence, string tmpPath)
        {
            // When the check flag is false the directory is always created; when it is true it is
            // created only if missing. Either way the folder exists afterwards.
            if ((checkDirectoriesForExistence && !Directory.Exists(tmpPath)) || !checkDirectoriesForExistence)
            {
                Directory.CreateDirectory(tmpPath);
            }
        }

        /// <summary>
        /// <remarks>
        /// This function is an incomplete uri check. The resulting validation only fits for the usecases and 
        /// will not be completed in future.
        /// </remarks>
        /// <para>Returns whether file is a uri link.</para> 
        /// </summary>
        /// <param name="file">file to check</param>
        /// <returns>whether file is a uri link.</returns>
        public static bool IsUri(string file)
        {
            // Null and empty input count as "not a URI" instead of throwing.
            if (string.IsNullOrEmpty(file))
            {
                return false;
            }

            return (file.Contains("://") || file.StartsWith("objectframe")) && file.EndsWith(ProjectExtension);
        }

        /// <summary>
        /// <para>This method is obsolete and will be removed with next major release. Please use IProjectTypeInfoProviderRepository.GetProjectModifiedDate instead.</para>
        /// <para>Gets the time the project was last saved to the hd.</para> 
        /// <para>DateTime.MinValue if failed.</para>
        /// </summary>
        /// <param name="project">The project name</param>
        /// <returns>returns modification date.</returns>
        /// <exception cref="ProjectNotFoundException">if the project can not be found. Look at the InnerException for more details.</exception>
        [Obsolete("This method will be removed in V18. Please use IProjectTypeInfoProviderRepository.GetProjectModifiedDate instead.")]
        public static DateTime GetProjectModifiedDate(string project)
        {
            try
            {
                // DateTime.MinValue is the "unknown" result, used when no starter file info exists
                // or System has no .plf file.
                DateTime fileDate = DateTime.MinValue;
                IStarterFileInfo projectPathes = StarterFileInfo.FromExistingPath(project, false);
                if (projectPathes == null)
                {
                    return fileDate;
                }

                string systemFolder = Path.Combine(projectPathes.ProjectPath, SysFolder);
                if (Directory.Exists(systemFolder))
                {
                    fileDate = GetProjectModifiedDateFromFile(systemFolder);
                }

                return fileDate;
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new ProjectBaseException("ProjectAccessDenied", ex, project);
            }
            catch (FileNotFoundException ex)
            {
                // The order of the next two catches matters only for readability, since
                // FileNotFoundException and DirectoryNotFoundException are sibling types.
                throw new ProjectPartiallyDeletedException("The project " + project + " has been partially deleted and is therefore unusable. See InnerException for more details", ex, project);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new ProjectNotFoundException("The project " + project + " can not be found. See InnerException for more details", ex, project);
            }
        }

        private static DateTime GetProjectModifiedDateFromFile(string file)
        {
            try
            {
                DateTime fileDate = DateTime.MinValue;
                // Only the first .plf in System is consulted. If there are several, the one used
                // depends on the order Directory.GetFiles returns them in.
                string[] plfiles = Directory.GetFiles(file, "*" + ProjectExtension);
                if (plfiles.Length != 0)
                {
                    fileDate = File.GetLastAccessTime(plfiles[0]);
                    DateTime writeTime = File.GetLastWriteTime(plfiles[0]);
                    // The later of the access time and the write time is returned. For example,
                    // access at 10:05 and write at 10:00 yields 10:05.
                    return fileDate > writeTime ? fileDate : writeTime;
                }

                return fileDate;
            }
            catch (UnauthorizedAccessException)
            {
                // Missing rights yield MinValue here instead of an exception, unlike the caller's
                // own UnauthorizedAccessException handling.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Checks if the .plf is existing and the foldersturcture did not change in a way to make this project invalid
        /// </summary>
        /// <param name="project">Project</param>
        /// <returns>true if the project is valid.</returns>
        /// <exception cref="ProjectNotFoundException">if the project can not be found. Look at the InnerException for more details.</exception>
        public static bool CheckProjectFilesExists(string project)
        {
            try
            {
                // A null result means "no project" and returns false. Missing files or folders are
                // instead turned into project-specific exceptions.
                IStarterFileInfo projectPathes = StarterFileInfo.FromExistingPath(project, false);
                if (projectPathes == null)
                {
                    return false;
                }
            }
            catch (FileNotFoundException ex)
            {
                throw new ProjectPartiallyDeletedException("The project " + project + " has been partially deleted and is therefore unusable. See InnerException for more details", ex, project);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new ProjectNotFoundException("The project " + project + " can not be found. See InnerException for more details", ex, project);
            }

            return true;
        }

        /// <summary>
        /// Deletes the project at path path.
        /// </summary>
        /// <param name="path">The absolute project path</param>
        /// <exception cref="ProjectNotDeletableException">if the project can not be deleted. Look at the InnerException for more details.</exception>
        public static void DeleteStructure(string path)
        {
            try
            {
                string deleteFolder = path;
                // A path that is an existing file is treated as a file inside the project, so its
                // parent folder is deleted instead. For example, "C:\P\P.ap" deletes "C:\P".
                if (!Directory.Exists(path) && File.Exists(path))
                {
                    deleteFolder = Path.GetDirectoryName(path);
                }

                if (Directory.Exists(deleteFolder))
                {
                    bool folderDeleted = false;
                    // Up to 3 attempts are made, with no delay between them. Only IOException is
                    // retried; the third failure is rethrown and then wrapped below.
                    var remainingAttempts = 3;
                    while (!folderDeleted && remainingAttempts > 0)
                    {
                        try
                        {
                            Directory.Delete(deleteFolder, true);
                            folderDeleted = true;
                        }
                        catch (IOException)
                        {
                            --remainingAttempts;
                            if (remainingAttempts == 0)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                // Both IO and access failures become ProjectNotDeletableException, with the
                // original exception kept as InnerException.
                throw new ProjectNotDeletableException("The project " + path + " can not be deleted. It might be in use or you don't have enough rights to delete it", ex, path);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new ProjectNotDeletableException("The project " + path + " can not be deleted. It might be in use or you don't have enough rights to delete it", ex, path);
            }
        }

        /// <summary>
        /// Copies the directory including subdirectory and files. Optional you could delete read only flag.
        /// There is the possibility to remove the origin directory, for realization of a move directory operation.
        /// </summary>
        /// <param name="originDirectory">Path to origin directory</param>
        /// <param name="destinationDirectory">Path to destination directory</param>
        /// <param name="deleteOriginDirectory">Set true to delete the origin directory</param>
        public static void CopyDirectory(string originDirectory, string destinationDirectory, bool deleteOriginDirectory)
        {
            // The read-only flags on the copies are kept as they are, and no directories or files
            // are excluded.
            CopyDirectory(originDirectory, destinationDirectory, deleteOriginDirectory, false);
        }

        /// <summary>
        /// Copies the directory including subdirectory and files. Optional you could delete read only flag.
        /// There is the possibility to remove the origin directory, for realization of a move directory operation.
        /// </summary>
        /// <param name="originDirectory">Path to origin directory</param>
        /// <param name="destinationDirectory">Path to destination directory</param>
        /// <param name="deleteOriginDirectory">Set true to delete the origin directory</param>
        /// <param name="removeReadOnlyFlag">Set true to remove the read only flag</param>
        public static void CopyDirectory(string originDirectory, string destinationDirectory, bool deleteOriginDirectory, bool removeReadOnlyFlag)
        {
            // An empty exclusion array is passed rather than null, because the full overload
            // rejects null.
            CopyDirectory(originDirectory, destinationDirectory, deleteOriginDirectory, removeReadOnlyFlag, new string[] { });
        }

        /// <summary>
        /// Copies the directory including subdirectory and files. Optional you could delete read only flag.
        /// There is the possibility to remove the origin directory, for realization of a move directory operation.
        /// </summary>
        /// <param name="originDirectory">Path to origin directory</param>
        /// <param name="destinationDirectory">Path to destination directory</param>
        /// <param name="deleteOriginDirectory">Set true to delete the origin directory</param>
        /// <param name="removeReadOnlyFlag">Set true to remove the read only flag</param>
        /// <param name="excludedDirectories">Provide a list of directories to exclude</param>
        public static void CopyDirectory(string originDirectory, string destinationDirectory, bool deleteOriginDirectory, bool removeReadOnlyFlag, string[] excludedDirectories)
        {
            CopyDirectory(originDirectory, destinationDirectory, deleteOriginDirectory, removeReadOnlyFlag, excludedDirectories, new string[] { });
        }

        /// <summary>
        /// This method is obsolete and will be removed with next major release.
        /// Please use IProjectTypeInfoProviderRepository.IsLocatedInsideProjectDirectory(directory) instead.
        /// This also covers other than normal project types.
        /// <para>Tests whether a folder is a subfolder of a Project.</para> 
        /// <para>Does not throw any Exception!</para>
        /// </summary>
        /// <param name="folder">Path to folder.</param>
        /// <returns>Whether param folder is a subfolder of a Project</returns>
        [Obsolete("Please use IProjectTypeInfoProviderRepository.IsLocatedInsideProjectDirectory(directory) instead. This also covers other than normal project types.")]
        public static bool IsFolderInProject(string folder)
        {
            // Empty input throws, even though the summary says this method does not throw.
            if (string.IsNullOrEmpty(folder))
            {
                throw new ArgumentException("IsFolderInProject expects a nonempty folder path");
            }

            string tmpFolder = folder;

            // Only an existing file is rejected; a path that does not exist is walked upward like
            // a folder.
            if (File.Exists(tmpFolder))
            {
                throw new ArgumentException("IsFolderInProject expects a folder, not a file!");
            }

            // The search starts at folder itself and moves up one level per pass. It returns true
            // at the first level that has both a starter file and the resolved .plf, and false
            // once the root is passed.
            do
            {
                StarterFileInfoParam param = new StarterFileInfoParam { DirectoryPath = tmpFolder, IsLibrary = false, ThrowException = false };
                IStarterFileInfo projectinfo = StarterFileInfo.FromDirectoryPath(param);
                // Both checks are needed. A starter file alone does not count unless GetPlfPath
                // also resolves to an existing file.
                if (projectinfo != null && File.Exists(projectinfo.StarterFilePath) && File.Exists(GetPlfPath(tmpFolder)))
                {
                    return true;
                }

                try
                {
                    // Path may contain / characters
                    tmpFolder = Path.GetDirectoryName(tmpFolder);
                }
                catch (ArgumentException)
                {
                    return false;
                }
                catch (PathTooLongException)
                {
                    return false;
                }
            }
            while (!string.IsNullOrEmpty(tmpFolder));

            return false;
        }

        /// <summary>
        /// Checks if the supplied path is Read-only.<para></para>
        /// If path is network path maps the path to drive letter.
        /// </summary>
        /// <param name="path">Absolute path</param>
        /// <returns>Whether Path is read-only</returns>
        /// <exception cref="ArgumentException">If path contains invalid characters.</exception>
        /// <remarks>The Win32 API CreateFile can not open the \\Machine\Share\ style path. Therefore have 
        /// to map it to the appropriate network drive letter.</remarks> 
        public static bool IsMediaReadOnly(string path)
        {
            // Any argument, IO or access failure is reported as "not read-only" rather than passed
            // to the caller.
            try
            {
                return SafeNativeMethods.IsMediaReadOnly(path);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the project is completly read-only (or parts of the project, like a file or a directory).
        /// If FileAttributes.ReadOnly not present, it tries to open and write each file in the Siemens.Automation.Plf/System folder
        /// </summary>
        /// <param name="project">absolute path to a project</param>
        /// <returns>true if the project is read-only</returns>
        /// <exception cref="ProjectNotDeletableException">If project is not deletable for other reasons, e.g. rights or "in use")</exception>
        public static bool IsReadOnly(string project)
        {
            // This collects the project-level files whose read-only attribute is not set, for the
            // open-for-read and open-for-write probes further down.
            List<string> fileList = new List<string>(10);
            try
            {
                //in this point i really want to know if the project is uncreatable or damaged!
                IStarterFileInfo projectPath = StarterFileInfo.FromExistingPath(project, false);
                // Unlike CheckProjectFilesExists, a missing project here means "not read-only"
                // rather than an error.
                if (projectPath == null)
                {
                    return false;
                }

                //Changed Win32 API to .Net.NetFramework don't mix these routines.
                string projectFolder = Path.GetDirectoryName(projectPath.StarterFilePath);
                if (!Directory.Exists(projectFolder))
                {
                    return false;
                }
                // A read-only medium makes the whole project read-only, so the per-file checks are
                // skipped.
                if (SafeNativeMethods.IsMediaReadOnly(projectFolder))
                {
                    return true;
                }

                string systemFolder = Path.Combine(projectFolder, s_SysFolder);

                // The .plf and .idx files in System are checked only for the attribute; they are
                // not added to the open probe.
                foreach (string file in Directory.GetFiles(systemFolder, "*" + ProjectExtension))
                {
                    if ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        return true;
                    }
                }

                foreach (string file in Directory.GetFiles(systemFolder, "*" + s_Idx))
                {
                    if ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        return true;
                    }
                }

                string[] extensions;
                // The three settings lists are each expected to hold extensions with their leading
                // dot, because each one is used as "*" + extension.
                extensions = CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedProjectsExtensionSetting);
                foreach (string extension in extensions)
                {
                    foreach (string file in Directory.GetFiles(projectFolder, "*" + extension))
                    {
                        if ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            return true;
                        }

                        fileList.Add(file);
                    }
                }

                extensions = CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedLocalSessionExtensionSetting);
                foreach (string extension in extensions)
                {
                    foreach (string file in Directory.GetFiles(projectFolder, "*" + extension))
                    {
                        if ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            return true;
                        }

                        fileList.Add(file);
                    }
                }

                extensions = CommonServices.SettingsService.InstallationSettings.GetValue<string[]>(s_SupportedLibraryExtensionSetting);
                foreach (string extension in extensions)
                {
                    foreach (string file in Directory.GetFiles(projectFolder, "*" + extension))
                    {
                        if ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            return true;
                        }

                        fileList.Add(file);
                    }
                }

                // The mere presence of a system-library file in the project folder makes the
                // project count as read-only, whatever its attributes.
                if (Directory.GetFiles(projectFolder, "*" + CommonServices.SettingsService.InstallationSettings.GetValue<string>(s_SystemLibraryExtensionSetting)).Length != 0)
                {
                    return true;
                }

                //problem: if a device is cam card the file attributs are not in read only, but the file can only be opened not created
                foreach (string file in fileList)
                {
                    //read
                    File.OpenRead(file).Close();
                }

                // Reads run first, outside this try, so a file that cannot even be read is handled
                // by the outer catch as "not read-only". Only write failures here mean read-only.
                // File.OpenWrite creates nothing new, because every listed file already exists.
                try
                {
                    foreach (string file in fileList)
                    {
                        //write
                        File.OpenWrite(file).Close();
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    return true;
                }
                catch (IOException ex)
                {
                    // 32 = ERROR_SHARING_VIOLATION
                    if (Win32Error.HResultToErrorCode(Marshal.GetHRForException(ex)) == 32u)
                    {
                        // A sharing violation (Win32 error 32) means the file is in use, not
                        // read-only. It is rethrown, and IsProjectDeletable turns it into
                        // ProjectNotDeletableException.
                        throw;
                    }

                    return true;
                }

                return false;
            }
            catch (UnauthorizedAccessException)
            {
                // Outside the write probe, access and IO errors mean "not read-only", except for
                // sharing violations, which are rethrown below.
                return false;
            }
            catch (IOException ex)
            {
                // 32 = ERROR_SHARING_VIOLATION
                if (Win32Error.HResultToErrorCode(Marshal.GetHRForException(ex)) == 32u)
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Determines whether the project is completly read-only (or parts of the project, like a file or a directory).
        /// If FileAttributes.ReadOnly not present, it tries to open and write each file in the Siemens.Automation.Plf/System folder
        /// </summary>
        /// <param name="project">absolute path to a project</param>
        /// <returns>true if the project is read-only</returns>
        /// <exception cref="ProjectNotDeletableException">If project is not deletable for any reason</exception>
        /// <remarks>If reason is readonly no exception is thrown.</remarks>
        public static bool IsProjectDeletable(string project)
        {
            try
            {
                // A read-only project is reported as not deletable without an exception. Only an
                // in-use file (a rethrown sharing violation) or other escaping errors become
                // ProjectNotDeletableException.
                return !IsReadOnly(project);
            }
            catch (IOException)
            {
                throw new ProjectNotDeletableException();
            }
            catch (UnauthorizedAccessException)
            {
                throw new ProjectNotDeletableException();
            }
        }

        /// <summary>
        /// Copies the directory including subdirectory and files. Optional you could delete read only flag.
        /// There is the possibility to remove the origin directory, for realization of a move directory operation.
        /// </summary>
        /// <param name="originDirectory">Path to origin directory</param>
        /// <param name="destinationDirectory">Path to destination directory</param>
        /// <param name="deleteOriginDirectory">Set true to delete the origin directory</param>
        /// <param name="removeReadOnlyFlag">Set true to remove the read only flag</param>
        /// <param name="excludedDirectories">Provide a list of directories to exclude</param>
        /// <param name="excludedFiles">Provide a list of files to exclude</param>
        public static void CopyDirectory(string originDirectory, string destinationDirectory, bool deleteOriginDirectory, bool removeReadOnlyFlag, string[] excludedDirectories, string[] excludedFiles)
        {
            // Null exclusion lists are rejected; pass an empty array to exclude nothing.
            if (excludedDirectories == null)
            {
                throw new ArgumentNullException("excludedDirectories");
            }

            if (excludedFiles == null)
            {
                throw new ArgumentNullException("excludedFiles");
            }

            try
            {
                //Absolute paths:
                IStarterFileInfo sourceStarterFileInfo = StarterFileInfo.FromExistingPath(originDirectory, true);
                IStarterFileInfo destDirStarterFileInfo = StarterFileInfo.FromFilePath(destinationDirectory, true);

                // Copying a project onto itself is refused before anything is written.
                if (sourceStarterFileInfo.ProjectPath == destDirStarterFileInfo.ProjectPath)
                {
                    throw new IdenticalPathException();
                }

                string[] excludedDirs = new string[excludedDirectories.Length];
                int i = 0;
                foreach (string dir in excludedDirectories)
                {
                    // Exclusions are given relative to originDirectory and made absolute here.
                    // Copy compares them against full paths without regard to case.
                    excludedDirs[i++] = Path.Combine(originDirectory, dir);
                }

                string[] excludedFls = new string[excludedFiles.Length];
                i = 0;
                foreach (string file in excludedFiles)
                {
                    excludedFls[i++] = Path.Combine(originDirectory, file);
                }

                //copy all files and folders
                Copy(sourceStarterFileInfo.ProjectPath, destDirStarterFileInfo.ProjectPath, removeReadOnlyFlag, excludedDirs, excludedFls);

                // rename the plf from m_OriginDirectory to m_DestinationDirectory
                File.Move(StarterFileInfo.FromExistingPath(destDirStarterFileInfo.ProjectPath, true).StarterFilePath, destDirStarterFileInfo.StarterFilePath);

                // The source is deleted only after the copy and the rename have both succeeded. A
                // failure earlier therefore leaves the source intact.
                if (deleteOriginDirectory)
                {
                    //delete all objects in path of the project m_OriginDirectory
                    DeleteStructure(sourceStarterFileInfo.ProjectPath);
                }
            }
            catch (FileNotFoundException ex)
            {
                throw new ProjectPartiallyDeletedException("The project " + originDirectory + " has been partially deleted and is therefore unusable. See InnerException for more details", ex, originDirectory);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new ProjectNotFoundException("The project " + originDirectory + " can not be found. See InnerException for more details", ex, originDirectory);
            }
        }

        private static string GetPlfPath(string path)
        {
            // Resolution order: first as a file path, then as a project directory, then as a
            // library directory. If all three fail, the input is returned unchanged.
            StarterFileInfoParam param = new StarterFileInfoParam() { DirectoryPath = path, IsLibrary = false, ThrowException = false };

            string fullPlfPath;
            IStarterFileInfo projInfo = StarterFileInfo.FromFilePath(path, false);
            if (projInfo == null)
            {
                projInfo = StarterFileInfo.FromDirectoryPath(param);
            }

            if (projInfo == null)
            {
                param.IsLibrary = true;
                projInfo = StarterFileInfo.FromDirectoryPath(param);
            }

            if (projInfo == null)
            {
                fullPlfPath = path;
            }
            else
            {
                // This builds <project>\System\PEData.plf. For example, "C:\P" gives
                // "C:\P\System\PEData.plf".
                fullPlfPath = Path.Combine(projInfo.ProjectPath, Path.Combine(SysFolder, s_DataName + ProjectExtension));
            }

            return fullPlfPath;
        }

        private static string GetUserValue(string filePath)
        {
            XmlDocument xmlDoc = new SecureXmlDocument();
            // The XML is loaded through SecureXmlDocument and is not parsed directly with
            // XmlDocument.
            xmlDoc.Load(filePath);
            XmlNode xmlNode = xmlDoc.SelectSingleNode("//User");
            // A missing User element yields an empty string, and CheckForInfoFiles then treats the
            // file as having no other user.
            return xmlNode?.InnerText ?? string.Empty;
        }

        internal static bool CheckForInfoFiles(string fullProjectPath)
        {
            try
            {
                // A trailing backslash is trimmed first, so "C:\P\" and "C:\P" both give the
                // parent "C:\" and not "C:\P".
                string projectFolderPath = Path.GetDirectoryName(fullProjectPath?.TrimEnd('\\'));
                if (!Directory.Exists(projectFolderPath))
                {
                    return false;
                }

                // Only the first *.info file found is examined.
                string infoFilePath = Directory.GetFiles(projectFolderPath, "*.info").FirstOrDefault();
                string lastOpenedUserName = "";
                if (infoFilePath != null)
                {
                    lastOpenedUserName = GetUserValue(infoFilePath);
                }
                else
                {
                    return false;
                }

                string currentWindowsUser = SystemInfoProvider.GetUserName();
                currentWindowsUser = currentWindowsUser.Split('\\').Skip(1).FirstOrDefault();

                // This is true only when an info file names a user other than the current one; an
                // empty stored name gives false.
                return lastOpenedUserName != currentWindowsUser && !string.IsNullOrEmpty(lastOpenedUserName);
            }
            catch (ArgumentException)
            {
                // An ArgumentException, for example from invalid path characters, gives false. IO
                // errors and XML errors are not caught here.
                return false;
            }
        }

        internal static void Copy(string originDirectory, string destinationDirectory, bool removeReadOnlyFlag, IList<string> excludedDirectories)
        {
            Copy(originDirectory, destinationDirectory, removeReadOnlyFlag, excludedDirectories, new List<string>());
        }

        internal static void Copy(string originDirectory, string destinationDirectory, bool removeReadOnlyFlag, IList<string> excludedDirectories, IList<string> excludedFiles)
        {
            // An excluded directory is skipped together with its whole subtree, because the
            // recursion stops at this check.
            if (!Directory.Exists(originDirectory) || excludedDirectories.Contains(originDirectory, StringComparer.CurrentCultureIgnoreCase))
            {
                return;
            }

            if (!Directory.Exists(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            //copy files
            foreach (string file in Directory.GetFiles(originDirectory))
            {
                // Each file gets up to 3 copy attempts. Only IOException is retried, and the third
                // failure is rethrown.
                int attempt = 3;
                bool success = false;
                while (!success && attempt > 0)
                {
                    string dest = "";
                    try
                    {
                        // The break leaves only the retry loop, so an excluded file is skipped and
                        // the outer loop moves on to the next file.
                        if (excludedFiles.Contains(file, StringComparer.CurrentCultureIgnoreCase))
                        {
                            break;
                        }

                        dest = Path.Combine(destinationDirectory, Path.GetFileName(file));
                        // The last argument is passed as true.
                        SafeNativeMethods.Win32Copy(file, dest, true);
                        FileAttributes attributes = File.GetAttributes(dest);
                        if (removeReadOnlyFlag && (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            //if the copy is flagged removeReadOnlyFlag the flag will be removed.
                            File.SetAttributes(dest, attributes ^ FileAttributes.ReadOnly);
                        }

                        success = true;
                    }
                    catch (PathTooLongException)
                    {
                        // This must stay ahead of the IOException catch: PathTooLongException
                        // derives from it and must not be retried.
                        throw new ProjectNameTooLongException("The new project name of path is too long for your operating System", dest);
                    }
                    catch (IOException)
                    {
                        attempt--;
                        if (attempt == 0)
                        {
                            throw;
                        }
                    }
                }
            }

            //copy subdirectories
            foreach (string dir in Directory.GetDirectories(originDirectory))
            {
                string dirInfo = Path.GetFileName(dir);
                string destToCopy = Path.Combine(destinationDirectory, Path.GetFileName(dir));

                //Do not copy the tmp folder as those identities folder names can conflict also between users
                if (dirInfo == TempFolder)
                {
                    continue;
                }

                try
                {
                    // The directory is only recreated if it isn't already there and is not to be excluded.
                    if (!Directory.Exists(destToCopy) && !excludedDirectories.Contains(dir, StringComparer.CurrentCultureIgnoreCase))
                    {
                        Directory.CreateDirectory(destToCopy);
                    }
                }
                catch (PathTooLongException)
                {
                    throw new ProjectNameTooLongException("The new project name of path is too long for your operating System", dir);
                }

                // Recursion happens even for excluded directories. The check at the top of Copy
                // then returns before anything is created or copied.
                Copy(dir, destToCopy, removeReadOnlyFlag, excludedDirectories, excludedFiles);
            }
        }
    }
}
