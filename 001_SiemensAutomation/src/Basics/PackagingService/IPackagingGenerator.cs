using System;
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.PackagingService
{
    /// <summary>
    /// Writes files into a package.
    /// </summary>
    [PublicUse]
    public interface IPackagingGenerator : IDisposable
    {
        /// <summary>
        /// Adds the content of <paramref name="stream"/> as the file <paramref name="filename"/>.
        /// </summary>
        void AddFile(string filename, Stream stream);
    }
}
