using System;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.PackagingService
{
    /// <summary>
    /// Read access to the files of a package.
    /// </summary>
    [PublicUse]
    public interface IPackagingService : IDisposable
    {
        /// <summary>
        /// Names of all files of the package.
        /// </summary>
        string[] GetFiles();

        /// <summary>
        /// Names of the files of the package that match <paramref name="filter"/>.
        /// </summary>
        string[] GetFiles(string filter);

        /// <summary>
        /// Opens the file <paramref name="entryName"/> of the package.
        /// </summary>
        PlatformStream OpenStream(string entryName);

        /// <summary>
        /// True if the package has the file <paramref name="entryName"/>.
        /// </summary>
        bool Exists(string entryName);
    }
}
