using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.Hmi.Common.Base.Openness;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Openness
{
    // An Openness client's new name for an HMI object is checked by the project's name service
    // against the objects of the type it names.
    public class NameUniquenessValidatorTests
    {
        [Fact]
        public void ANameThatAnotherObjectHasIsRejected()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Screen");
                project.CreateObject(type, "Main");
                IHmiObject other = project.HmiObject(project.CreateObject(type, "Other"));

                Assert.Equal(ReturnCode.NOT_UNIQUE, NameUniquenessValidator.ValidateUniqueName(other, "Main", "Test.Screen"));
                Assert.Equal(ReturnCode.OK, NameUniquenessValidator.ValidateUniqueName(other, "Start", "Test.Screen"));
                Assert.Equal(ReturnCode.InvalidName, NameUniquenessValidator.ValidateUniqueName(other, "", "Test.Screen"));
            }
        }
    }
}
