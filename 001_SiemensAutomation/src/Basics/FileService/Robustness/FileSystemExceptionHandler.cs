namespace Siemens.Automation.Basics.FileService.Robustness
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Exceptions.Recoverable;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Static entry points that wrap file actions, turn RobustFileServiceException into
    /// FileSystemException and let a decision choose retry, rethrow or end the process.
    /// </summary>
    [InternalUse]
    internal static class FileSystemExceptionHandler
    {
        /// <summary>
        /// Attempts to execute the action and gives user prompt of options to retry if a problem occurs.
        /// If the user chooses to retry the functionality, then the action is tried again because the caller may have
        /// moved the file or folder into place during the time it was waiting.
        /// </summary>
        /// <param name="action">An action delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        /// <param name="retryActionDecision">Decides what to do if an error occurs while trying to do an action</param>
        public static void TryActionWithRetry(Action action, string pathBeingAccessed, IRetryActionDecision retryActionDecision)
        {
            // If no drive type is given, the path is treated as a fixed drive.
            TryActionWithRetry(action, pathBeingAccessed, DriveType.Fixed, retryActionDecision);
        }

        public static void TryActionWithRetry(Action action, string pathBeingAccessed, DriveType driveType,
            IRetryActionDecision retryActionDecision)
        {
            // The loop ends only on success, rethrow or termination. Any limit comes from the
            // decision, for example the fixed-count decision runs out after three retries.
            while (true) // no count limit is intended
            {

                try
                {
                    // TryAction turns recoverable errors into FileSystemException. Other
                    // exceptions pass through the loop without a retry.
                    TryAction(action, pathBeingAccessed, driveType);
                    break;
                }
                catch (FileSystemException ex)
                {
                    switch (retryActionDecision.DecideOnRetryStrategy(pathBeingAccessed, ex))
                    {
                        case RetryActionStrategy.Terminate:
                            // Kill ends the process at once, with no finally blocks or shutdown
                            // handlers.
                            Process.GetCurrentProcess().Kill();
                            return;
                        case RetryActionStrategy.Rethrow:
                            // A bare throw keeps the original FileSystemException and its stack
                            // trace.
                            throw;
                        case RetryActionStrategy.Retry:
                        // Unknown strategy values are treated as Retry.
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to execute the action and gives user prompt of options to retry if a problem occurs.
        /// If the user chooses to retry the functionality, then the action is tried again because the caller may have
        /// moved the file or folder into place during the time it was waiting.
        /// </summary>
        /// <param name="action">An <see cref="Action">Action</see> delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the action supplied is null</exception>
        public static void TryActionWithRetry(Action action, string pathBeingAccessed)
        {
            // With no decision given, the action is tried once more up to three times, 10 ms
            // apart, and then the error is rethrown.
            TryActionWithRetry(action, pathBeingAccessed, RetryActionOnConnectionLostDecisionFactory.CreateRetryWithFixedCountAndDelay());
        }

        /// <summary>
        /// Attempts to execute the function and gives user prompt of options to retry if a problem occurs.
        /// If the user chooses to retry the functionality, then the function is tried again because the caller may have
        /// moved the file or folder into place during the time it was waiting.
        /// </summary>
        /// <typeparam name="T">Return type of the function being attempted</typeparam>
        /// <param name="func">An <see cref="System.Func{T}">Func</see> delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        /// <returns>
        /// The return value of the <see cref="System.Func{T}">Func</see> specified as the <paramref name="func">func</paramref>
        /// input parameter
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the func supplied is null</exception>
        public static T TryFunctionWithRetry<T>(Func<T> func, string pathBeingAccessed)
        {
            // Uses a new fixed-count decision for each call, so repeated calls do not use up a
            // shared budget.
            return TryFunctionWithRetry(func, pathBeingAccessed, RetryActionOnConnectionLostDecisionFactory.CreateRetryWithFixedCountAndDelay());
        }

        public static T TryFunctionWithRetry<T>(Func<T> func, string pathBeingAccessed, IRetryActionDecision retryActionDecision)
        {
            // Checked before the loop, so a null func never reaches the decision.
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            T result;
            while (true) // no count limit is intended
            {
                try
                {
                    // The drive type is always Fixed here, unlike the action overload that takes
                    // one.
                    result = TryFunction(func, pathBeingAccessed);
                    break;
                }
                catch (FileSystemException ex)
                {
                    switch (retryActionDecision.DecideOnRetryStrategy(pathBeingAccessed, ex))
                    {
                        case RetryActionStrategy.Terminate:
                            Process.GetCurrentProcess().Kill();
                            // Assigned only to satisfy the compiler.
                            result = default(T);
                            return result;
                        case RetryActionStrategy.Rethrow:
                            throw;
                        case RetryActionStrategy.Retry:
                        default:
                            continue;
                    }
                }
            }

            // Reached only after a successful try sets result.
            return result;
        }

        /// <summary>
        /// Attempts to execute the specified action, and if a detected problem occurs
        /// that is potentially handled in the calling layer, a FileSystemException is thrown.
        /// </summary>
        /// <param name="action">An action delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        public static void TryAction(Action action, string pathBeingAccessed)
        {
            // Fixed is the default drive type for every overload that does not take one.
            TryAction(action, pathBeingAccessed, DriveType.Fixed);
        }

        /// <summary>
        /// Attempts to execute the specified action, and if a detected problem occurs
        /// that is potentially handled in the calling layer, a FileSystemException is thrown.
        /// </summary>
        /// <param name="action">An action delegate to apply</param>
        /// <param name="pathBeingAccessed">The file path on the file system that the callee is attempting to access</param>
        /// <param name="driveType">The type of drive this path is located on</param>
        public static void TryAction(Action action, string pathBeingAccessed, DriveType driveType)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            try
            {
                // The connection-lost handler gets the drive type; it throws
                // RobustFileServiceException for problems the caller may recover from.
                FileConnectionLostExceptionHandler.TryAction(action, pathBeingAccessed, driveType);
            }
            catch (RobustFileServiceException ex)
            {
                // The original exception becomes the inner exception, which the ask-user decisions
                // check for its type.
                throw new FileSystemException(ex.GetReason(), ex);
            }
        }

        /// <summary>
        /// Attempts to execute the specified function, which returns a result of type T, and if a detected error occurs
        /// that is potentially handled in the calling layer, a FileSystemException is thrown.
        /// </summary>
        /// <typeparam name="T">Return type of the function being attempted</typeparam>
        /// <param name="func">A <see cref="System.Func{T}">Func</see> delegate to apply</param>
        /// <param name="path">The file path on the file system that the callee is attempting to access</param>
        /// <returns>
        /// The return value of the
        /// <see cref="M:System.Func`1">Func</see>
        /// specified as the <paramref name="func">func</paramref>
        /// input parameter
        /// </returns>
        public static T TryFunction<T>(Func<T> func, string path)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            T result;
            try
            {
                // Same conversion as TryAction. The drive type is always Fixed here.
                result = FileConnectionLostExceptionHandler.TryFunction(func, path, DriveType.Fixed);
            }
            catch (RobustFileServiceException ex)
            {
                // Keeps the typed exception as the inner exception so decisions can match on it.
                throw new FileSystemException(ex.GetReason(), ex);
            }

            return result;
        }
    }
}
