using System;
using System.IO;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.SettingsService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Settings
{
    // A DLC that is no IDlc is made by constructor injection; here the settings service that
    // writes each change at once, made with the settings service of its context.
    // PlatformEnvironment builds its paths lazily without locks: these classes do not run in parallel.
    [Collection("Installation")]
    public class InstantFlushSettingsServiceTests
    {
        [Fact]
        public void TheInjectedServiceWritesAChangeAtOnce()
        {
            var context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            try
            {
                context.AutoLoadDlcs();
                var settings = context.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService.InstantFlushSettingsService", true).GetService<ISettingsService>();
                string value = "instant " + Guid.NewGuid();

                settings.SetValue("Tests/Text", value);

                Assert.Contains(value, File.ReadAllText(Path.Combine(PlatformEnvironment.CurrentUserApplicationDataPath, "Settings", "UserSettings.xml")));
                settings.ResetSettings("Tests");
            }
            finally
            {
                context.Close();
            }
        }
    }
}
