/*
 * Represents an existing file, exposing its name, size, last write time and a read stream. The
 * constructor checks existence through the access layer, while the getters and OpenRead use
 * FileInfo and FileStream directly. Each of these is wrapped in Utility.TryFunctionWithRetry,
 * which allows up to three attempts with 10 ms pauses and attaches a localized error message.
 */
namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    using System;
    using System.IO;

    internal class FileImpl : IFile
    {
        internal FileImpl(string fullPath, IFileSystemAccessLayer fileSystemAccessLayer)
        {
            if (string.IsNullOrEmpty(fullPath))
            {
                throw new ArgumentNullException("fullPath", "Cannot create an IFile from a null or empty path.");
            }

            if (fileSystemAccessLayer == null)
            {
                throw new ArgumentNullException("fileSystemAccessLayer", "Cannot create an IFile without an IFileSystemAccessLayer.");
            }

            FileSystemAccessLayer = fileSystemAccessLayer;
            if (!FileSystemAccessLayer.FileExists(fullPath))
            {
                throw new FileNotFoundException(String.Format("Cannot create an IFile from a file ({0}) that does not exist on disk.", fullPath), fullPath);
            }

            DiagnosticsPath = fullPath;
        }

        protected IFileSystemAccessLayer FileSystemAccessLayer { get; set; }

        #region IFile Members

        public string Name
        {
            get
            {
                // Recomputed from the stored path on every read; DirectoryImpl caches its name
                // instead.
                return Path.GetFileName(DiagnosticsPath);
            }
        }

        public string DiagnosticsPath { get; private set; }

        public long Size
        {
            get
            {
                // A fresh FileInfo is made per call, so the size reflects the file at that moment.
                // If every attempt fails, the last exception goes through the IO error
                // translation.
                return Utility.TryFunctionWithRetry(() =>
                {
                    var fileInfo = new FileInfo(DiagnosticsPath);
                    return fileInfo.Length;
                }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorDeterminingSize", DiagnosticsPath));
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return Utility.TryFunctionWithRetry(() =>
                {
                    var fileInfo = new FileInfo(DiagnosticsPath);
                    // The UTC write time is converted to the local time zone of the running
                    // machine.
                    return fileInfo.LastWriteTimeUtc.ToLocalTime();
                }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorDeterminingModifiedTime", DiagnosticsPath));
            }
        }

        public Stream OpenRead()
        {
            return Utility.TryFunctionWithRetry(() =>
            {
                // The caller owns the returned stream and must dispose it. It opens an existing
                // file read-only with FileStream's default share mode, Read.
                return new FileStream(DiagnosticsPath, FileMode.Open, FileAccess.Read);
            }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorOpeningFileForRead", DiagnosticsPath));
        }

        public virtual void Dispose()
        {
        }

        #endregion
    }
}
