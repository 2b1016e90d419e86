namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    using System;
    using System.IO;
    using System.Security;
    using System.Threading;

    /// <summary>
    /// Turns System.IO exceptions into typed robust exceptions and retries a fixed number of times,
    /// with no user prompts.
    /// </summary>
    internal static class Utility
    {
        /// <summary>
        /// Here the value is the total number of tries: 3 means the first try plus two retries. In
        /// RetryWithFixedCountAndDelayDecision the same name counts retries.
        /// </summary>
        internal static readonly int DefaultRetryCount = 3;
        internal static readonly int DefaultRetryDelay = 10;

        internal static void EnsurePathIsNotRelative(string path)
        {
            // Any path with a separator, a drive or ".." has a file name that differs from the
            // path itself, so only a bare name passes.
            if (Path.GetFileName(path) != path)
            {
                throw new ArgumentException("You may not provide a relative path.");
            }
        }

        /// <summary>Attempts to call the provided action and converts native exceptions to managed exceptions.</summary>
        /// <param name="action">Action to be handled.</param>
        /// <param name="fileSystemAccessLayer">Internal access-layer to the System.IO method calls</param>
        /// <param name="path">The path of the file being accessed</param>
        /// <param name="message">The message to inform the user of any error that may occur.</param>
        /// <param name="messageParams">The message parameters.</param>
        internal static void TryAction(Action action, IFileSystemAccessLayer fileSystemAccessLayer, string path, string message, params object[] messageParams)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action", "Cannot try a null Action.");
            }

            try
            {
                // Run once here; retrying happens in RetryAction, which is passed in as this
                // action.
                action.Invoke();
            }
            catch (IOException e)
            {
                // The message is formatted before decoding, so a bad format string raises
                // FormatException here instead.
                var result = Exceptions.ExceptionHandler.DecodeIOException(fileSystemAccessLayer, path, String.Format(message, messageParams), e);
                // A null result means the decoder has no typed exception for this error, so the
                // original is rethrown with its stack trace.
                if (result == null)
                {
                    throw;
                }

                throw result;
            }
            catch (UnauthorizedAccessException e)
            {
                var result = Exceptions.ExceptionHandler.DecodeUnauthorizedAccessException(fileSystemAccessLayer, path, String.Format(message, messageParams), e);
                if (result == null)
                {
                    throw;
                }

                throw result;
            }
            catch (ArgumentException e)
            {
                // Every ArgumentException, including one thrown inside the action, is reported as
                // invalid path characters with an empty message.
                throw new InvalidPathCharsException(path, string.Empty, e);
            }
            catch (NotSupportedException e)
            {
                // System.IO throws NotSupportedException for a colon in the wrong place, so it is
                // treated like a bad path.
                throw new InvalidPathCharsException(path, string.Empty, e);
            }
            catch (SecurityException e)
            {
                var result = Exceptions.ExceptionHandler.DecodeSecurityException(fileSystemAccessLayer, path, String.Format(message, messageParams), e);
                if (result == null)
                {
                    throw;
                }

                throw result;
            }
        }

        /// <summary>Attempts to call the provided function and converts native exceptions to managed exceptions and return the result..</summary>
        /// <typeparam name="T">Return type of the function to attempt</typeparam>
        /// <param name="func">Function to be handled.</param>
        /// <param name="fileSystemAccessLayer">Internal access-layer to the System.IO method calls</param>
        /// <param name="path">The path of the file being accessed</param>
        /// <param name="message">The message to inform the user of any error that may occur.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>The value returned by the function passed into this method.</returns>
        internal static T TryFunction<T>(Func<T> func, IFileSystemAccessLayer fileSystemAccessLayer, string path, string message, params object[] messageParams)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func", "Cannot try a null Function.");
            }

            try
            {
                // Same mapping as TryAction; keep both in step when changing it.
                return func.Invoke();
            }
            catch (IOException e)
            {
                var result = Exceptions.ExceptionHandler.DecodeIOException(fileSystemAccessLayer, path, String.Format(message, messageParams), e);
                if (result == null)
                {
                    throw;
                }

                throw result;
            }
            catch (UnauthorizedAccessException e)
            {
                var result = Exceptions.ExceptionHandler.DecodeUnauthorizedAccessException(fileSystemAccessLayer, path, String.Format(message, messageParams), e);
                if (result == null)
                {
                    throw;
                }

                throw result;
            }
            catch (ArgumentException e)
            {
                throw new InvalidPathCharsException(path, string.Empty, e);
            }
            catch (NotSupportedException e)
            {
                throw new InvalidPathCharsException(path, string.Empty, e);
            }
            catch (SecurityException e)
            {
                var result = Exceptions.ExceptionHandler.DecodeSecurityException(fileSystemAccessLayer, path, String.Format(message, messageParams), e);
                if (result == null)
                {
                    throw;
                }

                throw result;
            }
        }

        /// <summary>
        /// Attempts to call the provided action and converts native exceptions to managed exceptions. Retries the default
        /// number of times after the default delay.
        /// </summary>
        /// <param name="action">Action to be handled.</param>
        /// <param name="fileSystemAccessLayer">Internal access-layer to the System.IO method calls</param>
        /// <param name="path">The path of the file being accessed</param>
        /// <param name="message">The message to inform the user of any error that may occur.</param>
        /// <param name="messageParams">The message parameters.</param>
        internal static void TryActionWithRetry(Action action, IFileSystemAccessLayer fileSystemAccessLayer, string path, string message, params object[] messageParams)
        {
            TryActionWithRetry(action, fileSystemAccessLayer, DefaultRetryCount, DefaultRetryDelay, path, message, messageParams);
        }

        /// <summary>
        /// Attempts to call the provided action and converts native exceptions to managed exceptions. Attempts a specified number
        /// of retries, after waiting a specified amount of time
        /// </summary>
        /// <param name="action">Action to be handled.</param>
        /// <param name="fileSystemAccessLayer">Internal access-layer to the System.IO method calls</param>
        /// <param name="maxTries">The maximum number of attempts to try invoking the supplied action</param>
        /// <param name="delayInMilliseconds">The amount of milliseconds to wait between attempts of retries</param>
        /// <param name="path">The path of the file being accessed</param>
        /// <param name="message">The message to inform the user of any error that may occur.</param>
        /// <param name="messageParams">The message parameters.</param>
        internal static void TryActionWithRetry(Action action, IFileSystemAccessLayer fileSystemAccessLayer, int maxTries, int delayInMilliseconds, string path, string message,
            params object[] messageParams)
        {
            // The retry runs inside the conversion, so only the last failure is decoded; earlier
            // ones are dropped.
            TryAction(() => RetryAction(action, maxTries, delayInMilliseconds), fileSystemAccessLayer, path, message, messageParams);
        }

        /// <summary>Re-attempts to call the provided action.</summary>
        /// <param name="action">Action to be handled.</param>
        /// <param name="maxTries">The maximum number of attempts to try invoking the supplied action</param>
        /// <param name="delayInMilliseconds">The amount of milliseconds to wait between attempts of retries</param>
        private static void RetryAction(Action action, int maxTries, int delayInMilliseconds)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action", "Cannot try a null Action.");
            }
            // One try with no retry is allowed; zero or less is an error.
            if (maxTries <= 0)
            {
                throw new ArgumentException("Must provide a positive, non-zero value for maxTries.", "maxTries");
            }
            // Zero is allowed and means retrying at once.
            if (delayInMilliseconds < 0)
            {
                throw new ArgumentException("Must provide a non-negative value for delayInMilliseconds.", "delayInMilliseconds");
            }

            var tryCounter = 0;
            while (true)
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception)
                {
                    tryCounter++;
                    // With maxTries 3 there are at most three calls and two sleeps, so 20 ms at
                    // the default delay.
                    if (tryCounter >= maxTries)
                    {
                        // The bare throw keeps the last exception and its stack trace for the
                        // decoder.
                        throw;
                    }

                    Thread.Sleep(delayInMilliseconds);
                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Attempts to call the provided function and converts native exceptions to managed exceptions. Retries the default
        /// number of times after the default delay.
        /// </summary>
        /// <typeparam name="T">Return type of the function to attempt</typeparam>
        /// <param name="func">Function to be handled.</param>
        /// <param name="fileSystemAccessLayer">Internal access-layer to the System.IO method calls</param>
        /// <param name="path">The path of the file being accessed</param>
        /// <param name="message">The message to inform the user of any error that may occur.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>The result of successfully invoking the function.</returns>
        internal static T TryFunctionWithRetry<T>(Func<T> func, IFileSystemAccessLayer fileSystemAccessLayer, string path, string message, params object[] messageParams)
        {
            return TryFunctionWithRetry(func, fileSystemAccessLayer, DefaultRetryCount, DefaultRetryDelay, path, message, messageParams);
        }

        /// <summary>
        /// Attempts to call the provided function and converts native exceptions to managed exceptions. Attempts a specified number
        /// of retries, after waiting a specified amount of time
        /// </summary>
        /// <typeparam name="T">Return type of the function to attempt</typeparam>
        /// <param name="func">Function to be handled.</param>
        /// <param name="fileSystemAccessLayer">Internal access-layer to the System.IO method calls</param>
        /// <param name="maxTries">The maximum number of attempts to try invoking the supplied function</param>
        /// <param name="delayInMilliseconds">The amount of milliseconds to wait between attempts of retries</param>
        /// <param name="path">The path of the file being accessed</param>
        /// <param name="message">The message to inform the user of any error that may occur.</param>
        /// <param name="messageParams">The message parameters.</param>
        /// <returns>The result of successfully invoking the function.</returns>
        internal static T TryFunctionWithRetry<T>(Func<T> func, IFileSystemAccessLayer fileSystemAccessLayer, int maxTries, int delayInMilliseconds, string path, string message,
            params object[] messageParams)
        {
            // Same layering as the action form: retry inside, conversion outside.
            return TryFunction(() => RetryFunction(func, maxTries, delayInMilliseconds), fileSystemAccessLayer, path, message, messageParams);
        }

        /// <summary>Re-attempts to call the provided function.</summary>
        /// <typeparam name="T">Return type of the function to attempt</typeparam>
        /// <param name="func">Function to be handled.</param>
        /// <param name="maxTries">The maximum number of attempts to try invoking the supplied function</param>
        /// <param name="delayInMilliseconds">The amount of milliseconds to wait between attempts of retries</param>
        /// <returns>The result of successfully invoking the function.</returns>
        private static T RetryFunction<T>(Func<T> func, int maxTries, int delayInMilliseconds)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func", "Cannot try a null Function.");
            }
            if (maxTries <= 0)
            {
                throw new ArgumentException("Must provide a positive, non-zero value for maxTries.", "maxTries");
            }
            if (delayInMilliseconds < 0)
            {
                throw new ArgumentException("Must provide a non-negative value for delayInMilliseconds.", "delayInMilliseconds");
            }

            // Counts failed tries; it starts at zero and is checked right after each failure.
            var tryCounter = 0;
            T result;
            while (true)
            {
                try
                {
                    result = func.Invoke();
                }
                catch (Exception)
                {
                    tryCounter++;
                    // With maxTries 1 the first failure is thrown at once.
                    if (tryCounter >= maxTries)
                    {
                        throw;
                    }

                    Thread.Sleep(delayInMilliseconds);
                    continue;
                }

                break;
            }

            return result;
        }

        internal static string LoadMultiLanguageString(string resourceId, params object[] parameters)
        {
            // Without parameters, the constructor that does no formatting is used, so braces in
            // the text stay literal.
            if (parameters == null || parameters.Length == 0)
            {
                return (string)new MultiLanguageString(resourceId, typeof(Resource));
            }
            else
            {
                return (string)new MultiLanguageString(resourceId, typeof(Resource), parameters);
            }
        }
    }
}
