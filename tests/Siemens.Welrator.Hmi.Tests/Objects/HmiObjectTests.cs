using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Objects
{
    // Job 33: host objects of a type whose business logic is the HMI object factory come back as HMI
    // objects, made by the manager of their HMI type (the unknown type's for a host type the HMI names
    // no type for), with a handle.
    public class HmiObjectTests
    {
        [Fact]
        public void HostObjectsComeBackAsHmiObjectsOfTheirManager()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject first = project.CreateObject(type, "First");
                ICoreObject second = project.CreateObject(type, "Second");

                IHmiObjects manager = project.Factory.GetManager(type);
                Assert.IsType<HmiUnknownManager>(manager);
                foreach (ICoreObject coreObject in new[] { first, second })
                {
                    IHmiObject hmiObject = project.HmiObject(coreObject);
                    Assert.IsType<HmiUnknown>(hmiObject);
                    Assert.Same(coreObject, hmiObject.CoreObject);
                    Assert.Same(manager, hmiObject.Manager);
                    HmiObjectHandle handle = project.Context.GetHandle(coreObject);
                    Assert.Same(hmiObject, handle.GetHmiObject());
                }
                Assert.Equal("Second", project.HmiObject(second).Name);
            }
        }
    }
}
