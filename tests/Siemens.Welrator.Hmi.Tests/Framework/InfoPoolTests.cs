using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Framework
{
    // InfoPool, as the project's HMI object factory asks it, maps host types to HMI types and
    // gives each manager its settings from Data/Hmi/ManagerSettingsPath (DefaultSettings.xml, then
    // Settings*.xml).
    public class InfoPoolTests
    {
        [Fact]
        public void AHostTypeGetsTheHmiTypeAndTheManagerItsSettingsFromTheShippedFiles()
        {
            using (var project = new ProjectContext())
            {
                Assert.Equal("Siemens.Welrator.Hmi.Utah.Common.Base.HmiTextualReference",
                             project.Factory.GetHmiTypeFullName("Siemens.Automation.ObjectFrame.TextualReference"));

                IObjectTypeInfo type = project.RegisterType("Test.InfoPool.Widget");
                IHmiObjects manager = project.Factory.GetManager(type);
                // The manager's own setting (Settings.Hmi.Common.xml) and those it starts from (DefaultSettings.xml).
                Assert.Equal(HmiBase.FullName, manager.ManagerInfo.PeObjectTypeInfo.FullName);
                Assert.False(manager.ManagerInfo.AllowDuplicateNames);
                Assert.Equal("target", manager.ManagerInfo.NameScope);
            }
        }

        [Fact]
        public void OnlyTwoBaseTypesAreSearchedUntilTheTypeBetweenIsMapped()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo first = project.RegisterType("Test.InfoPool.First");
                MetaSystem meta = project.Store.MetaSystem;
                IObjectTypeInfo second = meta.RegisterObjectType("Test.InfoPool.Second", first);
                IObjectTypeInfo third = meta.RegisterObjectType("Test.InfoPool.Third", second);
                const string unknown = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiUnknown";

                // Third's base (Second) and that base's base (First) are not mapped: HmiBase is too far up.
                Assert.Null(project.Factory.GetHmiTypeFullName(third.FullName));
                Assert.Equal(unknown, project.Factory.GetHmiTypeFullName(second.FullName));
                // Second's mapping is kept, so Third now finds it.
                Assert.Equal(unknown, project.Factory.GetHmiTypeFullName(third.FullName));
            }
        }
    }
}
