/*
 * Checks that DeviceContextHelper tells a project device from a faceplate device. One device type
 * is instantiated under the project store's root and again under a second store whose root is a
 * screen-module-version object, and each classifier must accept exactly one of the two devices.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Modules.ScreenModules;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Device
{
    // A device is classified by the store it lives in: the project's, or a faceplate's (a store
    // whose environment root is a screen module version).
    public class DeviceContextHelperTests
    {
        [Fact]
        public void ADeviceIsInTheProjectOrInAFaceplateByItsStore()
        {
            using (var project = new ProjectContext())
            {
                MetaSystem meta = project.Store.MetaSystem;
                IObjectTypeInfo deviceType = meta.RegisterObjectType("Test.Device", null);
                ICoreObject projectDevice = project.Store.CreateInstance(deviceType, project.Store.EnvironmentRootObject, null);
                // A second store on the project's meta system, so the same device type can be
                // instantiated in it. Its root object is set before the device is created beneath
                // it.
                var faceplate = new CoreContext(EnvironmentType.RootObject, meta, null);
                faceplate.EnvironmentRootObject = faceplate.CreateInstance(meta.RegisterObjectType(HmiScreenModuleVersionData.FullName, null), null);
                ICoreObject faceplateDevice = faceplate.CreateInstance(deviceType, faceplate.EnvironmentRootObject, null);

                Assert.True(DeviceContextHelper.IsDeviceInProjectContext(projectDevice));
                Assert.False(DeviceContextHelper.IsDeviceInFaceplateContext(projectDevice));
                Assert.True(DeviceContextHelper.IsDeviceInFaceplateContext(faceplateDevice));
                Assert.False(DeviceContextHelper.IsDeviceInProjectContext(faceplateDevice));
            }
        }
    }
}
