/*
 * Hands out packaging objects only through explicit interface members, so callers reach them
 * through the facade interfaces and not through the class itself. Reading and writing a stream
 * package share one implementation type, told apart by its FileAccess mode: Open passes Read and
 * Create passes Write. The overloads without a PackagingParameter pass null in its place.
 */
using System.IO;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.Basics.PackagingService.Private;

namespace Siemens.Automation.PackagingService
{
    /// <summary>
    /// The packaging service: packages from streams, package folders of the installation
    /// (<see cref="PackagingContainer"/>) and single installed files.
    /// </summary>
    internal sealed class PackagingServiceFacade : IPackagingServiceInternalFacade
    {
        IPackagingService IPackagingServiceFacade.Open(Stream stream)
        {
            return new PackagingImplementation(stream, null, FileAccess.Read);
        }

        IPackagingService IPackagingServiceFacade.Open(Stream stream, PackagingParameter parameter)
        {
            return new PackagingImplementation(stream, parameter, FileAccess.Read);
        }

        /// <summary>
        /// A directory is opened as a container built on the shared file service of
        /// FileServiceFacade, not on a stream.
        /// </summary>
        IValidatingPackagingService IPackagingServiceFacade.Open(string directory)
        {
            return new PackagingContainer(directory, FileServiceFacade.FileService);
        }

        /// <summary>
        /// Wraps the file path in a PlatformStream without going through any packaging type.
        /// </summary>
        PlatformStream IPackagingServiceFacade.OpenFile(string file)
        {
            return new PlatformStream(file);
        }

        IPackagingGenerator IPackagingServiceFacade.Create(Stream stream)
        {
            return new PackagingImplementation(stream, null, FileAccess.Write);
        }

        IPackagingGenerator IPackagingServiceFacade.Create(Stream stream, PackagingParameter parameter)
        {
            return new PackagingImplementation(stream, parameter, FileAccess.Write);
        }

        /// <summary>
        /// Reachable only through the internal facade interface; unlike Open(string), it passes no
        /// file service to the container.
        /// </summary>
        IValidatingPackagingService IPackagingServiceInternalFacade.OpenInstallationAndAllUsers(string directory)
        {
            return new PackagingContainerAllUsers(directory);
        }
    }
}
