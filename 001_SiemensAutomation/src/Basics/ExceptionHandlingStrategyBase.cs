/*
 * Path and name checks for projects: each Assert helper returns true at once when its limit holds,
 * and otherwise builds a ProjectPathException through ProjectPathExceptionFactory and hands it to
 * CreateFailure. CreateFailure rejects null and passes the exception to the subclass's
 * HandleExceptionCore. The check helpers then return true only when that hook produced a non-null
 * IStarterFileInfo, so a subclass decides what a violated limit means.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Basics
{
    internal abstract class ExceptionHandlingStrategyBase : IExceptionHandlingStrategy
    {
        /// <summary>
        /// Custom logic: given a project path exception create the operation specific failure instance,
        /// or return null to indicate that the custom logic didn't produce a result.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected abstract IStarterFileInfo HandleExceptionCore(Exception ex);

        /// <summary>
        /// Explicit interface members forward to the internal helpers, so both exception types
        /// reach the same HandleExceptionCore hook.
        /// </summary>
        bool IExceptionHandlingStrategy.CheckFailure(ProjectPathException ex)
        {
            return CheckFailure(ex);
        }

        IStarterFileInfo IExceptionHandlingStrategy.CreateFailure(ProjectPathException ex)
        {
            return CreateFailure(ex);
        }

        IStarterFileInfo IExceptionHandlingStrategy.CreateFailure(AmbiguousStarterFileException ex)
        {
            return CreateFailure(ex);
        }

        internal bool AssertMaxFilePathLengthNotExceeded(string path)
        {
            // A 259-character path passes without calling the subclass; at 260 characters the
            // result depends on what HandleExceptionCore returns.
            return path.Length <= 259 || CheckFailure(ProjectPathExceptionFactory.MaxFilePathLengthExceeded(path));
        }

        internal bool AssertPathAbsolute(string path)
        {
            return IOLayer.Instance.Path_IsPathRooted(path) || CheckFailure(ProjectPathExceptionFactory.PathNotAbsolute(path));
        }

        internal bool AssertNameNotTooLong(string projectPath, string projectName, bool addPathData = false)
        {
            return projectName.Length <= 94 || CheckFailure(ProjectPathExceptionFactory.NameTooLong(projectPath, projectName, addPathData));
        }

        internal bool AssertPathNotTooLong(string projectPath, string projectName)
        {
            return projectPath.Length <= 143 || CheckFailure(ProjectPathExceptionFactory.PathTooLong(projectPath, projectName));
        }

        /// <summary>
        /// The two checks are joined by OR, so a failure is built only when the path exceeds 143
        /// characters and the name also exceeds 94. For example, a 150-character path with a
        /// 50-character name returns true.
        /// </summary>
        internal bool AssertPathAndNameNotTooLong(string projectPath, string projectName)
        {
            return projectPath.Length <= 143 || projectName.Length <= 94 || CheckFailure(ProjectPathExceptionFactory.PathAndNameTooLong(projectPath, projectName));
        }

        internal bool CheckFailureInvalidChars(string path, Exception exception = null)
        {
            return CheckFailure(ProjectPathExceptionFactory.InvalidChars(path, exception));
        }

        internal bool CheckFailureFromException(string path, Exception exception)
        {
            return CheckFailure(ProjectPathExceptionFactory.FromException(path, exception));
        }
        internal IStarterFileInfo CreateFailureFromException(string path, Exception exception)
        {
            return CreateFailure(ProjectPathExceptionFactory.FromException(path, exception));
        }
        internal IStarterFileInfo CreateFailureArbitraryMessage(string path, string message, ProjectPathErrorCode errorCode = ProjectPathErrorCode.Unknown)
        {
            return CreateFailure(ProjectPathExceptionFactory.ArbitraryMessage(path, message, errorCode));
        }
        internal IStarterFileInfo CreateFailure(Exception ex)
        {
            // Checked here so HandleExceptionCore never receives null.
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            return HandleExceptionCore(ex);
        }

        /// <summary>
        /// A non-null result from HandleExceptionCore counts as true; a null result counts as
        /// false.
        /// </summary>
        private bool CheckFailure(Exception ex)
        {
            return CreateFailure(ex) != null;
        }
    }
}
