using System;
using System.IO;

namespace Siemens.Automation.CommonServices.SettingsService
{
    /// <summary>
    /// This class is to handle UnauthorizedAccessExceptions
    /// </summary>
    internal static class UnauthorizedAccessExceptionHandler
    {
        /// <summary>
        /// Each operation is attempted at most five times in total, with 50 ms between attempts, so
        /// a call that keeps failing blocks for about 250 ms before giving up.
        /// </summary>
        private const int s_NumberOfRetries = 5;
        private const int s_RetryAttemptDelayInMilliseconds = 50;

        /// <summary>
        /// Tries to create directory
        /// </summary>
        /// <param name="directoryPath">Directory path</param>
        /// <returns>true, if directory was created successfully, otherwise false</returns>
        internal static bool TryCreateDirectory(string directoryPath)
        {
            CheckArgument(directoryPath);
            // The lambda returns true only so the generic retry helper can be used; a false result
            // means every attempt hit UnauthorizedAccessException.
            return PerformIOAction(() => { Directory.CreateDirectory(directoryPath); return true; });
        }

        /// <summary>
        /// Tries to delete the specified file
        /// </summary>
        /// <param name="filePath">The file to be deleted</param>
        /// <returns>true, if file was deleted, otherwise false</returns>
        internal static bool TryFileDelete(string filePath)
        {
            CheckArgument(filePath);
            return PerformIOAction(() => { File.Delete(filePath); return true; });
        }

        /// <summary>
        /// Tries to open the file for read
        /// </summary>
        /// <param name="filePath">The file to be read</param>
        /// <param name="streamForReading">The FileStream for Reading</param>
        /// <returns>true, if the task is done, otherwise false</returns>
        internal static bool TryFileOpenRead(string filePath, out Stream streamForReading)
        {
            CheckArgument(filePath);
            // A null stream means all attempts were denied; the caller owns and must dispose a
            // returned stream.
            streamForReading = PerformIOAction(() => File.OpenRead(filePath));
            return streamForReading != null;
        }

        /// <summary>
        /// Tries to open the file for write
        /// </summary>
        /// <param name="filePath">The file to be opened for writing</param>
        /// <param name="streamForWriting">The FileStream for Writing</param>
        /// <returns>true, if the task is done, otherwise false</returns>
        internal static bool TryFileOpenWrite(string filePath, out Stream streamForWriting)
        {
            CheckArgument(filePath);
            streamForWriting = PerformIOAction(() => File.OpenWrite(filePath));
            return streamForWriting != null;
        }

        /// <summary>
        /// Retries only on UnauthorizedAccessException, which can be transient while another
        /// process holds the file. Any other exception propagates on the first attempt without
        /// retry.
        /// </summary>
        private static T PerformIOAction<T>(Func<T> ioAction)
        {
            int retryCount = s_NumberOfRetries;

            while (retryCount > 0)
            {
                try
                {
                    return ioAction();
                }
                catch (UnauthorizedAccessException)
                {
                    System.Threading.Thread.Sleep(s_RetryAttemptDelayInMilliseconds);
                    retryCount--;
                }
            }

            // Reached only after all retries fail, so the result is false for bool actions and
            // null for stream actions.
            return default(T);
        }

        private static void CheckArgument(string filePath)
        {
            // An empty or whitespace path is rejected here as well, not just null, so callers
            // never enter the retry loop with an unusable path.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
        }
    }
}
