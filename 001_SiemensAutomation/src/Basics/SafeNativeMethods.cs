using System;
using System.IO;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// File system calls of the project folder handling that the framework does not offer directly.
    /// </summary>
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// True if <paramref name="path"/> lies on a read-only medium (an optical drive).
        /// </summary>
        /// <exception cref="ArgumentException">If path contains invalid characters.</exception>
        internal static bool IsMediaReadOnly(string path)
        {
            string root = Path.GetPathRoot(Path.GetFullPath(path));
            return !string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.CDRom;
        }

        /// <summary>
        /// Copies the file <paramref name="source"/> to <paramref name="destination"/>.
        /// </summary>
        internal static void Win32Copy(string source, string destination, bool overwrite)
        {
            File.Copy(source, destination, overwrite);
        }
    }
}
