/*
 * Writes a corporate settings XML into a fresh temporary folder and points the storage location
 * setting at it. It then imports through the ICorporateSettings from the DLC resolver and checks
 * the library path list that the import fills. The previous location is saved first and restored
 * afterwards, and the library settings are reset, so tests sharing the user settings see them
 * unchanged. Dispose closes the context and deletes the folder with its contents.
 */
using System;
using System.IO;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.CommonServices.SettingsService.Corporate;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Settings
{
    // Corporate settings read from the folder that the setting CorporateSettingsStorageLocation
    // names, through the corporate settings DLC as the program loads it.
    // PlatformEnvironment builds its paths lazily without locks: these classes do not run in parallel.
    [Collection("Installation")]
    public class CorporateSettingsTests : IDisposable
    {
        private readonly WorkingContext m_Context;
        /// <summary>
        /// A new GUID per instance keeps the folder unique, and xUnit creates one instance per
        /// test, so every test gets its own folder.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public CorporateSettingsTests()
        {
            m_Context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            m_Context.AutoLoadDlcs();
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            m_Context.Close();
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void CorporateLibraryPathsAreImportedFromTheCorporateFolder()
        {
            // The doubled backslashes in the C# string become the UNC path \\server\libraries that
            // the assertion expects.
            File.WriteAllText(Path.Combine(m_Folder, "CorporateSettings.xml"),
                "<Settings.Settings xmlns=\"http://www.siemens.com/Automation-CorporateSettings.xsd\"><ObjectList><Settings.General><AttributeList>" +
                "<CorporateLibraryPaths><Item>\\\\server\\libraries</Item></CorporateLibraryPaths>" +
                "</AttributeList></Settings.General></ObjectList></Settings.Settings>");
            var settings = (ISettingsService)m_Context.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService", true);
            string location = settings.GetValue<string>("General/Application/CorporateSettingsStorageLocation");
            // Set before the import, so that ImportCorporateSettings reads the file written to
            // m_Folder.
            settings.SetValue("General/Application/CorporateSettingsStorageLocation", m_Folder);
            try
            {
                var corporate = m_Context.DlcResolver.Get<ICorporateSettings>();
                corporate.ImportCorporateSettings();

                Assert.Equal(new[] { @"\\server\libraries" }, settings.GetValue<string[]>("General/Application/Library/Corporate/LibraryPathList"));
            }
            finally
            {
                // The restore runs in finally, so a failing assertion still leaves the shared
                // settings as they were.
                settings.SetValue("General/Application/CorporateSettingsStorageLocation", location);
                settings.ResetSettings("General/Application/Library");
            }
        }
    }
}
