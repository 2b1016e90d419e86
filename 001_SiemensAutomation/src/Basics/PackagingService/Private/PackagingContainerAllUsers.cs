/*
 * Serves the files of one package directory through the shared FileServiceFacade, using the
 * AllUsersBeforeInstallation strategy. The constructor accepts a relative path, or an absolute one
 * under either the platform root or the all-users directory, and keeps only the part below that
 * base. Reads and existence checks join the stored path with an entry name, and listings return
 * bare file names. Dispose does nothing, because the container holds no resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.PackagingService;

namespace Siemens.Automation.Basics.PackagingService.Private
{
    /// <summary>
    /// This Packaging Container stores files in the all users folder of the platform side.
    /// </summary>
    /// <remarks>
    /// This Packaging Container is needed for accessing the meta files from the packages 
    /// installed in the all users folder
    /// </remarks>
    /// <example>
    /// Opens the meta access stored in the packages folder of the all users directory.
    /// IPackagingService packagingContainer = new PackagingContainerAllUsers(@"Packages\Siemens.Automation.MetaService.Diagnostics.Basic.1509\1509.0.0.1");
    /// IMetaAccess metaAccess = MetaAccess.CreateMetaAccessForInstallAndAllUsers(packagingContainer); 
    /// </example>
    internal class PackagingContainerAllUsers : IValidatingPackagingService
    {
        /// <summary>
        /// The path relative to whichever base directory the constructor removed, or the path as
        /// given if neither base matched.
        /// </summary>
        private readonly string m_RelativePackagePath;

        internal PackagingContainerAllUsers(string packagePath)
        {
            // The root directory is tried first, and the all-users check runs only if that fails.
            // Because the rooted test comes first and && short-circuits, a relative path never
            // reads AllUserDirectory. So only a rooted path outside the root can start the
            // deployment-file lookup and its DeploymentFileException.
            if (System.IO.Path.IsPathRooted(packagePath) && PackagingHelper.IsLengthOfAbsolutePathGreaterThanBasePath(packagePath, PlatformEnvironment.RootDirectory) && PackagingHelper.StartsWithBasePath(packagePath, PlatformEnvironment.RootDirectory))
            {
                packagePath = PackagingHelper.RemoveBasePath(packagePath, PlatformEnvironment.RootDirectory);
            
            }else if(System.IO.Path.IsPathRooted(packagePath) && PackagingHelper.IsLengthOfAbsolutePathGreaterThanBasePath(packagePath, PackagingHelper.AllUserDirectory) && PackagingHelper.StartsWithBasePath(packagePath, PackagingHelper.AllUserDirectory))
            {
                // For example, with all-users directory D:\Shared, the path
                // D:\Shared\Packages\X\1.0 becomes Packages\X\1.0.
                packagePath = PackagingHelper.RemoveBasePath(packagePath, PackagingHelper.AllUserDirectory);
            }
            m_RelativePackagePath = packagePath;
        }

        #region IPackagingService methods

        PlatformStream IPackagingService.OpenStream(string entryName)
        {
            // Uses the static FileServiceFacade rather than an injected service, and wraps the
            // stream with the same false second argument as PackagingContainer.
            return new PlatformStream(FileServiceFacade.FileService.ReadFile(FilePath.CreateFilePath(FileServiceStrategy.AllUsersBeforeInstallation, this.AddRelativePathToFileName(entryName))), false);           
        }

        bool IPackagingService.Exists(string entryName)
        {
            return FileServiceFacade.FileService.ExistsFile(FilePath.CreateFilePath(FileServiceStrategy.AllUsersBeforeInstallation, this.AddRelativePathToFileName(entryName)));
        }

        string[] IPackagingService.GetFiles()
        {
            // Returns file names only: each RelativePath from the file service is cut down with
            // Path.GetFileName.
            return PackagingContainerAllUsers.RemoveRelativePath(PackagingContainerAllUsers.ConvertToArray(FileServiceFacade.FileService.GetFiles(FilePath.CreateFilePath(FileServiceStrategy.AllUsersBeforeInstallation, m_RelativePackagePath))));
        }

        string[] IPackagingService.GetFiles(string pattern)
        {
            return PackagingContainerAllUsers.RemoveRelativePath(PackagingContainerAllUsers.ConvertToArray(FileServiceFacade.FileService.GetFiles(FilePath.CreateFilePath(FileServiceStrategy.AllUsersBeforeInstallation, m_RelativePackagePath), pattern)));
        }
        #endregion

        #region IValidatingPackagingService methods

        /// <summary>
        /// This method is public, so callers can use it without casting to the interface; it checks
        /// the whole package directory.
        /// </summary>
        public IIntegrityCheckResult ValidateIntegrity()
        {
            return FileServiceFacade.FileService.CheckDirectoryIntegrity(FilePath.CreateFilePath(FileServiceStrategy.AllUsersBeforeInstallation, m_RelativePackagePath));
        }
        #endregion

        #region IDisposable methods
        void IDisposable.Dispose()        
        {            
        }
        #endregion        

        #region Helpers

        private static string[] ConvertToArray(IEnumerable<FilePath> list)
        {
            int index = 0;
            string[] array = new string[list.Count()];
            foreach (var item in list)
            {
                array[index] = item.RelativePath;
                index++;
            }
            return array;
        }

        private static string[] RemoveRelativePath(string[] fileNames)
        {
            string[] array = new string[fileNames.Length];
            for (int i = 0; i < fileNames.Length; i++)
            {
                array[i] = System.IO.Path.GetFileName(fileNames[i]);
            }
            return array;
        }

        private string AddRelativePathToFileName(string fileName)
        {
            return System.IO.Path.Combine(m_RelativePackagePath, fileName);
        }

        #endregion
    }
}
