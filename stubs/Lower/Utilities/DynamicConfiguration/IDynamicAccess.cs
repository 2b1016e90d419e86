// Stand-in for Siemens.Automation.Utilities.DynamicConfiguration.IDynamicAccess of the host's dynamic
// configuration: file access to one area (installation, all users, temp) by paths relative to its root.
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Utilities.ApplicationConfiguration;
using Siemens.Automation.Utilities.IO;

namespace Siemens.Automation.Utilities.DynamicConfiguration
{
    public interface IDynamicAccess
    {
        bool FileExists(string relativePath);
        bool ExistsFile(string relativePath);
        bool ExistsDirectory(string relativePath);
        UtilityStream OpenFile(string relativePath);
        Stream ReadFile(string relativePath);
        Stream OpenFileForWriting(string relativePath);
        Stream CreateFile(string relativePath, string packageName);
        Stream WriteFile(string relativePath);
        Stream WriteAppendFile(string relativePath);
        IList<string> GetAllFiles(string relativeFolderPath, string pattern, GetFilesOptions options);
        IEnumerable<string> GetFiles(string relativePath);
        IEnumerable<string> GetFiles(string relativePath, string pattern);
        IEnumerable<string> GetDirectories(string relativePath);
        IEnumerable<string> GetDirectories(string relativePath, SearchOption option);
        string GetAbsolutePath(string relativePath);
        long GetFileSize(string relativePath);
        DateTime GetModifiedTime(string relativePath);
        void DeleteFile(string relativePath);
        void RenameFile(string oldRelativePath, string newRelativePath);
        void MoveFile(string sourceRelativePath, string destinationRelativePath);
        void CreateDirectory(string relativePath);
        void DeleteDirectory(string relativePath);
        void RenameDirectory(string relativePath, string newRelativePath);
        void MoveDirectory(string relativePath, string destinationRelativePath);
        void CopyFile(string sourceRelativePath, string destinationRelativePath, bool overwrite);
        void CopyDirectory(string relativePath, string destinationRelativePath, bool overwrite);
        void InvalidateCache();
        void InvalidateCache(string relativePath);
        IIntegrityCheckResult CheckDirectoryIntegrity(string relativePath);
    }
}
