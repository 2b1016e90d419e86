using System.IO;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.IO;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Offers File Operations regarding the user specific folder.
    /// </summary>
    [PublicUse]
    public interface IUserFileService
    {
        /// <summary>
        /// Opens a subdirectory for reading.
        /// If you want to apply write operations on this directory,
        /// use <see cref="IWriteableDirectory"/> or <see cref="GetDirectoryForWrite"/>.
        /// </summary>
        /// <param name="absolutePath">Absolute path of directory to read from.</param>
        /// <returns>An interface to the directory.</returns>
        IDirectory GetDirectoryForRead(string absolutePath);
        /// <summary>
        /// Opens a subdirectory for reading and writing.
        /// </summary>
        /// <param name="absolutePath">Absolute path of directory to read from.</param>
        /// <returns>An interface to the directory.</returns>
        IWriteableDirectory GetDirectoryForWrite(string absolutePath);
    }
}
