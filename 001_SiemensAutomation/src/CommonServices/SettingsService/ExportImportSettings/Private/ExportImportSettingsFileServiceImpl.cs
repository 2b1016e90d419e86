/*
 * Passes each file and path operation to System.IO, unchanged.
 */
using System.IO;

namespace Siemens.Automation.CommonServices.SettingsService.ExportImportSettings.Private
{
    /// <summary>
    /// The file system calls of settings export and import, on the local file system.
    /// </summary>
    internal sealed class ExportImportSettingsFileServiceImpl : IExportImportSettingsFileServiceProvider
    {
        public void CopyFile(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            // With overwrite false, an existing destination file raises an IOException.
            File.Copy(sourceFilePath, destinationFilePath, overwrite);
        }

        public void MoveFile(string sourceFilePath, string destinationFilePath)
        {
            // File.Move raises an IOException when the destination file already exists.
            File.Move(sourceFilePath, destinationFilePath);
        }

        public string GetDirectoryName(string absoluteFilePath)
        {
            return Path.GetDirectoryName(absoluteFilePath);
        }

        public string GetFileName(string absoluteFilePath)
        {
            return Path.GetFileName(absoluteFilePath);
        }

        public string CombinePath(params string[] filePaths)
        {
            return Path.Combine(filePaths);
        }
    }
}
