/*
 * Puts file copy, file move, directory name, file name and path combining behind one interface, so
 * export and import code can do its file work through any implementation.
 */
namespace Siemens.Automation.CommonServices.SettingsService.ExportImportSettings
{
    interface IExportImportSettingsFileServiceProvider
    {
        void CopyFile(string sourceFilePath, string destinationFilePath, bool overwrite);
        void MoveFile(string sourceFilePath, string destinationFilePath);
        string GetDirectoryName(string absoluteFilePath);
        string GetFileName(string absoluteFilePath);
        string CombinePath(params string[] filePaths);
    }
}
