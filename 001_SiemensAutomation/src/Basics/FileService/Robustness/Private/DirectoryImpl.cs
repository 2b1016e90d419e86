/*
 * Represents an existing directory and hands out file and directory objects for its entries, all
 * routed through one IFileSystemAccessLayer. The constructor checks existence once and stores the
 * full path. Lookups by name accept only a single path segment, which is combined with that path.
 * Listings run through Utility.TryFunctionWithRetry, which retries and translates IO errors, while
 * child objects come from the overridable factory methods.
 */
namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class DirectoryImpl : IDirectory
    {
        /// <summary>
        /// Cached result of Name; null until the property is first read.
        /// </summary>
        private string m_Name;

        internal DirectoryImpl(string fullPath, IFileSystemAccessLayer fileSystemAccessLayer)
        {
            // Both arguments are checked before the disk is touched. A path that is not an
            // existing directory raises DirectoryNotFoundException, so every instance points at a
            // directory that existed when it was made.
            if (String.IsNullOrEmpty(fullPath))
            {
                throw new ArgumentNullException("fullPath", "Cannot create an IDirectory implementation with a null or empty path.");
            }

            if (fileSystemAccessLayer == null)
            {
                throw new ArgumentNullException("fileSystemAccessLayer", "Cannot create an IDirectory implementation without an IFileSystemAccessLayer.");
            }

            FileSystemAccessLayer = fileSystemAccessLayer;
            if (!FileSystemAccessLayer.DirectoryExists(fullPath))
            {
                throw new DirectoryNotFoundException(String.Format("Cannot create an IDirectory from a path ({0}) that does not exist on disk.", fullPath));
            }

            DiagnosticsPath = fullPath;
        }

        protected IFileSystemAccessLayer FileSystemAccessLayer { get; set; }

        #region IDirectory Members

        public string Name
        {
            get
            {
                // Path.GetFileName returns the last segment, so C:\Data gives Data. For a root
                // such as C:\ or a path ending in a separator it returns an empty string, and the
                // full path is used as the name instead.
                if (m_Name == null)
                {
                    m_Name = Path.GetFileName(DiagnosticsPath);
                    if (String.IsNullOrEmpty(m_Name))
                    {
                        m_Name = DiagnosticsPath;
                    }
                }

                return m_Name;
            }
        }

        public string DiagnosticsPath { get; private set; }

        public bool DirectoryExists(string directoryName)
        {
            if (String.IsNullOrEmpty(directoryName))
            {
                throw new ArgumentNullException("directoryName", "Directory name cannot be null or empty.");
            }

            // Rejects names with more than one segment: for sub\x, Path.GetFileName gives x, which
            // differs from the input, so an ArgumentException is thrown.
            Utility.EnsurePathIsNotRelative(directoryName);
            return FileSystemAccessLayer.DirectoryExists(Path.Combine(DiagnosticsPath, directoryName));
        }

        public bool FileExists(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName", "File name cannot be null or empty.");
            }

            Utility.EnsurePathIsNotRelative(fileName);
            return FileSystemAccessLayer.FileExists(Path.Combine(DiagnosticsPath, fileName));
        }

        public IEnumerable<IFile> GetFiles(string pattern)
        {
            if (pattern == null)
            {
                throw new ArgumentNullException("pattern", "Pattern for getting files in a directory cannot be null.");
            }

            // The GetFileList call runs inside the retried lambda, but the select is deferred.
            // Each FileImpl is therefore built when the caller enumerates, outside the retry and
            // error translation, so a file removed in between throws FileNotFoundException at that
            // point. Enumerating twice builds new objects.
            return Utility.TryFunctionWithRetry(() =>
            {
                return from file in FileSystemAccessLayer.GetFileList(DiagnosticsPath, pattern)
                    select GetFileImplementation(file);
            }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorGettingFilesWithPattern", DiagnosticsPath, pattern));
        }

        public IEnumerable<IFile> GetFiles()
        {
            return Utility.TryFunctionWithRetry(() =>
            {
                return from file in FileSystemAccessLayer.GetFileList(DiagnosticsPath)
                    select GetFileImplementation(file);
            }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorGettingFiles", DiagnosticsPath));
        }

        public IEnumerable<IDirectory> GetDirectories()
        {
            // The subdirectory list is fetched under retry, and each DirectoryImpl, which checks
            // its own existence, is created lazily during enumeration.
            return Utility.TryFunctionWithRetry(() =>
            {
                return from directory in FileSystemAccessLayer.GetDirectoryList(DiagnosticsPath)
                    select GetDirectoryImplementation(directory);
            }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorGettingSubdirectories", DiagnosticsPath));
        }

        public IDirectory GetDirectory(string directoryName)
        {
            if (String.IsNullOrEmpty(directoryName))
            {
                throw new ArgumentNullException("directoryName", "Cannot open a directory with a null or empty name.");
            }

            Utility.EnsurePathIsNotRelative(directoryName);
            var newFullPath = Path.Combine(DiagnosticsPath, directoryName);

            // DirectoryExists validates the name again and probes the combined path. The new
            // DirectoryImpl then checks existence once more in its constructor.
            if (!DirectoryExists(directoryName))
            {
                throw new DirectoryNotFoundException(String.Format("User attempted to open {0} and it does not exist.", newFullPath));
            }

            return GetDirectoryImplementation(newFullPath);
        }

        public IFile GetFile(string fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName", "Cannot open a file with a null or empty name.");
            }

            Utility.EnsurePathIsNotRelative(fileName);
            var newFullPath = Path.Combine(DiagnosticsPath, fileName);

            if (!FileExists(fileName))
            {
                throw new FileNotFoundException(String.Format("User attempted to open {0} and it does not exist.", newFullPath), newFullPath);
            }

            return GetFileImplementation(newFullPath);
        }

        /// <summary>
        /// Subclasses can override these two factories to return their own implementations. The
        /// children share this instance's access layer.
        /// </summary>
        protected virtual IFile GetFileImplementation(string fullPath)
        {
            return new FileImpl(fullPath, FileSystemAccessLayer);
        }

        protected virtual IDirectory GetDirectoryImplementation(string fullPath)
        {
            return new DirectoryImpl(fullPath, FileSystemAccessLayer);
        }

        /// <summary>
        /// Holds no resources, so disposing does nothing at this level.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
