using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Gives abstraction on writable files
    /// </summary>
    [PublicUse]
    public interface IWriteableFile : IFile
    {
        /// <summary>
        /// Gets a stream to the file that can be used for writing.
        /// </summary>
        /// <returns>Stream to the file.</returns>
        Stream OpenWrite();
    }
}
