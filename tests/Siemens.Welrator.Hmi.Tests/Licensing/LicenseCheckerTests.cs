using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.Licensing;
using Siemens.Welrator.Hmi.Utah.Device;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Licensing
{
    // Job 49: the licence check of a device stays in force; with no licence installed the validator that
    // the checker loads refuses, and so does the check.
    public class LicenseCheckerTests
    {
        [Fact]
        public void ADeviceWithoutLicenceIsRefused()
        {
            AssemblyHelper.InitializeAssemblyResolver();
            var root = new WorkingContext(false, WorkingContextEnvironment.Application, (Siemens.Automation.Basics.ApplicationId)"Application", null);
            var project = new WorkingContext(root, WorkingContextEnvironment.Project, null);
            try
            {
                root.AutoLoadDlcs();
                project.AutoLoadDlcs();
                var store = (CoreContext)project.DlcManager.Load("Siemens.Automation.ObjectFrame.CoreContext");
                var deviceType = store.MetaSystem.GetObjectType(HmiDeviceData.FullName) ?? store.MetaSystem.RegisterObjectType(HmiDeviceData.FullName, null);
                ICoreObject device = store.CreateInstance(deviceType, store.EnvironmentRootObject, null);

                var checker = new LicenseChecker(project);
                Assert.False(checker.DoLicenseCheck(device));
                checker.Dispose();
            }
            finally
            {
                project.Close();
                root.Close();
            }
        }
    }
}
