/*
 * Error codes for project path checks: length limits, invalid characters, denied access, missing
 * files or directories, paths that are not absolute, ambiguous starter files and extension casing.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public enum ProjectPathErrorCode
    {
        /// <summary>
        /// Unknown is pinned to 0, the default value, and the later members count up from 1 in
        /// declaration order.
        /// </summary>
        Unknown = 0,
        ProjectNameTooLong,
        DirectoryPathTooLong,
        DirectoryAndNameTooLong,
        PathTooLong,
        InvalidCharacters,
        UnauthorizedAccess,
        ProjectFileDoesNotExist,
        ProjectDirectoryDoesNotExist,
        ProjectPathDoesNotExist,
        PathNotAbsolute,
        SaveInExistingProjectDirectoryNotAllowed,
        SystemMaxFilePathLengthExceeded,
        AmbiguousStarterFile,
        ProjectExtensionHasInvalidLowerOrUpperCaseCharacters
    }
}
