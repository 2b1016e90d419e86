namespace Siemens.Automation.Basics.FileService.Robustness
{
    using System;
    using System.IO;
    using Exceptions.Recoverable;
    using Exceptions.Recoverable.Win32ErrorCodeExceptions;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Runs file actions and turns the recoverable exceptions that mean the connection to the
    /// file is lost into <see cref="FileConnectionLostException"/>s: a device that is not ready,
    /// a removable medium that is gone, a network share that is lost.
    /// </summary>
    [InternalUse]
    internal static class FileConnectionLostExceptionHandler
    {
        /// <summary>
        /// Executes the action; a lost connection is thrown as a <see cref="FileConnectionLostException"/>,
        /// any other <see cref="RobustFileServiceException"/> is passed on unchanged.
        /// </summary>
        /// <param name="action">An action delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        /// <param name="driveType">The type of drive this path is located on</param>
        public static void TryAction(Action action, string pathBeingAccessed, DriveType driveType)
        {
            TryFunction(() => { action(); return true; }, pathBeingAccessed, driveType);
        }

        /// <summary>
        /// Executes the function; a lost connection is thrown as a <see cref="FileConnectionLostException"/>,
        /// any other <see cref="RobustFileServiceException"/> is passed on unchanged.
        /// </summary>
        /// <typeparam name="T">Return type of the function being attempted</typeparam>
        /// <param name="func">A function delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        /// <param name="driveType">The type of drive this path is located on</param>
        /// <returns>The return value of the function</returns>
        public static T TryFunction<T>(Func<T> func, string pathBeingAccessed, DriveType driveType)
        {
            try
            {
                return func();
            }
            catch (RobustFileServiceException ex)
            {
                var connectionLostException = CreateConnectionLostException(ex, pathBeingAccessed, driveType);
                if (connectionLostException == null)
                {
                    throw;
                }

                throw connectionLostException;
            }
        }

        private static FileConnectionLostException CreateConnectionLostException(RobustFileServiceException ex, string path, DriveType driveType)
        {
            if (ex is FileConnectionLostException)
            {
                return null;
            }

            if (ex is DeviceNotReadyException)
            {
                return new DiskNotReadyException(path, ex);
            }

            if (driveType == DriveType.Network && (ex is BadNetworkPathException || ex is BadNetworkNameException
                || ex is NetworkNameDeletedException || ex is UnexpectedNetworkErrorException))
            {
                return new NetShareLostException(path, ex);
            }

            if (driveType == DriveType.Removable && (ex is DeviceRemovedException || ex is PathNotFoundException))
            {
                return new MediaRemovedException(path, ex);
            }

            return null;
        }
    }
}
