/*
 * Serves the files of one package directory through the injected file service, using the
 * Installation strategy. The constructor turns an absolute path under the platform root directory
 * into a root-relative path. OpenStream and Exists join that path with an entry name, while the
 * listing and integrity methods use the directory itself. Listings come back as bare file names,
 * with the directory part removed. The container holds nothing open, so Dispose has nothing to
 * release.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.PackagingService;

//Suppress documentation warnings in "Internal" or "Private" code    
#pragma warning disable 419, 1584, 1587, 1591

namespace Siemens.Automation.Basics.PackagingService.Private
{
    /// <summary>
    /// This Packaging Container stores files in the platform package on the platform side.
    /// </summary>
    internal class PackagingContainer : IValidatingPackagingService
    {
        /// <summary>
        /// The package path relative to the basic directory (<see cref="PlatformEnvironment.RootDirectory"/>).
        /// The files are directly stored in this directory, but can be accessed by using this relative package path.
        /// </summary>
        private readonly string m_RelativePackagePath;

        private readonly IFileService m_FileService;
 
        internal PackagingContainer(string packagePath, IFileService fileService)
        {
            // Only a rooted path that is longer than the root directory and starts with it
            // (case-insensitive) is shortened; for example, with root C:\Root the path
            // C:\Root\Packages\Meta becomes Packages\Meta. Any other path, including a relative
            // one, is kept as given.
            if (System.IO.Path.IsPathRooted(packagePath) && PackagingHelper.IsLengthOfAbsolutePathGreaterThanBasePath(packagePath, PlatformEnvironment.RootDirectory) && PackagingHelper.StartsWithBasePath(packagePath, PlatformEnvironment.RootDirectory))
            {
                packagePath = PackagingHelper.RemoveBasePath(packagePath, PlatformEnvironment.RootDirectory);

            }
            m_RelativePackagePath = packagePath;
            m_FileService = fileService;
        }

        #region IPackagingService methods
 
        PlatformStream IPackagingService.OpenStream(string entryName)
        {
            // The entry is read at the root-relative path package\entry, so Packages\Meta plus
            // a.xml gives Packages\Meta\a.xml. The content is wrapped with false as the second
            // PlatformStream argument, the slot that PackagingImplementation fills from
            // IsClearText.
            return new PlatformStream(m_FileService.ReadFile(FilePath.CreateFilePath(FileServiceStrategy.Installation, this.AddRelativePathToFileName(entryName))),false);            
        }

        bool IPackagingService.Exists(string entryName)
        {
            return m_FileService.ExistsFile(FilePath.CreateFilePath(FileServiceStrategy.Installation, this.AddRelativePathToFileName(entryName)));
        }

        string[] IPackagingService.GetFiles()
        {
            // The file service returns FilePath items, and their RelativePath values are cut down
            // to file names, so Packages\Meta\a.xml comes back as a.xml.
            return RemoveRelativePath(ConvertToArray(m_FileService.GetFiles(FilePath.CreateFilePath(FileServiceStrategy.Installation, m_RelativePackagePath))));          
        }

        string[] IPackagingService.GetFiles(string pattern)
        {
            // Works like the unfiltered listing but passes the pattern, for example *.xml, to the
            // file service.
            return RemoveRelativePath(ConvertToArray(m_FileService.GetFiles(FilePath.CreateFilePath(FileServiceStrategy.Installation, m_RelativePackagePath),pattern)));
        }
        #endregion

        IIntegrityCheckResult IValidatingPackagingService.ValidateIntegrity()
        {
            return m_FileService.CheckDirectoryIntegrity(FilePath.CreateFilePath(FileServiceStrategy.Installation, m_RelativePackagePath));
        }

        #region IDisposable methods
        void IDisposable.Dispose()        
        {            
        }
        #endregion
        
        #region Helpers

        private static string RemoveBasePath(string absolutePath)
        {
            return absolutePath.Remove(0, PlatformEnvironment.RootDirectory.Length + 1);
        }

        /// <summary>
        /// The array is sized with Count() and then filled in a second pass over the same sequence.
        /// </summary>
        private static string[] ConvertToArray(System.Collections.Generic.IEnumerable<FilePath> list)
        {
            int index = 0;
            var array = new string[list.Count()];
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
