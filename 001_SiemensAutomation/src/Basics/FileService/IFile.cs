using System;
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Gives abstraction on files
    /// </summary>
    /// <remarks>If you need to open a file with writing rights, just
    /// use <see cref="IWriteableFile.OpenWrite"/>.</remarks>
    [PublicUse]
    public interface IFile : IDisposable
    {
        /// <summary>
        /// The name of the file.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Returns this file's physical path on the local file system.
        /// </summary>
        /// <remarks>
        /// This is being used for diagnostics only. 
        /// All file or directory access should be done
        /// using the directory's methods/properties.
        /// </remarks>
        string DiagnosticsPath { get; }
        /// <summary>
        /// Returns the size of the file.
        /// </summary>
        long Size { get; }
        /// <summary>
        /// Returns the modified timestamp.
        /// </summary>
        DateTime ModifiedTime { get; }
        /// <summary>
        /// Opens the file for reading purpose.
        /// If you need to write to this file, look
        /// at <see cref="IWriteableFile"/>
        /// </summary>
        /// <returns>A stream to the file.</returns>
        Stream OpenRead();
    }
}
