using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Gives abstraction on a Directory
    /// </summary>
    /// <remarks>If you need to operate on this Directory for writing just create an <see cref="IWriteableDirectory"/>
    /// and use <see cref="IWriteableDirectory.DeleteDirectory"/> or <see cref="IWriteableDirectory.DeleteFile"/>.</remarks>
    [PublicUse]
    public interface IDirectory : IDisposable
    {
        /// <summary>
        /// Name of the directory
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Returns this directory's physical path on the local file system.
        /// </summary>
        /// <remarks>
        /// This is being used for diagnostics only. 
        /// All file or directory access should be done
        /// using the directory's methods/properties.
        /// </remarks>
        string DiagnosticsPath { get; }
        /// <summary>
        /// Opens a subdirectory for reading.
        /// If you want to apply write operations on this directory,
        /// use <see cref="IWriteableDirectory"/> or <see cref="IUserFileService.GetDirectoryForWrite(string)"/>.
        /// </summary>
        /// <param name="directoryName">The name of directory to read from.</param>
        /// <returns>An interface to the requested directory.</returns>
        IDirectory GetDirectory(string directoryName);
        /// <summary>
        /// Opens a subfile for reading.
        /// If you want to apply write operations on this file,
        /// use <see cref="IWriteableFile.OpenWrite"/>
        /// or <see cref="IUserFileService.GetDirectoryForWrite(string)"/>.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns>An interface to the requested file.</returns>
        IFile GetFile(string fileName);
        /// <summary>
        /// Checks for existance of a subdirectory in this directory.
        /// </summary>
        /// <param name="directoryName">The name of the subdirectory.</param>
        /// <returns>"true" if the subdirectory exists, "false" if it doesn't.</returns>
        bool DirectoryExists(string directoryName);
        /// <summary>
        /// Checks for existance of a file in this directory.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns>"true" if the file exists, "false" if it doesn't.</returns>
        bool FileExists(string fileName);
        /// <summary>
        /// Gets all files contained in the directory matching the given pattern.
        /// </summary>
        /// <param name="pattern">The searchpattern which the results are tested upon.</param>
        /// <returns>An enumerable containing the result set.</returns>
        IEnumerable<IFile> GetFiles(string pattern);
        /// <summary>
        /// Gets all files contained in the directory.
        /// </summary>
        /// <returns>An enumerable containing the result set.</returns>
        IEnumerable<IFile> GetFiles();
        /// <summary>
        /// Gets all directories contained in the directory.
        /// </summary>
        /// <returns>An enumerable containing the result set.</returns>
        IEnumerable<IDirectory> GetDirectories();
    }
}
