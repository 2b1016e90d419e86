/*
 * Hands out read-only or writeable directory objects for absolute paths, each built on the
 * file-system access layer given at construction. Both calls reject paths that are not rooted
 * before constructing anything.
 */
using System.IO;
using Siemens.Automation.Basics.FileService.Robustness.Private;

namespace Siemens.Automation.Basics.FileService.Private
{
    internal class UserFileServiceImpl : IUserFileService
    {
        private readonly FileSystemAccessLayer m_FileAccessLayer;

        internal UserFileServiceImpl(FileSystemAccessLayer fileSystemAccessLayer)
        {
            m_FileAccessLayer = fileSystemAccessLayer;
        }

        IDirectory IUserFileService.GetDirectoryForRead(string absolutePath)
        {
            IsRelativePath(absolutePath);

            return new DirectoryImpl(absolutePath, m_FileAccessLayer);
        }

        IWriteableDirectory IUserFileService.GetDirectoryForWrite(string absolutePath)
        {
            IsRelativePath(absolutePath);

            return new WriteableDirectoryImpl(absolutePath, m_FileAccessLayer);
        }

        /// <summary>
        /// Returns nothing and only throws: a path without a root, such as "data\x", raises
        /// InstallationFileServiceException, while a rooted path such as "C:\data" passes.
        /// </summary>
        private void IsRelativePath(string pathToCheck)
        {
            if (!Path.IsPathRooted(pathToCheck))
            {
                throw new InstallationFileServiceException("It is not allowed to call the UserFileService with an relative Path " + pathToCheck + ".");
            }
        }
    }
}
