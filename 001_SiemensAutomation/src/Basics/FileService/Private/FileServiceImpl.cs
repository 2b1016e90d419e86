/*
 * Routes file-service requests to one of three dynamic-access back ends (installation,
 * all-users-before-installation and temp), with a directory mapper taking precedence for reads.
 * Each read-style call first asks the mapper whether the path is in its mapping table and, if so,
 * lets the mapper answer. Otherwise string-path calls go to the installation access, and FilePath
 * calls go to the access that GetAccess picks from the path's Strategy. Calls that write, delete,
 * create, rename, move or copy skip the mapper and go straight to the strategy's access.
 * Operations on two paths require both paths to share one strategy, because a single access
 * carries them out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics.FileService.Robustness.Private;
using Siemens.Automation.Diagnostics.Client;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Utilities;
using Siemens.Automation.Utilities.IO;
using Siemens.Automation.Utilities.ApplicationConfiguration;
using Siemens.Automation.Utilities.DynamicConfiguration;
using Siemens.Automation.Basics.MetaService.Private;


namespace Siemens.Automation.Basics.FileService.Private
{
    internal class FileServiceImpl : IFileService
    {
        /// <summary>
        /// Default target for every string-path call, and for FilePath values whose Strategy is
        /// Installation.
        /// </summary>
        private readonly IDynamicAccess m_InstallationAccess;
        private readonly IDynamicAccess m_AllUserInstallationAccess;
        private readonly IDynamicAccess m_TempAccess;
        /// <summary>
        /// Consulted before the accesses on read-style calls; when a path is in its mapping table,
        /// its answer replaces the access's answer.
        /// </summary>
        private readonly DirectoryMapper m_DirectoryMapper;

        /// <summary>
        /// Returns the access for the strategy, viewed as its configuration interface. The explicit
        /// cast throws InvalidCastException if that access object does not implement
        /// IDynamicConfiguration. Unlike GetAccess, an unknown strategy yields null instead of an
        /// exception, so callers must check the result.
        /// </summary>
        internal IDynamicConfiguration GetConfiguration(FileServiceStrategy strategy)
        {
            switch( strategy )
            {
                case FileServiceStrategy.Installation:
                    return (IDynamicConfiguration)m_InstallationAccess;
                case FileServiceStrategy.AllUsersBeforeInstallation:
                    return (IDynamicConfiguration)m_AllUserInstallationAccess;
                case FileServiceStrategy.Temp:
                    return (IDynamicConfiguration)m_TempAccess;

                default: 
                    return null;
            }
        }

        /// <summary>
        /// Creates a new instance of FileServiceImpl
        /// </summary>
        /// <param name="installationAccess">The DynamicAccess with all installed resources</param>
        /// <param name="allUsersAccess">The DynamicAccess with all resources which can be installed. 
        /// This is used during installation, before the resources can be installed.</param>
        /// <param name="tempAccess">The DynamicAccess with all temporarily installed resources</param>
        internal FileServiceImpl(IDynamicAccess installationAccess, IDynamicAccess allUsersAccess, IDynamicAccess tempAccess, DirectoryMapper directoryMapper)
        {
            // Arguments are stored without null checks. InvalidateCache dereferences all three
            // accesses, and most calls dereference the mapper, so these arguments must be non-null
            // for those calls to work.
            m_InstallationAccess = installationAccess;
            m_AllUserInstallationAccess = allUsersAccess;
            m_TempAccess = tempAccess;
            m_DirectoryMapper = directoryMapper;
        }

        /// <summary>
        /// String-path variant: a path that is not in the mapping table is checked only against the
        /// installation access, never against the all-users or temp one.
        /// </summary>
        bool IFileService.FileExists(string relativePath)
        {
            if(m_DirectoryMapper.IsFileInMappingTable(relativePath))
            {
                return m_DirectoryMapper.FileExists(relativePath);
            }

            return m_InstallationAccess.FileExists(relativePath);
        }

        PlatformStream IFileService.OpenFile(string relativeFilePath)
        {
            if (m_DirectoryMapper.IsFileInMappingTable(relativeFilePath))
            {
                return m_DirectoryMapper.OpenFile(relativeFilePath);
            }

            // The utility stream is wrapped so that the caller gets a PlatformStream carrying that
            // stream's IsClearText flag.
            UtilityStream stream = m_InstallationAccess.OpenFile(relativeFilePath);
			return new PlatformStream(stream, stream.IsClearText); 
        }

        Stream IFileService.OpenFileForWriting(string relativeFilePath)
        {
            // Unlike the read calls, this one never consults the directory mapper, so even a
            // mapped path is opened through the installation access.
            return m_InstallationAccess.OpenFileForWriting(relativeFilePath);
        }

        IList<string> IFileService.GetAllFiles(string relativeFolderPath, GetFilesOptions options)
        {
            // Folder paths are tested with IsPathInMappingTable, while file paths elsewhere use
            // IsFileInMappingTable.
            if (m_DirectoryMapper.IsPathInMappingTable(relativeFolderPath))
            {
                // With no pattern given, "*.*" is passed so the mapper or the access matches files
                // of any name; the pattern overload below routes the same way.
                return m_DirectoryMapper.GetAllFiles(relativeFolderPath, "*.*", options);
            }

            return m_InstallationAccess.GetAllFiles(relativeFolderPath, "*.*", options);
        }

        IList<string> IFileService.GetAllFiles(string relativeFolderPath, string pattern, GetFilesOptions options)
        {
            if (m_DirectoryMapper.IsPathInMappingTable(relativeFolderPath))
            {
                return m_DirectoryMapper.GetAllFiles(relativeFolderPath, pattern, options);
            }

            return m_InstallationAccess.GetAllFiles(relativeFolderPath, pattern, options);
        }

        string IFileService.GetAbsolutePath(string relativeFilePath)
        {
            if (m_DirectoryMapper.IsFileInMappingTable(relativeFilePath))
            {
                return m_DirectoryMapper.GetAbsolutePath(relativeFilePath);
            }

            return m_InstallationAccess.GetAbsolutePath(relativeFilePath);
        }

        #region IFileService functions

        /// <summary>
        /// FilePath variant: the null check comes first because both the mapper lookup and
        /// GetAccess dereference the argument.
        /// </summary>
        bool IFileService.ExistsFile(FilePath filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            if (m_DirectoryMapper.IsFileInMappingTable(filePath))
            {
                return m_DirectoryMapper.ExistsFile(filePath);
            }

            IDynamicAccess access = GetAccess(filePath);
            // Only the relative part is passed down, because the strategy has already been used to
            // choose the access.
            return access.ExistsFile(filePath.RelativePath);
        }

        bool IFileService.ExistsDirectory(FilePath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if(m_DirectoryMapper.IsPathInMappingTable(path))
            {
                return m_DirectoryMapper.ExistsDirectory(path);
            }
                               
            IDynamicAccess access = GetAccess(path);          
            return access.ExistsDirectory(path.RelativePath); 
        }

        /// <summary>
        /// Follows the same route as ExistsFile: mapper first for mapped files, otherwise the
        /// strategy's access reports the size.
        /// </summary>
        long IFileService.GetFileSize(FilePath filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            if (m_DirectoryMapper.IsFileInMappingTable(filePath))
            {
                return m_DirectoryMapper.GetFileSize(filePath);
            }

            IDynamicAccess access = GetAccess(filePath);
            return access.GetFileSize(filePath.RelativePath);
        }

        DateTime IFileService.GetModifiedTime(FilePath filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            if (m_DirectoryMapper.IsFileInMappingTable(filePath))
            {
                return m_DirectoryMapper.GetModifiedTime(filePath);
            }

            IDynamicAccess access = GetAccess(filePath);
            return access.GetModifiedTime(filePath.RelativePath);
        }

        string IFileService.GetExtension(FilePath filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            // The result is purely textual: "cfg/a.xml" gives ".xml", and a name without a dot
            // gives an empty string. No access or mapper is consulted, and the file need not
            // exist.
            return Path.GetExtension(filePath.RelativePath);
        }

        IEnumerable<FilePath> IFileService.GetFiles(FilePath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (m_DirectoryMapper.IsPathInMappingTable(path))
            {
                return m_DirectoryMapper.GetFiles(path);
            }

            IDynamicAccess access = GetAccess(path);
            // The access returns plain strings, which are wrapped into FilePath values carrying
            // the same strategy as the queried folder.
            return ConvertFromStringToFilePathCollection(path, access.GetFiles(path.RelativePath));
        }

        IEnumerable<FilePath> IFileService.GetFiles(FilePath path, String pattern)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (m_DirectoryMapper.IsPathInMappingTable(path))
            {
                return m_DirectoryMapper.GetFiles(path, pattern);
            }

            IDynamicAccess access = GetAccess(path);
            return ConvertFromStringToFilePathCollection(path, access.GetFiles(path.RelativePath, pattern));
        }

        IEnumerable<FilePath> IFileService.GetDirectories(FilePath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (m_DirectoryMapper.IsPathInMappingTable(path))
            {
                return m_DirectoryMapper.GetDirectories(path);
            }

            IDynamicAccess access = GetAccess(path);
            return ConvertFromStringToFilePathCollection(path, access.GetDirectories(path.RelativePath));
        }

        IEnumerable<FilePath> IFileService.GetDirectories(FilePath path, System.IO.SearchOption opt)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            if (m_DirectoryMapper.IsPathInMappingTable(path))
            {
                // The SearchOption is passed through unchanged, so it decides between a top-level
                // and a recursive listing on both the mapper and the access routes.
                return m_DirectoryMapper.GetDirectories(path, opt);
            }

            IDynamicAccess access = GetAccess(path);
            return ConvertFromStringToFilePathCollection(path, access.GetDirectories(path.RelativePath, opt));
        }

        void IFileService.DeleteFile(FilePath filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            // No mapper check: deletion always acts on the access chosen by the path's strategy.
            IDynamicAccess access = GetAccess(filePath);
            access.DeleteFile(filePath.RelativePath);
        }

        void IFileService.RenameFile(FilePath oldFile, FilePath newFile)
        {
            if (oldFile == null)
                throw new ArgumentNullException("oldFile");

            if (newFile == null)
                throw new ArgumentNullException("newFile");

            // Both paths must share a strategy because a single access performs the rename. For
            // example, an Installation old file with a Temp new file throws before anything is
            // touched.
            if (oldFile.Strategy != newFile.Strategy)
                throw new InvalidOperationException("It is not allowed to Rename a file in to different locations.");

            IDynamicAccess access = GetAccess(oldFile);
            access.RenameFile(oldFile.RelativePath, newFile.RelativePath);
        }

        void IFileService.MoveFile(FilePath sourceFilePath, FilePath destinationFilePath)
        {
            if (sourceFilePath == null)
                throw new ArgumentNullException("sourceFilePath");

            if (destinationFilePath == null)
                throw new ArgumentNullException("destinationFilePath");

            // Same rule as rename: source and destination must resolve to the same access.
            if (sourceFilePath.Strategy != destinationFilePath.Strategy)
                throw new InvalidOperationException("It is not allowed to Move a file in to different locations.");

            IDynamicAccess access = GetAccess(sourceFilePath);
            access.MoveFile(sourceFilePath.RelativePath, destinationFilePath.RelativePath);
        }

        void IFileService.CopyFile(FilePath sourceFilePath, FilePath destinationFilePath, bool overwrite)
        {
            if (sourceFilePath == null)
                throw new ArgumentNullException("sourceFilePath");

            if (destinationFilePath == null)
                throw new ArgumentNullException("destinationFilePath");

            // Same-strategy rule, checked after both null checks so that a null argument is
            // reported as ArgumentNullException first.
            if (sourceFilePath.Strategy != destinationFilePath.Strategy)
                throw new InvalidOperationException("It is not allowed to CopyFile a file in to different locations.");

            // A file copy is delegated to the access's file copy with the same arguments.
            IDynamicAccess access = GetAccess(sourceFilePath);
            access.CopyFile(sourceFilePath.RelativePath, destinationFilePath.RelativePath, overwrite);
        }

        void IFileService.CreateDirectory(FilePath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");


            IDynamicAccess access = GetAccess(path);
            // Directory creation goes straight to the strategy's access, with no mapper check.
            access.CreateDirectory(path.RelativePath);
        }
    

        void IFileService.DeleteDirectory(FilePath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            IDynamicAccess access = GetAccess(path);

            access.DeleteDirectory(path.RelativePath);
        }

        void IFileService.RenameDirectory(FilePath path, FilePath newName)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (newName == null)
                throw new ArgumentNullException("newName");

            // The same-strategy guard also covers directory rename, move and copy below.
            if (path.Strategy != newName.Strategy)
                throw new InvalidOperationException("It is not allowed to RenameDirectory a file in to different locations.");

            IDynamicAccess access = GetAccess(path);

            access.RenameDirectory(path.RelativePath, newName.RelativePath);
        }

        void IFileService.MoveDirectory(FilePath path, FilePath destinationPath)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (destinationPath == null)
                throw new ArgumentNullException("destinationPath");

            if (path.Strategy != destinationPath.Strategy)
                throw new InvalidOperationException("It is not allowed to MoveDirectory a file in to different locations.");

            IDynamicAccess access = GetAccess(path);
            access.MoveDirectory(path.RelativePath, destinationPath.RelativePath);
        }

        void IFileService.CopyDirectory(FilePath path, FilePath destinationPath, bool overwrite)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (destinationPath == null)
                throw new ArgumentNullException("destinationPath");

            if (path.Strategy != destinationPath.Strategy)
                throw new InvalidOperationException("It is not allowed to CopyDirectory a file in to different locations.");

            IDynamicAccess access = GetAccess(path);
            // The overwrite flag is passed unchanged to the access, which decides how existing
            // targets are handled.
            access.CopyDirectory(path.RelativePath, destinationPath.RelativePath, overwrite);
        }

        Stream IFileService.ReadFile(FilePath relativeFilePath)
        {
            if (relativeFilePath == null)
                throw new ArgumentNullException("relativeFilePath");

            // Begin and End events cover only obtaining the stream, on both routes. End is written
            // only after a stream has been returned, and reading the stream happens later in the
            // caller.
            MetaServiceEventSource.Log.BeginReadFile(relativeFilePath);
            if (m_DirectoryMapper.IsFileInMappingTable(relativeFilePath))
            {
				Stream stream = m_DirectoryMapper.ReadFile(relativeFilePath);
                MetaServiceEventSource.Log.EndReadFile(relativeFilePath);
                return stream;
            }

            IDynamicAccess access = GetAccess(relativeFilePath);
			Stream stream2 = access.ReadFile(relativeFilePath.RelativePath);
            MetaServiceEventSource.Log.EndReadFile(relativeFilePath);
            return stream2;
        }

        Stream IFileService.CreateFile(FilePath relativeFilePath, string packageName)
        {
            if (relativeFilePath == null)
                throw new ArgumentNullException("relativeFilePath");

            IDynamicAccess access = GetAccess(relativeFilePath);
            // packageName is passed unchanged to the access; this class does not interpret it.
            return access.CreateFile(relativeFilePath.RelativePath, packageName);
        }

        Stream IFileService.WriteFile(FilePath relativeFilePath)
        {
            if (relativeFilePath == null)
                throw new ArgumentNullException("relativeFilePath");

            IDynamicAccess access = GetAccess(relativeFilePath);
            // WriteFile and WriteAppendFile differ only in which access method opens the stream;
            // neither consults the mapper.
            return access.WriteFile(relativeFilePath.RelativePath);
        }

        Stream IFileService.WriteAppendFile(FilePath relativeFilePath)
        {
            if (relativeFilePath == null)
                throw new ArgumentNullException("relativeFilePath");

            IDynamicAccess access = GetAccess(relativeFilePath);
            return access.WriteAppendFile(relativeFilePath.RelativePath);
        }

        string IFileService.GetAbsolutePath(FilePath relativeFilePath)
        {
            if (relativeFilePath == null)
                throw new ArgumentNullException("relativeFilePath");

            // A file under a mapped folder resolves through the mapper, which picks the new or the
            // old folder.
            if (m_DirectoryMapper.IsFileInMappingTable(relativeFilePath))
            {
                return m_DirectoryMapper.GetAbsolutePath(relativeFilePath);
            }

            // Unmapped files resolve through the strategy's access, unlike the string overload,
            // which always uses the installation access.
            IDynamicAccess access = GetAccess(relativeFilePath);
            return access.GetAbsolutePath(relativeFilePath.RelativePath);
        }

        void IFileService.InvalidateCache()
        {
            // Clears all three accesses, whichever strategy callers used; the mapper's state is
            // not touched.
            m_InstallationAccess.InvalidateCache();
            m_AllUserInstallationAccess.InvalidateCache();
            m_TempAccess.InvalidateCache();
        }

        void IFileService.InvalidateCache(string relativePath)
        {
            // The same relative path string is invalidated in each access.
            m_InstallationAccess.InvalidateCache(relativePath);
            m_AllUserInstallationAccess.InvalidateCache(relativePath);
            m_TempAccess.InvalidateCache(relativePath);
        }

        /// <summary>
        /// Public, so it can also be called on the class directly. There is no mapper check, so the
        /// integrity check always runs on the strategy's access.
        /// </summary>
        public IIntegrityCheckResult CheckDirectoryIntegrity(FilePath filePath)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            Siemens.Automation.Utilities.ApplicationConfiguration.IIntegrityCheckResult result = GetAccess(filePath).CheckDirectoryIntegrity(filePath.RelativePath);
            // The utility-layer result is copied into this namespace's IntegrityCheckResult.
            return IntegrityCheckResult.FromBasicIntegrityResult(result);
        }

        #endregion IFileService functions

        #region private functions

        /// <summary>
        /// Requires a non-null filePath; every caller checks for null first. Any strategy value
        /// outside the three cases, such as an integer cast to the enum, throws an
        /// InvalidOperationException that names the value.
        /// </summary>
        private IDynamicAccess GetAccess(FilePath filePath)
        {

            switch (filePath.Strategy)
            {
                case FileServiceStrategy.Installation:
                    return m_InstallationAccess;
                case FileServiceStrategy.AllUsersBeforeInstallation:
                    return m_AllUserInstallationAccess;
                case FileServiceStrategy.Temp:
                    return m_TempAccess;

                default:
                    throw new InvalidOperationException(String.Format("The enum {0} is not a valid FileStrategy.", filePath.Strategy));
            }
        }

        /// <summary>
        /// Builds the list eagerly, so the result can be enumerated more than once. An empty input
        /// yields an empty list, and each child keeps the parent's strategy.
        /// </summary>
        private static IEnumerable<FilePath> ConvertFromStringToFilePathCollection(FilePath filePath, IEnumerable<string> paths)
        {
            IList<FilePath> filePaths = new List<FilePath>();
            foreach (string path in paths)
            {
                filePaths.Add(FilePath.CreateFilePath(filePath.Strategy, path));
            }
            return filePaths;
        }

        #endregion
    }
}
