using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Gives abstraction on a Directory for write operations
    /// </summary>
    [PublicUse]
    public interface IWriteableDirectory : IDirectory
    {
        /// <summary>
        /// Creates a subdirectory within this directory.
        /// </summary>
        /// <param name="directoryName">The name of the subdirectory to be created.</param>
        /// <returns>An interface to the created directory.</returns>
        IWriteableDirectory CreateDirectory(string directoryName);
        /// <summary>
        /// Deletes a subdirectory within this directory.
        /// </summary>
        /// <param name="directoryName">The name of the subdirectory to be deleted.</param>
        void DeleteDirectory(string directoryName);

        /// <summary>
        /// Creates a file in this directory.
        /// </summary>
        /// <param name="fileName">The name of the file to be created.</param>
        /// <returns>A stream to work on the file.</returns>
        IWriteableFile CreateFile(string fileName);

        /// <summary>
        /// Deletes a file in this directory.
        /// </summary>
        /// <param name="fileName">The name of the file to be deleted.</param>
        void DeleteFile(string fileName);
    }
}
