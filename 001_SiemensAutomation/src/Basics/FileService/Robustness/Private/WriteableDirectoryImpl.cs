using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable;


namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    /// <summary>
    /// A writeable directory that utilizes an <see cref="IFileSystemAccessLayer"/> to handle common IO exceptions with transparent retrys
    /// </summary>
    internal class WriteableDirectoryImpl : DirectoryImpl, IWriteableDirectory
    {
        #region Initialization

        /// <summary>
        /// Constructs the <see cref="WriteableDirectoryImpl"/> using the specified file access layer implementation
        /// </summary>
        /// <param name="fullPath">The directory path</param>
        /// <param name="fileSystemAccessLayer">The file access layer implementation</param>
        /// <remarks>There is no check that the directory actually exists. This is intentional so that users of the api can check
        /// existance on their own or use it with directories that they will create themselves</remarks>
        internal WriteableDirectoryImpl(string fullPath, IFileSystemAccessLayer fileSystemAccessLayer)
            : base(fullPath, fileSystemAccessLayer)
        {
        }
        #endregion

        #region IWriteableDirectory Members

        /// <summary>
        /// Creates a directory relative to this directory and returns a <see cref="IWriteableDirectory"/> representing the created directory
        /// </summary>
        /// <param name="directoryName">The name of the directory to create. Cannot be null or empty.</param>
        /// <returns>A <see cref="IWriteableDirectory"/> object representing the newly created directory</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the directory name is null or empty</exception>
        /// <exception cref="Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.CouldNotCreateDirectoryException">Thrown in the target directory already
        /// exists, or when a target file already exists (regardless of file persistence) or when there is no permission to create the file or other miscellaneous failures</exception>
        IWriteableDirectory IWriteableDirectory.CreateDirectory(string directoryName)
        {
            // The empty-name check runs first, so an empty name also raises ArgumentNullException
            // rather than reaching the path checks or the file system.
            if (string.IsNullOrEmpty(directoryName))
                throw new ArgumentNullException("directoryName", "Cannot create directory with null or empty name.");
            // This check runs before the name is combined, so a rejected name never reaches the
            // existence checks or the access layer.
            Utility.EnsurePathIsNotRelative(directoryName);
            // Path.Combine returns the second argument unchanged when it is rooted. For "C:\Proj"
            // and "Sub" the result is "C:\Proj\Sub". This full path is what every exception below
            // reports.
            string fullPath = Path.Combine(DiagnosticsPath, directoryName);
            // Both existence checks run before TryActionWithRetry, so an existing entry fails at
            // once with its own reason instead of going through the retry path.
            if (DirectoryExists(directoryName))
                throw new CouldNotCreateDirectoryException(fullPath, Utility.LoadMultiLanguageString("CannotCreateDirectoryAlreadyExists", fullPath));
            // An existing file with the same name also blocks the directory. It is checked
            // separately so the reason says which kind of entry is in the way.
            if (FileExists(directoryName))
                throw new CouldNotCreateDirectoryException(fullPath, Utility.LoadMultiLanguageString("CannotCreateDirectoryFileAlreadyExists", fullPath));
            // The error text is loaded before the call is made, so it is built even when creation
            // succeeds.
            Utility.TryActionWithRetry(() => { FileSystemAccessLayer.CreateDirectory(fullPath); }, FileSystemAccessLayer, fullPath, Utility.LoadMultiLanguageString("ErrorCreatingDirectory", fullPath));
            // The returned object shares this access layer and does not re-check that the
            // directory exists.
            return new WriteableDirectoryImpl(fullPath, FileSystemAccessLayer);
        }

        /// <summary>
        /// Deletes a directory of this directory recursivly (i.e all its files and subdirectories are deleted along with it). The directory must not be in use by any process.
        /// </summary>
        /// <param name="directoryName">The name of the directory to delete. Cannot be null or empty.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the directory is null or empty</exception>
        /// <exception cref="Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.CouldNotDeleteDirectoryException">Thrown if the directory doesn't exist, or if the directory is in use or 
        /// in miscellaneous delete failures</exception>
        void IWriteableDirectory.DeleteDirectory(string directoryName)
        {
            // As in CreateDirectory, an empty name is reported as ArgumentNullException.
            if (string.IsNullOrEmpty(directoryName))
                throw new ArgumentNullException("directoryName", "Cannot delete a directory with a null or empty name.");
            Utility.EnsurePathIsNotRelative(directoryName);
            string fullPath = Path.Combine(DiagnosticsPath, directoryName);
            // A missing directory is an error, not a no-op, so deleting the same directory twice
            // throws on the second call.
            if (!DirectoryExists(directoryName))
                throw new CouldNotDeleteDirectoryException(fullPath, Utility.LoadMultiLanguageString("CannotDeleteDirectoryDoesNotExist", fullPath));
            // The true argument makes the delete recursive, so all contents go too. If the
            // directory is still there after the retried delete returns, the check below throws
            // with the same reason.
            Utility.TryActionWithRetry(() => { FileSystemAccessLayer.DeleteDirectory(fullPath, true); }, FileSystemAccessLayer, fullPath, Utility.LoadMultiLanguageString("ErrorDeletingDirectory", fullPath));
            // Exceptionally ridiculous case that probably won't Take place
            if (DirectoryExists(directoryName))
                throw new CouldNotDeleteDirectoryException(fullPath, Utility.LoadMultiLanguageString("ErrorDeletingDirectory", fullPath));
        }

        /// <summary>
        /// Creates a file in this directory
        /// </summary>
        /// <param name="fileName">The name of file to create</param>
        /// <returns>A <see cref="IWriteableFile"/> object representing the newly created file</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the file name is null or empty</exception>
        /// <exception cref="Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.CouldNotCreateFileException">Thrown when a directory with the
        /// specified name already exists in this directory (even if the directory is not persistent), or when a file with the specified name already exists, or when
        /// write permission to the disk is restricted or in miscellaneous IOFailures.</exception>
        IWriteableFile IWriteableDirectory.CreateFile(string fileName)
        {
            // The checks below run in the reverse order of CreateDirectory. An existing file is
            // tested first, then an existing directory, and each gives its own reason.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName", "Cannot create a file with a null or empty name.");
            Utility.EnsurePathIsNotRelative(fileName);
            string fullPath = Path.Combine(DiagnosticsPath, fileName);
            if (FileExists(fileName))
                throw new CouldNotCreateFileException(fullPath, Utility.LoadMultiLanguageString("CannotCreateFileAlreadyExists", fullPath));
            if (DirectoryExists(fileName))
                throw new CouldNotCreateFileException(fullPath, Utility.LoadMultiLanguageString("CannotCreateFileDirectoryAlreadyExists", fullPath));
            // Only the file is created here. Writing to it needs OpenWrite on the returned object.
            Utility.TryActionWithRetry(() => { FileSystemAccessLayer.CreateFile(fullPath); }, FileSystemAccessLayer, fullPath, Utility.LoadMultiLanguageString("ErrorCreatingFile", fullPath));
            return new WriteableFileImpl(fullPath, FileSystemAccessLayer);
        }

        /// <summary>
        /// Deletes a file from this directory
        /// </summary>
        /// <param name="fileName">The name of the file to delete</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the filename is null or empty</exception>
        /// <exception cref="Siemens.Automation.Basics.FileService.Robustness.Exceptions.Recoverable.CouldNotDeleteFileException">Thrown when file does not exist,
        /// or when the file is in use or write permission to the disk is restricted</exception>
        void IWriteableDirectory.DeleteFile(string fileName)
        {
            // An empty name raises ArgumentNullException before any path is built.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName", "Cannot delete a file with a null or empty name.");
            Utility.EnsurePathIsNotRelative(fileName);
            string fullPath = Path.Combine(DiagnosticsPath, fileName);
            // A missing file is an error, so a second delete of the same name throws.
            if (!FileExists(fileName))
                throw new CouldNotDeleteFileException(fullPath, Utility.LoadMultiLanguageString("CannotDeleteFileDoesNotExist", fullPath));
            // As with directories, the file is checked again after the retried delete and an error
            // is thrown if it is still present.
            Utility.TryActionWithRetry(() => { FileSystemAccessLayer.DeleteFile(fullPath); }, FileSystemAccessLayer, fullPath, Utility.LoadMultiLanguageString("ErrorDeletingFile", fullPath));
            // Exceptionally ridiculous case that probably won't Take place
            if (FileExists(fileName))
                throw new CouldNotDeleteFileException(fullPath, Utility.LoadMultiLanguageString("ErrorDeletingFile", fullPath));
        }
        #endregion

        #region Overrides of DirectoryImpl

        /// <summary>
        /// Overriden to return a <see cref="IWriteableDirectory"/> interface
        /// </summary>
        /// <param name="fullPath">The full path</param>
        /// <returns><see cref="IDirectory"/> object corresponding to the directory specified by the fullpath</returns>
        protected override IDirectory GetDirectoryImplementation(string fullPath)
        {
            // Directories produced through this factory are writeable too and share the same
            // access layer.
            return new WriteableDirectoryImpl(fullPath, FileSystemAccessLayer);
        }

        /// <summary>
        /// Overriden to return a <see cref="IWriteableFile"/> interface
        /// </summary>
        /// <param name="fullPath">The full path</param>
        /// <returns><see cref="IFile"/> object corresponding to the file specified by the fullpath</returns>
        protected override IFile GetFileImplementation(string fullPath)
        {
            // Files produced through this factory are writeable too and share the same access
            // layer.
            return new WriteableFileImpl(fullPath, FileSystemAccessLayer);
        }

        #endregion
    }
}
