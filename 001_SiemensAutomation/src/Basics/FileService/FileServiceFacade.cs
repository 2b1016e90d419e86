using System.IO;
using System.Threading;
using Siemens.Automation.Basics.FileService.Private;
using Siemens.Automation.Basics.FileService.Robustness.Private;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Utilities.DynamicConfiguration;

namespace Siemens.Automation.Basics.FileService
{
    /// <summary>
    /// Access to the file services: <see cref="FileService"/> reads and writes the files of the
    /// installation (below <see cref="PlatformEnvironment.RootDirectory"/>), of the all-users folder
    /// and of the temp folder; <see cref="UserFileService"/> works on the user's files.
    /// </summary>
    [PublicUse]
    public static class FileServiceFacade
    {
        private static readonly System.Lazy<IFileService> s_FileService =
            Lazy.Create<IFileService>(CreateFileService, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly System.Lazy<IUserFileService> s_UserFileService =
            Lazy.Create<IUserFileService>(() => new UserFileServiceImpl(new FileSystemAccessLayer()), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// The file service of the installation, all-users and temp areas.
        /// </summary>
        public static IFileService FileService
        {
            get { return s_FileService.Value; }
        }

        /// <summary>
        /// The file service of the user's files.
        /// </summary>
        public static IUserFileService UserFileService
        {
            get { return s_UserFileService.Value; }
        }

        private static IFileService CreateFileService()
        {
            IDynamicAccess installationAccess = new DynamicAccess(PlatformEnvironment.RootDirectory);
            // The all-users folder is named by a deployment file that is read through this file service.
            IDynamicAccess allUsersAccess = new DynamicAccess(() => PackagingService.Private.PackagingHelper.AllUserDirectory);
            IDynamicAccess tempAccess = new DynamicAccess(Path.GetTempPath());
            var directoryMapper = new DirectoryMapper(installationAccess, allUsersAccess, tempAccess, DirectoryMapper.CreateMappingCollection());
            return new FileServiceImpl(installationAccess, allUsersAccess, tempAccess, directoryMapper);
        }
    }
}
