/*
 * Internal interface over file, directory and path operations, each named Class_Method after the
 * System.IO static member it corresponds to. Code that goes through it can be given any
 * implementation of these calls in place of direct file system access.
 */
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [InternalUse]
    interface IIOLayer
    {
        void File_Delete(string path);
        void File_Move(string source, string destination);
        bool File_Exists(string path);
        bool Directory_Exists(string dir);
        string[] Directory_GetFiles(string path, string searchPattern);
        string[] Directory_GetFileSystemEntries(string path, string searchPattern);
        /// <summary>
        /// This overload adds SearchOption, which selects either a search of the top directory only
        /// or a search of all subdirectories.
        /// </summary>
        string[] Directory_GetFiles(string path, string searchPattern, SearchOption searchOption);
        string[] Directory_GetDirectories(string parentDirectoryPath, string name);
        void Directory_Delete(string directory, bool recursive);
        void Directory_Create(string directory);
        string Path_GetFileName(string path);
        string Path_GetDirectoryName(string parentDirectoryPath);
        string Path_GetExtension(string starterFileName);
        string Path_GetFileNameWithoutExtension(string starterFileName);
        string Path_Combine(string projectRootPath, string starterFileName);
        bool Path_IsPathRooted(string directoryOrFilePath);
        string Path_GetFullPath(string directoryOrFilePath);
        void Directory_Move(string path1, string path2);
        /// <summary>
        /// These two return the characters that are not allowed in file names and in paths,
        /// respectively.
        /// </summary>
        char[] Path_GetInvalidFileNameChars();
        char[] Path_GetInvalidPathChars();
    }
}
