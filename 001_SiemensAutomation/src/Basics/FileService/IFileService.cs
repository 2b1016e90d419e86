using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Utilities;
using ApplicationConfiguration = Siemens.Automation.Utilities.ApplicationConfiguration;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// File Service
    /// </summary>
    [PublicUse]
    public interface IFileService
	{
        /// <summary>
        /// Test File existance in WinCC/Plus mode, MultiUser store, or COMMON/LOCAL SETTING/Programme folder
        /// </summary>
        /// <param name="filePath">Path to file (absolute or relative to ExeOrDllLocation)</param>
        /// <returns>true if found</returns>
        bool ExistsFile(FilePath filePath);

        /// <summary>
        /// Test exist of directory in WinCC/Plus mode
        /// </summary>
        /// <param name="path">Directory to be tested</param>
        /// <returns>true if found</returns>
        bool ExistsDirectory(FilePath path);


        /// <summary>
        /// Get the file size in byte
        /// </summary>
        /// <param name="filePath">Path to file (absolute or relative to ExeOrDllLocation)</param>
        /// <returns>file size in byte, -1 if file not on local control</returns>
        long GetFileSize(FilePath filePath);

        /// <summary>
        /// Get the file extension
        /// </summary>
        /// <param name="filePath">Path to file</param>
        /// <returns>file extension</returns>
        string GetExtension(FilePath filePath);

        /// <summary>
        /// Get the modified time.
        /// </summary>
        /// <param name="filePath">Path to file (absolute or relative to ExeOrDllLocation)</param>
        /// <returns>Modified time in DateTime</returns>
        DateTime GetModifiedTime(FilePath filePath);

        ///<summary>
        /// Check that the integrity of the subdirectory exists
        /// </summary>
        IIntegrityCheckResult CheckDirectoryIntegrity(FilePath filePath);

        /// <summary>
        /// find all files names in a path
        /// </summary>
        /// <param name="path">Path to the directory</param>
        /// <returns>File names with extension</returns>
        IEnumerable<FilePath> GetFiles(FilePath path);

        /// <summary>
        /// find all files with matching pattern in a path
        /// </summary>
        /// <param name="path">Directory to be searched</param>
        /// <param name="pattern">searchPattern</param>
        /// <returns>File names with extension</returns>
        IEnumerable<FilePath> GetFiles(FilePath path, string pattern);

        /// <summary>
        /// Find all directories in a directory 
        /// </summary>
        /// <param name="path">Path to the base directory</param>
        /// <returns>Directories found in path</returns>
        IEnumerable<FilePath> GetDirectories(FilePath path);

        /// <summary>
        ///  Find all directories in a directory 
        /// </summary>
        /// <param name="path">Path to the base directory</param>
        /// <param name="opt">indicate whether to search in all directories or just at top directory</param>
        /// <returns>Directories found in path</returns>
        IEnumerable<FilePath> GetDirectories(FilePath path, SearchOption opt);

        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="filePath">File to delete</param>
        void DeleteFile(FilePath filePath);

        /// <summary>
        /// Rename a file
        /// </summary>
        /// <param name="oldFile">old file name</param>
        /// <param name="newFile">new file name</param>
        void RenameFile(FilePath oldFile, FilePath newFile);

        /// <summary>
        /// Move a file to another directory
        /// </summary>
        /// <param name="sourceFilePath">original file</param>
        /// <param name="destinationFilePath">new file location</param>
        void MoveFile(FilePath sourceFilePath, FilePath destinationFilePath);

        /// <summary>
        /// Copy a file to another directory
        /// </summary>
        /// <param name="sourceFilePath">original file</param>
        /// <param name="destinationFilePath">new file location</param>
        /// <param name="overwrite">indicate whether we should overwrite the existing file</param>
        void CopyFile(FilePath sourceFilePath, FilePath destinationFilePath, bool overwrite);

        /// <summary>
        /// Create a single directory
        /// </summary>
        /// <remarks>
        /// Need to call multiple times if you want to create a directory with subdirectories.
        /// </remarks>
        void CreateDirectory(FilePath path);

        /// <summary>
        /// Delete a directory
        /// </summary>
        /// <remarks>
        /// directory must be empty.
        /// </remarks>
        /// <param name="path">Directory to be deleted</param>
        void DeleteDirectory(FilePath path);

        /// <summary>
        /// Command to Change the name of a directory
        /// </summary>
        /// <remarks>
        /// directory must be empty
        /// </remarks>
        /// <param name="path">The directory</param>
        /// <param name="newName">The new name of the directory</param>
        void RenameDirectory(FilePath path, FilePath newName);

        /// <summary>
        /// Move a directory to a new location
        /// </summary>
        /// <remarks>
        /// directory must be empty.
        /// </remarks>
        /// <param name="path">Current Directory</param>
        /// <param name="destinationPath">destination directory</param>
        void MoveDirectory(FilePath path, FilePath destinationPath);

        /// <summary>
        /// Copy a directory to a new location
        /// </summary>
        /// <remarks>
        /// directory must be empty.
        /// </remarks>
        /// <param name="path">Current Directory</param>
        /// <param name="destinationPath">destination directory</param>
        /// <param name="overwrite">indicate whether we should overwrite the existing file</param>
        void CopyDirectory(FilePath path, FilePath destinationPath, bool overwrite);

        /// <summary>
        /// Read a file and returns the stream
        /// </summary>
        /// <param name="relativeFilePath">relative path to file</param>
        /// <remarks>All the streams, once opened, should eventually be released.</remarks>
        /// <returns>The output stream</returns>
        Stream ReadFile(FilePath relativeFilePath);

        /// <summary>
        /// Create a file and returns the stream
        /// </summary>
        /// <param name="relativeFilePath">relative path to file</param>
        /// <param name="packageName">This is the name of the package for which we are creating this file.
        ///                           In case the package is not given then packageName would be 'null'</param>
        /// <remarks>All the streams, once opened, should eventually be released.</remarks>
        /// <returns>The output stream</returns>
        Stream CreateFile(FilePath relativeFilePath, string packageName);

        /// <summary>
        /// Write a file and returns a stream
        /// </summary>
        /// <param name="relativeFilePath">relative path to file</param>
        /// <remarks>All the streams, once opened, should eventually be released.</remarks>
        /// <returns>The output stream</returns>
        Stream WriteFile(FilePath relativeFilePath);

        /// <summary>
        /// Write file, returns an appendable stream to the file
        /// </summary>
        /// <param name="relativeFilePath">relative path to file</param>
        /// <returns>The output stream</returns>
        Stream WriteAppendFile(FilePath relativeFilePath);

        /// <summary>
        /// Initializes the Cache of the DeploymentUnit.meta file
        /// </summary>
        void InvalidateCache();

        /// <summary>
        /// Removes a single file from the cache.
        /// </summary>
        /// <param name="relativePath">Relative Path of the file to be removed from the cache.
        /// This parameter is case insensitive.</param>
        void InvalidateCache(string relativePath);
        /// <summary>
        /// Gets an absolute path to the directories managed by IFileService
        /// </summary>
        /// <param name="relativeFilePath">relative file path</param>
        /// <returns>absolute path</returns>
        string GetAbsolutePath(FilePath relativeFilePath);
        /// <summary>
        /// Gets an absolute path to the directories managed by IFileService
        /// </summary>
        /// <param name="relativeFilePath">relative file path</param>
        /// <returns>absolute path</returns>
        string GetAbsolutePath(string relativeFilePath);

        /// <summary>
        /// Check if the file exists in any package, either in readonly or in read/write mode.
        /// </summary>
        /// <param name="relativePath">Relative Path of the file to be checked</param>
        /// <returns>true if file exists!</returns>
        bool FileExists(string relativePath);
        
        /// <summary>
        /// Open a readonly Platform File.
        /// This API will take care of reading all the Meta Data files.
        /// There is no need of calling ReadFile and WriteFile APIs.
        /// Will throw Siemens.Automation.Basics.Exceptions.ExtendedBasicException 
        /// exception, if the file does not exist.
        /// </summary>
        /// <param name="relativeFilePath">File to be accessed</param>
        /// <returns>PlatformFile object for the file</returns>
        PlatformStream OpenFile(string relativeFilePath);

        /// <summary>
        /// Get a stream for writing
        /// </summary>
        /// <param name="relativeFilePath">Relative file path that has to be opened for write</param>
        /// <returns>The stream for writing</returns>
        Stream OpenFileForWriting(string relativeFilePath);

        /// <summary>
        /// Get the file list
        /// </summary>
        /// <param name="relativeFolderPath">relative file path</param>
        /// <param name="pattern">search pattern</param>
        /// <param name="options">To be set accordingly from GetFilesOptions.
        /// appConfig.GetFiles(relativeFolderPath, pattern, GetFilesOptions);
        /// appConfig.GetFiles(relativeFolderPath, pattern, GetFilesOptions.Recursive);
        /// appConfig.GetFiles(relativeFolderPath, pattern, GetFilesOptions.HandleDuplicates);
        /// appConfig.GetFiles(relativeFolderPath, pattern, GetFilesOptions.Recursive | GetFilesOptions.HandleDuplicates);
        /// </param>
        /// <returns>A list of relative file paths which match the pattern</returns>
        /// <remarks>If you are not sure about the expected usage rather use the overloaded method, 
        /// GetFiles with default search options rather than ReadFromCache.</remarks>
        IList<string> GetAllFiles(string relativeFolderPath, string pattern, ApplicationConfiguration.GetFilesOptions options);
        
        /// <summary>
        /// Same as GetFiles(relativeFolderPath, pattern) method
        /// </summary>
        /// <param name="relativeFolderPath">relative file path</param>
        /// <param name="options">To be set accordingly from GetFilesOptions.</param>
        /// <returns>A list of relative file paths which match the pattern</returns>
        /// <remarks>If you are not sure about the expected usage rather use the overloaded method, 
        /// GetFiles with default search pattern rather than ReadFromCache.</remarks>
        IList<string> GetAllFiles(string relativeFolderPath, ApplicationConfiguration.GetFilesOptions options); 
    }

    /// <summary>Internal service, use IFileService instead</summary>
    internal interface IFileSystemAccessLayer
    {
        /// <summary>Internal service, use IFileService instead</summary>
        bool DirectoryExists(string directoryPath);
        /// <summary>Internal service, use IFileService instead</summary>
        bool FileExists(string filePath);
        /// <summary>Internal service, use IFileService instead</summary>
        string[] GetFileList(string directoryPath);
        /// <summary>Internal service, use IFileService instead</summary>
        string[] GetFileList(string directoryPath, string pattern);
        /// <summary>Internal service, use IFileService instead</summary>
        string[] GetDirectoryList(string directoryPath);
        /// <summary>Internal service, use IFileService instead</summary>
        void CreateDirectory(string directoryPath);
        /// <summary>Internal service, use IFileService instead</summary>
        void DeleteDirectory(string directoryPath, bool recursive);
        /// <summary>Internal service, use IFileService instead</summary>
        void CreateFile(string filePath);
        /// <summary>Internal service, use IFileService instead</summary>
        void DeleteFile(string filePath);
        /// <summary>Internal service, use IFileService instead</summary>
        int GetHRForException(Exception e);
	}
}
