namespace Siemens.Automation.Basics.PackagingService
{
    using System.IO;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Utilities;
    using Siemens.Automation.PackagingService;
    using Siemens.Automation.ServiceLocator;
    using IO;

    /// <summary>
    /// Public Access to the Packaging Service
    /// </summary>
    [PublicUse]
    public static class PackagingAccess
    {
        /// <summary>
        /// One facade instance is created when the class is first used and shared by every call.
        /// All members simply forward to it.
        /// </summary>
        private static readonly IPackagingServiceInternalFacade s_PackagingServiceFacade
            = BasicServiceLocator.CreateInstance<IPackagingServiceInternalFacade>();

        /// <summary>
        /// Opens the specified stream for package reading.
        /// </summary>
        /// <param name="stream">Stream containing the package.</param>
        /// <returns>New package service.</returns>
        public static IPackagingService Open(Stream stream)
        {
            return s_PackagingServiceFacade.Open(stream);
        }

        /// <summary>
        /// Opens the specified stream for package reading with packaging parameters for the opening.
        /// </summary>
        /// <param name="stream">Stream containing the package.</param>
        /// <param name="parameter">Packaging parameter.</param>
        /// <returns>New augmented package service.</returns>
        public static IPackagingService Open(Stream stream, PackagingParameter parameter)
        {
            return s_PackagingServiceFacade.Open(stream, parameter);
        }

        /// <summary>
        /// Opens the specified directory as a virtual file system.
        /// </summary>
        /// <param name="directory">Directory containing the package.</param>
        /// <returns>New validating packaging service for reading.</returns>
        public static IValidatingPackagingService Open(string directory)
        {
            // Unlike the stream overloads, opening a directory returns a validating service that
            // reads the folder as a virtual file system.
            return s_PackagingServiceFacade.Open(directory);
        }

        /// <summary>
        /// Opens a stream for the specified file.
        /// </summary>
        /// <param name="file">Name of the file.</param>
        /// <returns>The created PlatformStream</returns>
        public static PlatformStream OpenFile(string file)
        {
            return s_PackagingServiceFacade.OpenFile(file);
        }

        /// <summary>
        /// Internal variant of Open(string directory), also for a directory, backed by a separate
        /// facade method.
        /// </summary>
        internal static IValidatingPackagingService OpenInstallationAndAllUsers(string directory)
        {
            return s_PackagingServiceFacade.OpenInstallationAndAllUsers(directory);
        }
        
        /// <summary>
        /// Creates the specified stream for package creation.
        /// </summary>
        /// <param name="stream">Stream for the package.</param>
        /// <returns>New package generator.</returns>
        public static IPackagingGenerator Create(Stream stream)
        {
            // The parameterless overload passes no packaging parameter. The overload below
            // forwards the given one.
            return s_PackagingServiceFacade.Create(stream);
        }

        /// <summary>
        /// Creates the specified stream for package creation with packaging parameters for the creation.
        /// </summary>
        /// <param name="stream">Stream for the package.</param>
        /// <param name="parameter">Packaging parameter.</param>
        /// <returns>New augmented package generator.</returns>
        public static IPackagingGenerator Create(Stream stream, PackagingParameter parameter)
        {
            return s_PackagingServiceFacade.Create(stream, parameter);
        }
    }
}
