namespace Siemens.Automation.Basics.FileService.Robustness
{
    using System;
    using Siemens.Automation.Basics.Multilingual;
    using System.Diagnostics;

    using Exceptions.Recoverable;
    using Exceptions.Recoverable.Win32ErrorCodeExceptions;

    using Private;

    using Siemens.Automation.ComponentContracts;

    using FileNotFoundException = Exceptions.Recoverable.Win32ErrorCodeExceptions.FileNotFoundException;

    /// <summary>
    /// Maps each recoverable file service exception to a localized reason text that names the
    /// failing path.
    /// </summary>
    [Private]
    internal static class FileSystemExceptionReasonFactory
    {
        //--------------------------------------------------------------------
        // Public methods
        //--------------------------------------------------------------------
        public static MultilingualText Create(RobustFileServiceException robustFileServiceException)
        {
            // A null argument is rejected before any type test, so a null never falls through to
            // the default reason.
            if (robustFileServiceException == null)
            {
                throw new ArgumentNullException("robustFileServiceException");
            }

            // The type tests run in order and the first match wins, so a subclass placed below its
            // base type would never be reached.
            if (robustFileServiceException is InvalidPathCharsException)
            {
                // the specified path contains invalid characters
                return MultilingualTextFactory.CreateResourceBased("InvalidPathCharsException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is PathTooLongException)
            {
                // the path is too long
                return MultilingualTextFactory.CreateResourceBased("PathTooLongException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is InsufficientFilePermissionsException)
            {
                return MultilingualTextFactory.CreateResourceBased("InsufficientFilePermissionsException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is AccessDeniedException)
            {
                return MultilingualTextFactory.CreateResourceBased("AccessDeniedException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is MediaRemovedException)
            {
                // path %1 can not be opened because the underlying media was removed
                return MultilingualTextFactory.CreateResourceBased("MediaRemovedException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is NetShareLostException)
            {
                // path %1 can not be opened because the underlying net UNC share is deleted or is lost
                return MultilingualTextFactory.CreateResourceBased("NetShareLostException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is DiskNotReadyException)
            {
                // path %1 can not be opened because the underlying device is not ready
                return MultilingualTextFactory.CreateResourceBased("DiskNotReadyException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is FileNotFoundException)
            {
                // the file %1 couldn't be found
                return MultilingualTextFactory.CreateResourceBased("FileNotFoundException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            if (robustFileServiceException is DiskFullException)
            {
                // attempting to write to file %1 exceeded the capacity of the disk
                return MultilingualTextFactory.CreateResourceBased("DiskFullException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
            }

            // This is the only reason text with a second argument; the resource has to provide a
            // slot for the process name.
            if (robustFileServiceException is SharingViolationException)
            {
                // the access to the file %1 is denied because a sharing violation is detected (process %2)
                return MultilingualTextFactory.CreateResourceBased("SharingViolationException", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path, GetNameOfProcessAccessingPath());
            }

            // the file %1 could not be read
            return MultilingualTextFactory.CreateResourceBased("DefaultReasonForFileAccessFailure", typeof(FileSystemExceptionReasonFactory), robustFileServiceException.Path);
        }

        /// <summary>
        /// Returns the name of the current process, taken from Process.GetCurrentProcess.
        /// </summary>
        private static string GetNameOfProcessAccessingPath()
        {
            return Process.GetCurrentProcess().ProcessName;
        }
    }
}
