/*
 * Gives the project folder handling its file, directory and path operations through the IIOLayer
 * interface, with each method calling the System.IO member of the same name directly. The one
 * shared instance is a static field that Instance returns, so callers hold an IIOLayer rather than
 * calling System.IO themselves. Errors from System.IO reach the caller unchanged, as nothing here
 * catches them.
 */
using System.IO;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// The file system access of the project folder handling, passed straight to System.IO.
    /// </summary>
    [InternalUse]
    internal sealed class IOLayer : IIOLayer
    {
        /// <summary>
        /// Created once, when the class is initialized, and never replaced.
        /// </summary>
        private static readonly IIOLayer s_Instance = new IOLayer();

        /// <summary>
        /// The one instance.
        /// </summary>
        public static IIOLayer Instance
        {
            get { return s_Instance; }
        }

        public void File_Delete(string path) { File.Delete(path); }
        /// <summary>
        /// File.Move throws when the destination file already exists, so callers must delete or
        /// check it first.
        /// </summary>
        public void File_Move(string source, string destination) { File.Move(source, destination); }
        public bool File_Exists(string path) { return File.Exists(path); }
        public bool Directory_Exists(string dir) { return Directory.Exists(dir); }
        public string[] Directory_GetFiles(string path, string searchPattern) { return Directory.GetFiles(path, searchPattern); }
        public string[] Directory_GetFileSystemEntries(string path, string searchPattern) { return Directory.GetFileSystemEntries(path, searchPattern); }
        // An empty pattern matches no file (as on the .NET Framework; Mono would reject it).
        public string[] Directory_GetFiles(string path, string searchPattern, SearchOption searchOption) { return searchPattern.Length == 0 ? new string[0] : Directory.GetFiles(path, searchPattern, searchOption); }
        public string[] Directory_GetDirectories(string parentDirectoryPath, string name) { return Directory.GetDirectories(parentDirectoryPath, name); }
        /// <summary>
        /// With recursive false, Directory.Delete throws an IOException if the directory still
        /// holds files or subdirectories.
        /// </summary>
        public void Directory_Delete(string directory, bool recursive) { Directory.Delete(directory, recursive); }
        /// <summary>
        /// CreateDirectory also creates any missing parent folders and does nothing if the
        /// directory already exists.
        /// </summary>
        public void Directory_Create(string directory) { Directory.CreateDirectory(directory); }
        public string Path_GetFileName(string path) { return Path.GetFileName(path); }
        /// <summary>
        /// Returns null for a root such as "C:\", which has no parent.
        /// </summary>
        public string Path_GetDirectoryName(string parentDirectoryPath) { return Path.GetDirectoryName(parentDirectoryPath); }
        public string Path_GetExtension(string starterFileName) { return Path.GetExtension(starterFileName); }
        public string Path_GetFileNameWithoutExtension(string starterFileName) { return Path.GetFileNameWithoutExtension(starterFileName); }
        /// <summary>
        /// If the second path is rooted it wins: combining "C:\proj" with "D:\x.ap" gives
        /// "D:\x.ap".
        /// </summary>
        public string Path_Combine(string projectRootPath, string starterFileName) { return Path.Combine(projectRootPath, starterFileName); }
        public bool Path_IsPathRooted(string directoryOrFilePath) { return Path.IsPathRooted(directoryOrFilePath); }
        /// <summary>
        /// A relative path is resolved against the process's current directory.
        /// </summary>
        public string Path_GetFullPath(string directoryOrFilePath) { return Path.GetFullPath(directoryOrFilePath); }
        public void Directory_Move(string path1, string path2) { Directory.Move(path1, path2); }
        public char[] Path_GetInvalidFileNameChars() { return Path.GetInvalidFileNameChars(); }
        public char[] Path_GetInvalidPathChars() { return Path.GetInvalidPathChars(); }
    }
}
