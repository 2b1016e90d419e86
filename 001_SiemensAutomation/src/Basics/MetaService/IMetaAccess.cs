using System;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.MetaService
{
    /// <summary>
    /// Read access to the meta files of one service; dispose it to close the access.
    /// </summary>
    [PublicUse]
    public interface IMetaAccess : IDisposable
    {
        /// <summary>
        /// Name of the service whose meta files are accessed.
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// Names of all meta xml files of the service.
        /// </summary>
        string[] GetFiles();

        /// <summary>
        /// True if the service has the meta file <paramref name="filename"/>.
        /// </summary>
        bool Exists(string filename);

        /// <summary>
        /// Opens the meta file <paramref name="filename"/> for reading.
        /// </summary>
        PlatformStream Open(string filename);

        /// <summary>
        /// Checks the integrity of the meta files.
        /// </summary>
        IIntegrityCheckResult ValidateIntegrity();
    }
}
