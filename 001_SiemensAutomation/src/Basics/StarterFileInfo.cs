/*
 * Builds IStarterFileInfo objects that identify a project or library starter file from a directory
 * path, a file path, or a path that must already exist. Each public factory picks a throwing or a
 * non-throwing strategy from its flag and trims and normalizes the path through
 * VerifyAndNormalizePath. It then hands off to FromDirectoryPathInternal or FromFilePathInternal,
 * which run length checks, correct the on-disk casing and call the private constructor. Failures
 * are routed to the picked strategy, and a check that reports false makes the factory return null.
 * Extensions and their library status come from TiaExtensionHandler, and the result is read only
 * through the explicit interface properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public sealed class StarterFileInfo : IStarterFileInfo
    {
        public const int SystemMaxFilePathLength = 259;
        public const int MaxProjectNameLength = 94;
        public const int MaxProjectDirLength = 143;

        /// <summary>
        /// Both strategies are shared static instances. Every factory picks one per call from its
        /// throw flag and passes it down, so one flag governs how every failure in that call is
        /// reported.
        /// </summary>
        private static readonly ExceptionHandlingStrategyBase s_ExceptionStrategy = new ThrowingExceptionHandlingStrategy();
        private static readonly ExceptionHandlingStrategyBase s_NoExceptionStrategy = new IgnoringExceptionHandlingStrategy();

        /// <summary>
        /// All five fields are set once in the constructor and never changed afterwards.
        /// </summary>
        private readonly bool m_IsLibrary;
        private readonly string m_ProjectName;
        private readonly string m_ProjectPath;
        private readonly string m_StarterFileName;
        private readonly string m_StarterFilePath;

        /// <summary>
        /// Only reached from the two internal factories, after their path and length checks have
        /// passed.
        /// </summary>
        private StarterFileInfo(string projectRootPath, string starterFileName)
        {
            if (projectRootPath == null)
            {
                throw new ArgumentNullException("projectRootPath");
            }
            if (starterFileName == null)
            {
                throw new ArgumentNullException("starterFileName");
            }

            // The extension check runs before any field is set. It throws ArgumentException for an
            // empty or unsupported extension, or
            // ExtensionHasInvalidUpperOrLowerCharactersException for a case mismatch; both
            // internal callers catch these and pass them to the strategy.
            bool isLibrary = TiaExtensionHandler.AssertExtensionIsValidAndCheckIfIsLibrary(IOLayer.Instance.Path_GetExtension(starterFileName));

            m_IsLibrary = isLibrary;
            m_ProjectPath = projectRootPath;
            m_StarterFileName = starterFileName;
            m_ProjectName = IOLayer.Instance.Path_GetFileNameWithoutExtension(starterFileName);
            m_StarterFilePath = IOLayer.Instance.Path_Combine(projectRootPath, starterFileName);
        }

        /// <summary>
        /// Null arguments throw regardless of ThrowException. On success the trimmed full path is
        /// written back into the caller's parameter object, and FromDirectoryPathInternal may
        /// overwrite it again with the on-disk casing, so after the call the caller holds the final
        /// directory.
        /// </summary>
        public static IStarterFileInfo FromDirectoryPath(StarterFileInfoParam starterFileInfoParam)
        {
            if (starterFileInfoParam == null)
            {
                throw new ArgumentNullException("starterFileInfoParam");
            }
            if (starterFileInfoParam.DirectoryPath == null)
            {
                throw new InvalidOperationException("starterFileInfoParam.DirectoryPath is null");
            }

            string projectPath = starterFileInfoParam.DirectoryPath;

            ExceptionHandlingStrategyBase exceptionHandlingStrategy = starterFileInfoParam.ThrowException
                ? s_ExceptionStrategy
                : s_NoExceptionStrategy;

            // VerifyAndNormalizePath replaces projectPath through ref only when it returns true;
            // false means a check failed and the strategy was told.
            if (!VerifyAndNormalizePath(ref projectPath, exceptionHandlingStrategy))
            {
                return null;
            }

            starterFileInfoParam.DirectoryPath = projectPath;
            return FromDirectoryPathInternal(starterFileInfoParam);
        }

        /// <summary>
        /// The file need not exist: a missing file still gives a result as long as the extension is
        /// supported and the length and absolute-path checks pass. Casing is corrected only when
        /// the file exists.
        /// </summary>
        public static IStarterFileInfo FromFilePath(string starterFilePath, bool throwException)
        {
            if (starterFilePath == null)
            {
                throw new ArgumentNullException("starterFilePath");
            }

            ExceptionHandlingStrategyBase exceptionHandlingStrategy = throwException
                ? s_ExceptionStrategy
                : s_NoExceptionStrategy;

            if (!VerifyAndNormalizePath(ref starterFilePath, exceptionHandlingStrategy))
            {
                return null;
            }

            return FromFilePathInternal(starterFilePath, exceptionHandlingStrategy);
        }

        /// <summary>
        /// Accepts either a starter file or a project directory, but succeeds only when the
        /// resolved starter file exists on disk.
        /// </summary>
        public static IStarterFileInfo FromExistingPath(string directoryOrFilePath, bool throwException)
        {
            if (directoryOrFilePath == null)
            {
                throw new ArgumentNullException("directoryOrFilePath");
            }

            ExceptionHandlingStrategyBase exceptionHandlingStrategy = throwException
                ? s_ExceptionStrategy
                : s_NoExceptionStrategy;

            if (!VerifyAndNormalizePath(ref directoryOrFilePath, exceptionHandlingStrategy))
            {
                return null;
            }

            IStarterFileInfo projectInfo = null;
            // Both probes run, and for a directory the second branch replaces any result from the
            // first. The directory probe uses IsLibrary false, so an empty directory gets a
            // fallback name with the project extension, which then fails the existence check
            // below.
            if (File.Exists(directoryOrFilePath))
            {
                projectInfo = FromFilePathInternal(directoryOrFilePath, exceptionHandlingStrategy);
            }

            if (IOLayer.Instance.Directory_Exists(directoryOrFilePath))
            {
                projectInfo = FromDirectoryPathInternal(new StarterFileInfoParam
                {
                    DirectoryPath = directoryOrFilePath,
                    IsLibrary = false,
                    ThrowException = throwException,
                });
            }

            // projectInfo is null when neither probe matched or when an internal factory returned
            // null after a failed check; in both cases the path is reported as not an existing
            // project.
            if (projectInfo == null || !File.Exists(projectInfo.StarterFilePath))
            {
                return exceptionHandlingStrategy.CreateFailureArbitraryMessage(directoryOrFilePath,
                    "'" + directoryOrFilePath + "' does not represent an existing project or library",
                    ProjectPathErrorCode.ProjectPathDoesNotExist);
            }

            return projectInfo;
        }

        /// <summary>
        /// The order is: trim, reject invalid characters, compute the full path, then check that
        /// the trimmed path is absolute. The full path replaces the argument only if both checks
        /// pass; otherwise the argument keeps its trimmed value and false is returned.
        /// </summary>
        private static bool VerifyAndNormalizePath(ref string directoryOrFilePath, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            directoryOrFilePath = TrimProjectPath(directoryOrFilePath);

            if (PreCheckInvalidChars(directoryOrFilePath, exceptionHandlingStrategy))
            {
                // This runs before the absolute check can fail. Its errors go to the strategy, and
                // it falls back to the text it was given.
                string normalizedDirectoryPath = NormalizePath(exceptionHandlingStrategy, directoryOrFilePath);
                if (PreCheckGeneralAbsolutePath(directoryOrFilePath, exceptionHandlingStrategy))
                {
                    directoryOrFilePath = normalizedDirectoryPath;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the starter file inside a directory. If the directory exists, its casing is
        /// corrected and written back into the parameter, and the first extension group holding
        /// exactly one matching file decides the starter file. If nothing is found or the directory
        /// is missing, the name is built from the directory name plus
        /// starterFileInfoParam.Extension, so a directory that does not exist yet can still be
        /// described.
        /// </summary>
        private static IStarterFileInfo FromDirectoryPathInternal(StarterFileInfoParam starterFileInfoParam)
        {
            ExceptionHandlingStrategyBase exceptionHandlingStrategy = starterFileInfoParam.ThrowException
                ? s_ExceptionStrategy
                : s_NoExceptionStrategy;

            string projectRootPath = starterFileInfoParam.DirectoryPath;

            if (!PreCheckGeneralDirectoryPathTooLong(projectRootPath, exceptionHandlingStrategy))
            {
                return null;
            }

            try
            {
                // A path that names an existing file is refused here, because this method only
                // describes directories.
                if (File.Exists(projectRootPath))
                {
                    return exceptionHandlingStrategy.CreateFailureArbitraryMessage(projectRootPath,
                        "'" + projectRootPath + "' is not a directory",
                        ProjectPathErrorCode.Unknown);
                }

                var ioLayer = IOLayer.Instance;

                string supportedExtensionFilename = null;
                if (ioLayer.Directory_Exists(projectRootPath))
                {
                    string directoryCasing = GetDirectoryCasing(projectRootPath);
                    projectRootPath = directoryCasing;
                    starterFileInfoParam.DirectoryPath = projectRootPath;

                    string file;
                    // The groups are tried in order: project, local-session and multiuser-cache
                    // files, then library files, then system library files. The || chain stops at
                    // the first group that finds exactly one file. Two hits within one group throw
                    // AmbiguousStarterFileException: a directory holding one project file and one
                    // local-session file counts two hits in the first group, even though each
                    // extension matched once.
                    if (TryGetSingleFile(projectRootPath, TiaExtensionHandler.GetAllSupportedTiaExtensions(), "project", out file)
                     || TryGetSingleFile(projectRootPath, TiaExtensionHandler.GetSupportedLibraryExtensionList(), "library", out file)
                     || TryGetSingleFile(projectRootPath, TiaExtensionHandler.GetSupportedSystemLibraryExtensionList().ToString(), "library", out file))
                    {
                        supportedExtensionFilename = ioLayer.Path_GetFileName(file);
                    }
                }

                if (supportedExtensionFilename == null)
                {
                    // Example: for "D:\Work\Line3.v2" with no starter file, the name checked for
                    // length is "Line3", while the starter file name becomes "Line3.v2" plus the
                    // extension, because the whole directory name is used there.
                    string projectName = ioLayer.Path_GetFileNameWithoutExtension(ioLayer.Path_GetFileName(projectRootPath));
                    if (!exceptionHandlingStrategy.AssertNameNotTooLong(projectRootPath, projectName, false))
                    {
                        return null;
                    }

                    supportedExtensionFilename = ioLayer.Path_GetFileName(projectRootPath) + starterFileInfoParam.Extension;
                }

                return new StarterFileInfo(projectRootPath, supportedExtensionFilename);
            }
            catch (AmbiguousStarterFileException e)
            {
                // Ambiguity has its own catch so the strategy receives the exception that carries
                // the list of files found.
                return exceptionHandlingStrategy.CreateFailure(e);
            }
            catch (Exception e) when (e is DirectoryNotFoundException
                || e is ArgumentException
                || e is UnauthorizedAccessException
                || e is PathTooLongException
                || e is IOException
                || e is ExtensionHasInvalidUpperOrLowerCharactersException)
            {
                // Only these I/O, path and extension exceptions become strategy failures; any
                // other exception type propagates to the caller.
                return exceptionHandlingStrategy.CreateFailureFromException(projectRootPath, e);
            }
        }

        /// <summary>
        /// These getters forward to TiaExtensionHandler. A null version gives the current extension
        /// setting; otherwise the entry for that version is taken from the supported list.
        /// </summary>
        public static string GetLocalSessionExtension(Version version = null)
        {
            return TiaExtensionHandler.GetLocalSessionExtension(version);
        }

        public static string GetGlobalLibraryLocalSessionExtension(Version version = null)
        {
            return TiaExtensionHandler.GetGlobalLibraryLocalSessionExtension(version);
        }

        public static string GetMultiuserCacheExtension(Version version = null)
        {
            return TiaExtensionHandler.GetMultiuserCacheExtension(version);
        }

        public static string GetMultiuserGlobalLibraryCacheExtension(Version version = null)
        {
            return TiaExtensionHandler.GetMultiuserGlobalLibraryCacheExtension(version);
        }

        /// <summary>
        /// There is no default here, but null is still accepted and gives the current project
        /// extension.
        /// </summary>
        public static string GetProjectExtension(Version version)
        {
            return TiaExtensionHandler.GetProjectExtension(version);
        }

        /// <summary>
        /// The version lookups take the extension with its leading dot from Path.GetExtension. They
        /// throw InvalidOperationException when that extension equals no entry of the relevant
        /// supported list, compared case-sensitively.
        /// </summary>
        internal static Version GetVersionOfLocalSessionStarterFile(string fileName)
        {
            return TiaExtensionHandler.GetVersionOfLocalSessionExtension(Path.GetExtension(fileName));
        }

        internal static Version GetVersionOfMultiUserCacheStarterFile(string fileName)
        {
            return TiaExtensionHandler.GetVersionOfMultiUserCacheExtension(Path.GetExtension(fileName));
        }

        internal static Version GetVersionOfMultiUserGlobalLibraryCacheStarterFile(string fileName)
        {
            return TiaExtensionHandler.GetVersionOfMultiUserGlobalLibraryCacheExtension(Path.GetExtension(fileName));
        }

        internal static Version GetVersionOfProjectStarterFile(string fileName)
        {
            return TiaExtensionHandler.GetVersionOfProjectExtension(Path.GetExtension(fileName));
        }

        internal static Version GetVersionOfLibraryStarterFile(string fileName)
        {
            return TiaExtensionHandler.GetVersionOfLibraryExtension(Path.GetExtension(fileName));
        }

        /// <summary>
        /// Describes a starter file path whose file need not exist. Length is checked before the
        /// absolute-path check, existing directories are refused, and only an existing file has its
        /// casing corrected from the real names on disk.
        /// </summary>
        private static IStarterFileInfo FromFilePathInternal(string path, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            try
            {
                if (!PreCheckGeneralFilePathTooLong(path, exceptionHandlingStrategy)
                 || !PreCheckGeneralAbsolutePath(path, exceptionHandlingStrategy))
                {
                    return null;
                }

                if (IOLayer.Instance.Directory_Exists(path))
                {
                    return exceptionHandlingStrategy.CreateFailureArbitraryMessage(path,
                        "'" + path + "' is not a starter file",
                        ProjectPathErrorCode.Unknown);
                }

                if (File.Exists(path))
                {
                    path = GetFileCasing(path);
                }

                string projectRootPath = IOLayer.Instance.Path_GetDirectoryName(path);
                // A null directory name comes back for a path that has no parent part, and such a
                // path is refused.
                if (projectRootPath == null)
                {
                    return exceptionHandlingStrategy.CreateFailureArbitraryMessage(path,
                        "'" + path + "' may be located in root directory which is not allowed",
                        ProjectPathErrorCode.Unknown);
                }

                // ?? string.Empty keeps null out of the checks. If an empty name gets as far as
                // the constructor, it fails the extension check with ArgumentException, which the
                // catch below reports through the strategy.
                string starterFileName = IOLayer.Instance.Path_GetFileName(path) ?? string.Empty;

                if (IsPostCheckPathTooLong(IOLayer.Instance.Path_GetFileNameWithoutExtension(starterFileName),
                    projectRootPath,
                    exceptionHandlingStrategy))
                {
                    return null;
                }

                return new StarterFileInfo(projectRootPath, starterFileName);
            }
            catch (Exception e) when (e is ArgumentException
                || e is UnauthorizedAccessException
                || e is PathTooLongException
                || e is IOException
                || e is ExtensionHasInvalidUpperOrLowerCharactersException)
            {
                return exceptionHandlingStrategy.CreateFailureFromException(path, e);
            }
        }

        /// <summary>
        /// searchPattern is a ';'-separated list such as "*.x1;*.x2;" built by TiaExtensionHandler.
        /// Matches from all patterns are pooled, searching the top directory only. Returns false
        /// when there are none, true with the file when there is exactly one, and throws when there
        /// is more than one.
        /// </summary>
        private static bool TryGetSingleFile(string path, string searchPattern, string description, out string file)
        {
            List<string> supportedFiles = new List<string>();
            file = null;
            foreach (var supportedExtension in searchPattern.Split(';'))
            {
                supportedFiles.AddRange(IOLayer.Instance.Directory_GetFiles(path, supportedExtension, SearchOption.TopDirectoryOnly));
            }

            if (supportedFiles.Count > 1)
            {
                throw new AmbiguousStarterFileException(
                    "'" + path + "' contains more than one " + description + " file",
                    path,
                    supportedFiles,
                    ProjectPathErrorCode.AmbiguousStarterFile);
            }

            if (supportedFiles.Count == 1)
            {
                file = supportedFiles[0];
                return true;
            }

            return false;
        }

        private static string TrimProjectPath(string directoryOrFilePath)
        {
            directoryOrFilePath = Regex.Replace(directoryOrFilePath, @"^ *(?<realname>[^ .]+([ .]+[^ .]+)*)[ .]*$", "${realname}");

            return directoryOrFilePath;
        }

        /// <summary>
        /// Called only for existing files. The directory casing is corrected first, then the file
        /// name is used as a search pattern in that directory and the first hit is taken as the
        /// spelling on disk.
        /// </summary>
        private static string GetFileCasing(string filePath)
        {
            string directoryPath = GetDirectoryCasing(IOLayer.Instance.Path_GetDirectoryName(filePath));
            return IOLayer.Instance.Directory_GetFiles(directoryPath, IOLayer.Instance.Path_GetFileName(filePath))[0];
        }

        /// <summary>
        /// Corrects only the last segment by using the directory name as a search pattern among its
        /// parent's subdirectories. If nothing matches there, the grandparent is searched with the
        /// same name. Any result other than exactly one match leaves the input as it was.
        /// </summary>
        private static string GetDirectoryCasing(string directoryPath)
        {
            var directoryInfo = new DirectoryInfo(directoryPath);

            string parentDirPath = IOLayer.Instance.Path_GetDirectoryName(directoryPath);
            if (string.IsNullOrEmpty(parentDirPath))
            {
                // maybe a drive in windows or root directory in unix
                return directoryPath;
            }

            string[] matchingCasings = IOLayer.Instance.Directory_GetDirectories(parentDirPath, directoryInfo.Name);
            if (matchingCasings.Length == 0)
            {
                parentDirPath = IOLayer.Instance.Path_GetDirectoryName(parentDirPath);
                matchingCasings = IOLayer.Instance.Directory_GetDirectories(parentDirPath, directoryInfo.Name);
            }
            if (matchingCasings.Length != 1)
            {
                return directoryPath;
            }

            return matchingCasings[0];
        }

        /// <summary>
        /// True when the path has acceptable characters; otherwise the strategy's
        /// CheckFailureInvalidChars decides the result, with no inner exception to pass.
        /// </summary>
        private static bool PreCheckInvalidChars(string directoryOrFilePath, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            return CheckPathForInvalidChars(directoryOrFilePath)
                || exceptionHandlingStrategy.CheckFailureInvalidChars(directoryOrFilePath, null);
        }

        /// <summary>
        /// Returns true when the path is acceptable. It returns false for null, for invalid path
        /// characters anywhere, for invalid file-name characters after the last backslash, for
        /// control characters, and for paths beginning with two backslashes and a dot.
        /// </summary>
        public static bool CheckPathForInvalidChars(string directoryOrFilePath)
        {
            if (directoryOrFilePath == null)
            {
                return false;
            }

            bool isProjectNameValid = directoryOrFilePath.IndexOfAny(Path.GetInvalidPathChars()) <= -1
                                   && directoryOrFilePath.Substring(directoryOrFilePath.LastIndexOf('\\') + 1).IndexOfAny(Path.GetInvalidFileNameChars()) <= -1;

            // Unicode Control characters (https://www.unicode.org/charts/PDF/U0000.pdf)
            isProjectNameValid = isProjectNameValid && Regex.IsMatch(directoryOrFilePath, @"^[^\u0000-\u001F]*$");

            if (isProjectNameValid)
            {
                // Example: "\\.\C:\x" is refused by this rule, while "\\server\share" is not.
                isProjectNameValid = !Regex.IsMatch(directoryOrFilePath, @"^\\{2}\.");
            }

            return isProjectNameValid;
        }

        /// <summary>
        /// A null path fails without consulting the strategy.
        /// </summary>
        internal static bool PreCheckGeneralAbsolutePath(string path, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            return path != null
                && exceptionHandlingStrategy.AssertPathAbsolute(path);
        }

        /// <summary>
        /// The last backslash-separated segment is taken as the name, so "D:\Work\Line3" checks
        /// "Line3", and a trailing backslash gives an empty name. The three checks run in order and
        /// stop at the first false.
        /// </summary>
        internal static bool PreCheckGeneralDirectoryPathTooLong(string path, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            if (path == null)
            {
                return false;
            }

            string[] splitPath = path.Split(new[] { '\\' });
            string nameFromPath = splitPath[splitPath.Length - 1];
            return exceptionHandlingStrategy.AssertNameNotTooLong(path, nameFromPath, true)
                && exceptionHandlingStrategy.AssertPathNotTooLong(path, nameFromPath)
                && exceptionHandlingStrategy.AssertMaxFilePathLengthNotExceeded(path);
        }

        /// <summary>
        /// After the strategy's length limit, GetFullPath is called only to see whether it raises
        /// PathTooLongException, and its result is discarded. Other exceptions from it propagate to
        /// the catch in FromFilePathInternal.
        /// </summary>
        internal static bool PreCheckGeneralFilePathTooLong(string path, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            if (!exceptionHandlingStrategy.AssertMaxFilePathLengthNotExceeded(path))
            {
                return false;
            }

            try
            {
                IOLayer.Instance.Path_GetFullPath(path);
            }
            catch (PathTooLongException e)
            {
                return exceptionHandlingStrategy.CheckFailureFromException(path, e);
            }

            return true;
        }

        /// <summary>
        /// Returns true, meaning too long, as soon as any of the three strategy checks fails; the
        /// later checks are then skipped.
        /// </summary>
        private static bool IsPostCheckPathTooLong(string projectName, string projectPath, ExceptionHandlingStrategyBase exceptionHandlingStrategy)
        {
            return !exceptionHandlingStrategy.AssertPathAndNameNotTooLong(projectPath, projectName)
                || !exceptionHandlingStrategy.AssertNameNotTooLong(projectPath, projectName, false)
                || !exceptionHandlingStrategy.AssertPathNotTooLong(projectPath, projectName);
        }

        /// <summary>
        /// On failure the error is reported to the strategy, the report's result is not used, and
        /// the input path is returned unchanged, leaving the later checks to decide.
        /// </summary>
        private static string NormalizePath(ExceptionHandlingStrategyBase exceptionHandlingStrategy, string path)
        {
            try
            {
                path = IOLayer.Instance.Path_GetFullPath(path);
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException)
            {
                exceptionHandlingStrategy.CheckFailureInvalidChars(path, e);
            }
            catch (Exception e) when (e is SecurityException || e is PathTooLongException)
            {
                exceptionHandlingStrategy.CheckFailureFromException(path, e);
            }

            return path;
        }

        /// <summary>
        /// These are explicit implementations, so the values are reachable only through an
        /// IStarterFileInfo reference.
        /// </summary>
        string IStarterFileInfo.StarterFileName
        {
            get { return m_StarterFileName; }
        }

        string IStarterFileInfo.StarterFilePath
        {
            get { return m_StarterFilePath; }
        }

        string IStarterFileInfo.ProjectPath
        {
            get { return m_ProjectPath; }
        }

        string IStarterFileInfo.ProjectName
        {
            get { return m_ProjectName; }
        }

        bool IStarterFileInfo.IsLibrary
        {
            get { return m_IsLibrary; }
        }
    }
}
