/*
 * Works against the settings service that a real root context loads. It covers change events and
 * persistence across a reload, dynamic settings made from a template, and export to and import
 * from a zip. It also covers installation-scoped settings, the XML writer, and the errors for
 * unknown settings, wrong types, schema failures and a wrong zip password. Service loads the DLC
 * on each use, so after m_Context is replaced it reaches the new context's service. Tests that
 * change values reset them afterwards.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.CommonServices.SettingsService.Private;
using Siemens.Automation.CommonServices.SettingsService.Tooling;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Settings
{
    // The settings service as the program loads it from the DLC registry, with the setting
    // definitions of out/Meta/Settings (tests/data adds the Tests/... settings).
    // PlatformEnvironment builds its paths lazily without locks: these classes do not run in parallel.
    [Collection("Installation")]
    public class SettingsServiceTests : IDisposable
    {
        private const string c_ServiceId = "Siemens.Automation.CommonServices.SettingsService";
        /// <summary>
        /// Not readonly, because one test closes the context and replaces it; Dispose guards with
        /// ?. before closing.
        /// </summary>
        private WorkingContext m_Context;

        public SettingsServiceTests()
        {
            m_Context = NewRootContext();
        }

        public void Dispose()
        {
            m_Context?.Close();
        }

        private static WorkingContext NewRootContext()
        {
            var context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            context.AutoLoadDlcs();
            return context;
        }

        /// <summary>
        /// Load runs on each access, and the cast throws InvalidCastException unless the loaded DLC
        /// implements ISettingsService.
        /// </summary>
        private ISettingsService Service => (ISettingsService)m_Context.DlcManager.Load(c_ServiceId, true);

        /// <summary>
        /// The tooling extension is obtained as a service of the settings service object itself.
        /// </summary>
        private ISettingsServiceToolingExtension Tooling => ((IServiceProvider)Service).GetService<ISettingsServiceToolingExtension>();

        [Fact]
        public void AChangedSettingRaisesItsEventAndIsReadBackAfterTheServiceIsReloaded()
        {
            string value = "value " + Guid.NewGuid();
            string seen = null;
            // The handler stores the new state's value, so the event can still be checked after
            // the context has been replaced.
            Service.AddSettingChangedEventHandler("Tests/Text", (s, e) => seen = e.NewState.GetValue<string>());

            Service.SetValue("Tests/Text", value);
            ((ISettingsPersistence)Service).FlushSettings();
            // The value is flushed to disk first. Closing the context and making a new one makes
            // the next Service read it back from storage rather than from the old instance.
            m_Context.Close();
            m_Context = NewRootContext();

            Assert.Equal(value, seen);
            Assert.Equal(value, Service.GetValue<string>("Tests/Text"));
            // The default from the setting definitions stays unaffected by the stored value.
            Assert.Equal("default text", Service.GetDefaultValue<string>("Tests/Text"));
            // Reset, then flush again, so the stored user value does not carry over into other
            // runs.
            Service.ResetSettings("Tests");
            ((ISettingsPersistence)Service).FlushSettings();
        }

        [Fact]
        public void ASettingIsCreatedFromATemplate()
        {
            // The GUID suffix makes the ID new on every run, so CreateSetting never meets a
            // setting left behind.
            string id = "Tests/Dynamic/Counter" + Guid.NewGuid().ToString("N");
            Service.CreateSetting(id, "Tests/Templates/Counter");

            // The value 1 comes from the template, and the created setting is marked as dynamic.
            Assert.Equal(1, Service.GetValue<int>(id));
            Assert.True(Service.GetSettingInfo(id).IsDynamic);
            Service.DeleteSettings(id);
            Assert.False(Service.SettingExists(id));
        }

        [Fact]
        public void ExportedSettingsAreImportedIntoAFreshSettingsStore()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "export.zip");
            Service.SetValue("Tests/Number", 42);

            ((ISettingsPersistence)Service).ExportSettingsToFile(file, new NodeFilter { SettingScopes = TreeSettingScopes.User, HasDefault = false, NodeTypes = TreeNodeTypes.Setting });
            // The exported zip is read into a SettingTree of its own, and the value is looked up
            // there rather than in the service.
            SettingTree imported = Tooling.GetSettingTree(file);

            Assert.Equal(42, ((SettingTreeNode)imported.Lookup("Tests/Number")).Value);
            Service.ResetSettings("Tests/Number");
        }

        [Fact]
        public void InstallationSettingsHoldOnlyInstallationScopedSettings()
        {
            // InstallationSettings is read statically, without the context. Tests/Text is not an
            // installation setting, so it is absent there.
            Assert.Equal(".ap1", InstallationSettings.GetValue<string>("Installation/FileExtensions/ProjectExtension"));
            Assert.False(InstallationSettings.SettingExists("Tests/Text"));
        }

        [Fact]
        public void AMultiLanguageSettingIsWrittenWithItsResourceId()
        {
            // Writes only the installation-scoped setting nodes of the tooling tree to memory,
            // where a multilanguage setting carries its resourceId attribute.
            var stream = new MemoryStream();
            ((ISettingsDataWriter)new SettingsData(Tooling.SettingTree)).FlushSettingsToStream(stream, new NodeFilter { SettingScopes = TreeSettingScopes.Installation, NodeTypes = TreeNodeTypes.Setting });

            Assert.Contains("resourceId=\"ProjectViewMainCaption\"", Encoding.UTF8.GetString(stream.ToArray()));
        }

        [Fact]
        public void AnUnknownSettingIsReported()
        {
            // GetValue throws on an unknown ID, while TryGetValue reports the same case by
            // returning false.
            Assert.Throws<SettingsServiceException>(() => Service.GetValue<string>("Tests/NoSuchSetting"));
            Assert.False(Service.TryGetValue("Tests/NoSuchSetting", out string _));
        }

        [Fact]
        public void AValueOfTheWrongTypeIsRejected()
        {
            // Tests/Number holds an integer, so both writing a string to it and reading it as a
            // string throw InvalidCastException.
            Assert.Throws<InvalidCastException>(() => Service.SetValue("Tests/Number", "seven"));
            Assert.Throws<InvalidCastException>(() => Service.GetValue<string>("Tests/Number"));
        }

        [Fact]
        public void ASettingsFileThatFailsItsSchemaIsRejected()
        {
            var tree = Tooling.SettingTree;
            // The Colour element inside Setting breaks the schema, and even the Force read
            // strategy ends in SettingsMetaException.
            var bad = "<Settings xmlns=\"http://www.siemens.com/Automation/2009/SettingsData\"><Setting name=\"Number\"><Colour>1</Colour></Setting></Settings>";

            Assert.Throws<SettingsMetaException>(() =>
                new SettingsDataReader(tree).ReadSettings(new MemoryStream(Encoding.UTF8.GetBytes(bad)), SettingDataReadStrategy.Force));
        }

        [Fact]
        public void AnImportFileWithAWrongPasswordCannotBeRead()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            // A zip with the expected entry name, but encrypted with a password chosen by the
            // test.
            using (var zip = new ZipOutputStream(File.Create(file)) { Password = "another password" })
            {
                zip.PutNextEntry(new ZipEntry(ExportImportSettingsEnvironment.ExportSettingsDefaultFileName));
                var content = Encoding.UTF8.GetBytes("<Settings xmlns=\"http://www.siemens.com/Automation/2009/SettingsData\" />");
                zip.Write(content, 0, content.Length);
            }

            // The corruption check returns false for this file, yet reading it throws IOException,
            // so only the read reveals the wrong password.
            Assert.False(ExportImportSettingsFileHandler.CheckIfImportedSettingsFileisCorrupt(file));
            Assert.Throws<IOException>(() => Tooling.GetSettingTree(file));
        }
    }
}
