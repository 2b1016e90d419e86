/*
 * Passes each IFileSystemAccessLayer call straight to the matching System.IO or Marshal method,
 * giving the other classes one seam for disk probes and changes. Members are implemented
 * explicitly, so they are reachable only through the interface.
 */
namespace Siemens.Automation.Basics.FileService.Robustness.Private
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    internal class FileSystemAccessLayer : IFileSystemAccessLayer
    {
        bool IFileSystemAccessLayer.DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        bool IFileSystemAccessLayer.FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        string[] IFileSystemAccessLayer.GetFileList(string directoryPath)
        {
            return Directory.GetFiles(directoryPath);
        }

        string[] IFileSystemAccessLayer.GetFileList(string directoryPath, string pattern)
        {
            return Directory.GetFiles(directoryPath, pattern);
        }

        string[] IFileSystemAccessLayer.GetDirectoryList(string directoryPath)
        {
            return Directory.GetDirectories(directoryPath);
        }

        void IFileSystemAccessLayer.CreateDirectory(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
        }

        void IFileSystemAccessLayer.DeleteDirectory(string directoryPath, bool recursive)
        {
            Directory.Delete(directoryPath, recursive);
        }

        void IFileSystemAccessLayer.CreateFile(string filePath)
        {
            // File.Create returns an open stream, which is disposed at once so the new file is not
            // left locked. An existing file is truncated to zero length.
            File.Create(filePath).Dispose();
        }

        void IFileSystemAccessLayer.DeleteFile(string filePath)
        {
            File.Delete(filePath);
        }

        int IFileSystemAccessLayer.GetHRForException(Exception e)
        {
            // Returns the HRESULT the runtime associates with the given exception.
            return Marshal.GetHRForException(e);
        }
    }
}
