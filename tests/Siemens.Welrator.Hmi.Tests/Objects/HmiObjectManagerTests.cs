using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Databinding.Validation;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Objects
{
    // Job 34: the manager of an HMI type finds its objects by name and checks the names given to them.
    public class HmiObjectManagerTests
    {
        [Fact]
        public void TheManagerFindsAnObjectByName()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                project.CreateObject(type, "First");
                ICoreObject second = project.CreateObject(type, "Second");
                IHmiObjects manager = project.Factory.GetManager(type);

                Assert.Same(second, manager.GetHmiObject("second").CoreObject);
                Assert.Null(manager.GetHmiObject("Third"));
            }
        }

        [Fact]
        public void TheManagerGivesTheDefaultNameOfItsType()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IHmiObject hmiObject = project.HmiObject(project.CreateObject(type, "First"));
                var manager = (HmiObjectManager)project.Factory.GetManager(type);

                Assert.Equal("Unknown object", manager.GetDefaultName(hmiObject));
            }
        }

        [Fact]
        public void TheDefaultParentOfAnObjectOnADeviceIsTheFolderOfItsType()
        {
            using (var project = new ProjectContext())
            {
                // The host's devices and folders are HMI objects; the device's target is its HMI application.
                CoreContext store = project.Store;
                ((ObjectTypeInfo)store.MetaSystem.GetObjectType(HmiHostTypes.DeviceTypeName)).AddBusinessLogic(HmiObjectConstants.hmiObjectFactoryId);
                project.RegisterType(FolderData.FullName);
                ICoreObject device = store.CreateInstance(HmiHostTypes.DeviceTypeName, store.EnvironmentRootObject);
                ICoreObject application = store.CreateInstance(HmiHostTypes.ApplicationTypeName, store.EnvironmentRootObject);
                application.AddLink("HmiDevice", device);
                device.GetAttributeSet<ICoreAttributes>().Target = application;
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                IHmiObject widget = project.HmiObject(store.CreateInstance(type, device, new CreateParams { Name = "First" }));

                IHmiObject folder = project.Factory.GetManager(type).GetDefaultParent(widget);

                Assert.Equal(FolderData.FullName, folder.CoreObject.GetObjectType().FullName);
                Assert.Same(device, folder.CoreObject.GetParent());
            }
        }

        [Fact]
        public void AnEmptyNameAndANameAlreadyTakenAreRefused()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject first = project.CreateObject(type, "First");
                project.CreateObject(type, "Second");
                var manager = (HmiObjectManager)project.Factory.GetManager(type);
                string hmiType = manager.HmiType.FullName;
                MultilingualText reason;

                Assert.Equal(ValidateState.ValueIsEmpty, manager.ValidateNameWithState(first, hmiType, null, "", true, out reason));
                Assert.Equal(ValidateState.ValueIsNotUnique, manager.ValidateNameWithState(first, hmiType, null, "Second", true, out reason));
                Assert.Equal(ValidateState.Success, manager.ValidateNameWithState(first, hmiType, null, "Tag_9", true, out reason));
            }
        }
    }
}
