using System.IO;
using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.Win32ErrorCodeExceptions;
using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable;

namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    /// <summary>
    /// A writeable file that uses an <see cref="IFileSystemAccessLayer"/> to handle common IO exceptions with transparent retrys.
    /// </summary>
    internal class WriteableFileImpl : FileImpl, IWriteableFile
    {
        #region Initialization

        /// <summary>
        /// Constructs the <see cref="WriteableFileImpl"/> using the specified file access layer implementation
        /// </summary>
        /// <param name="name">Name of the file as an absolute path</param>
        /// <param name="fileSystemAccessLayer">The file access layer implementation</param>
        /// <remarks>There is no check that the file actually exists. This is intentional so that users of the api can check
        /// existance on their own or use it with files that they will create themselves</remarks>
        internal WriteableFileImpl(string name, IFileSystemAccessLayer fileSystemAccessLayer)
            : base(name, fileSystemAccessLayer)
        {
        }
        #endregion

        #region IWriteableFile Members

        /// <summary>
        /// Returns a <see cref="Stream"/> object that can be used to write to this file
        /// </summary>
        /// <returns><see cref="Stream"/> to which data can be written</returns>
        /// <exception cref="CouldNotOpenFileException">Thrown when file at <see cref="IFile.Path"/> does not exist</exception>
        /// <exception cref="AccessDeniedException">Thrown if write permission for the file is restricted</exception>
        /// <exception cref="System.IO.IOException">Thrown when the file is being accessed by another process with incompatible permissions</exception>
        Stream IWriteableFile.OpenWrite()
        {
            // FileMode.Open never creates the file, so it must already exist. ReadWrite makes the
            // stream readable as well. With no FileShare given, FileStream allows other handles to
            // read but not write while it is open. The caller owns the returned stream and must
            // dispose it.
            return Utility.TryFunctionWithRetry<FileStream>(() => { return new FileStream(DiagnosticsPath, FileMode.Open, FileAccess.ReadWrite); }, FileSystemAccessLayer, DiagnosticsPath, Utility.LoadMultiLanguageString("ErrorOpeningFileForWrite", DiagnosticsPath));
        }
        #endregion
    }
}
