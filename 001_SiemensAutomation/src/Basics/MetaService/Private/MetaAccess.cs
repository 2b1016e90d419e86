/*
 * Exposes a named service's meta files through IMetaAccess, backed by a packaging store opened
 * under the path Meta combined with the service name. Two factories differ only in how that store
 * is opened, and each interface member forwards to the matching inherited member.
 */
using System.IO;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.PackagingService;

namespace Siemens.Automation.Basics.MetaService.Private
{
    internal class MetaAccess : MetaAccessBase, IMetaAccess, System.IDisposable
    {
        private const string META = "Meta";

        /// <summary>
        /// For service name "Log", the store path is Path.Combine("Meta", "Log"), e.g. Meta\Log on
        /// Windows.
        /// </summary>
        internal static IMetaAccess CreateMetaAccess(string serviceName)
        {
            return new MetaAccess(serviceName, PackagingAccess.Open(Path.Combine(META, serviceName)));
        }

        /// <summary>
        /// Opens the installation and all-users store instead of the plain one.
        /// </summary>
        internal static IMetaAccess CreateMetaAccessForInstallAndAllUsers(string serviceName)
        {
            return new MetaAccess(serviceName, PackagingAccess.OpenInstallationAndAllUsers(Path.Combine(META, serviceName)));
        }

        private MetaAccess(string serviceName, IValidatingPackagingService packagingService)
            : base(serviceName, packagingService)
        {
        }

        string IMetaAccess.ServiceName { get { return ServiceName; } }

        /// <summary>
        /// Explicit implementations, reachable only through an IMetaAccess reference.
        /// </summary>
        string[] IMetaAccess.GetFiles()
        {
            return GetFiles();
        }

        bool IMetaAccess.Exists(string filename)
        {
            return Exists(filename);
        }

        IO.PlatformStream IMetaAccess.Open(string filename)
        {
            return Open(filename);
        }

        IIntegrityCheckResult IMetaAccess.ValidateIntegrity()
        {
            return ValidateIntegrity();
        }


        /// <summary>
        /// Runs the inherited Dispose, then suppresses finalization for this instance.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            Dispose();
            System.GC.SuppressFinalize(this);
        }
    }
}
