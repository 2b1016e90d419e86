/*
 * Builds ProjectPathException objects for project path failures, each with a ProjectPathErrorCode
 * and usually the path involved. FromException turns a caught framework or extension-case
 * exception into a code and keeps the original as the inner exception. The other methods build
 * errors from scratch with no inner exception, except InvalidChars, which can wrap one. The length
 * methods attach the measured lengths next to fixed figures, 143 beside path lengths and 94 beside
 * name lengths, and use -1 where a length is not reported. These methods only create the
 * exception, and callers decide whether to throw it.
 */
using System;

namespace Siemens.Automation.Basics
{
    internal static class ProjectPathExceptionFactory
    {
        /// <summary>
        /// The message is used as given, there is no inner exception, and the error code falls back
        /// to Unknown when none is passed.
        /// </summary>
        internal static ProjectPathException ArbitraryMessage(string path, string message, ProjectPathErrorCode errorCode = ProjectPathErrorCode.Unknown)
        {
            return new ProjectPathException(message, null, errorCode, path);
        }

        internal static ProjectPathException FromException(string path, Exception exception)
        {
            ProjectPathErrorCode errorCode;

            switch (exception)
            {
                // Both security-related exception types map to the single UnauthorizedAccess code.
                case UnauthorizedAccessException _:
                case System.Security.SecurityException _:
                {
                    errorCode = ProjectPathErrorCode.UnauthorizedAccess;
                    break;
                }

                case System.IO.PathTooLongException _:
                {
                    errorCode = ProjectPathErrorCode.PathTooLong;
                    break;
                }

                case System.IO.DirectoryNotFoundException _:
                {
                    errorCode = ProjectPathErrorCode.ProjectDirectoryDoesNotExist;
                    break;
                }

                case ExtensionHasInvalidUpperOrLowerCharactersException ex:
                {
                    errorCode = ProjectPathErrorCode.ProjectExtensionHasInvalidLowerOrUpperCaseCharacters;
                    // Returns early so the result carries the extension and expected extension
                    // from the caught exception instead of the path argument, which is not used on
                    // this branch.
                    return new ProjectPathException(ex.Message, ex, errorCode, ex.Extension, ex.ExpectedExtension);
                }

                default:
                {
                    // An unrecognised exception still keeps its own message and becomes the inner
                    // exception under the Unknown code.
                    errorCode = ProjectPathErrorCode.Unknown;
                    break;
                }
            }

            return new ProjectPathException(exception.Message, exception, errorCode, path);
        }

        internal static ProjectPathException PathNotAbsolute(string path)
        {
            return new ProjectPathException(
                $"Path '{path}' is not an absolute path",
                null,
                ProjectPathErrorCode.PathNotAbsolute,
                path);
        }
        internal static ProjectPathException InvalidChars(string path, Exception exception = null)
        {
            return new ProjectPathException(
                $"Path '{path}' contains invalid chars",
                exception,
                ProjectPathErrorCode.InvalidCharacters,
                path);
        }

        internal static ProjectPathException NameTooLong(string path, string name, bool addPathData = false)
        {
            int maxPathLength, pathLength;

            // Path lengths are reported only on request: a 150-character path with addPathData
            // true gives 150 and 143, and otherwise both values are -1.
            if (addPathData)
            {
                pathLength = path.Length;
                maxPathLength = 143;
            }
            else
            {
                pathLength = -1;
                maxPathLength = -1;
            }

            return new ProjectPathException(
                $"Project name '{name}' is too long",
                null,
                ProjectPathErrorCode.ProjectNameTooLong,
                path: path, name, pathLength, maxPathLength,
                name.Length, 94);
        }

        internal static ProjectPathException PathTooLong(string path, string name)
        {
            return new ProjectPathException(
                $"Directory path '{path}' is too long",
                null,
                ProjectPathErrorCode.DirectoryPathTooLong,
                path: path, name,
                path.Length, 143, -1,-1);
        }

        internal static ProjectPathException PathAndNameTooLong(string path, string name)
        {
            return new ProjectPathException(
                $"Project name '{name}' and directory path '{path}' is too long", 
                null, 
                ProjectPathErrorCode.DirectoryAndNameTooLong,
                path: path, name,
                path.Length, 
                143, 
                name.Length, 
                94);
        }

        /// <summary>
        /// Uses a shorter constructor form with no project name and passes only the path length and
        /// 259.
        /// </summary>
        internal static ProjectPathException MaxFilePathLengthExceeded(string path)
        {
            return new ProjectPathException(
                  $"Directory path '{path}' is too long",
                  null,
                  ProjectPathErrorCode.SystemMaxFilePathLengthExceeded,
                  path,
                  path.Length,
                  259
              );
        }

    }
}
