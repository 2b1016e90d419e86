using System;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Handles
{
    // Softlinks of a host object to a host object below it (a screen to its item), their ids made
    // and resolved by the common object id service that HmiSoftlink loads (no softlink resolver here).
    public class HmiSoftlinkTests
    {
        [Fact]
        public void ASoftlinkIsMadeAndResolvedAlsoAfterItsTargetIsRenamed()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject screen = project.CreateObject(type, "Screen");
                ICoreObject item = project.Store.CreateInstance(type, screen, new CreateParams { Name = "Item" });

                CommonObjectId id = HmiSoftlink.CreateSoftlink(item, screen).Id;
                Assert.Equal(CommonObjectIdFormat.ExtendedWithPrefixDetection, id.Format);
                Assert.Equal(CommonObjectIdKind.Relative, id.Kind);
                Assert.Same(item, new HmiSoftlink(screen, id).Browsable);

                // The id holds the host object's id, not its name: a rename leaves it resolvable.
                project.HmiObject(item).Name = "Renamed";
                Assert.Same(item, new HmiSoftlink(screen, CommonObjectId.Parse(id.ToString())).Browsable);
            }
        }

        [Fact]
        public void ASoftlinkWhoseTargetIsGoneNoLongerResolves()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");
                ICoreObject screen = project.CreateObject(type, "Screen");
                ICoreObject item = project.Store.CreateInstance(type, screen, new CreateParams { Name = "Item" });
                HmiSoftlink softlink = HmiSoftlink.CreateSoftlink(item, screen);
                CommonObjectId id = softlink.Id;

                item.Delete();

                Assert.True(softlink.IsDeleted);
                Assert.Throws<UnresolvableIdException>(() => new HmiSoftlink(screen, id).Browsable);
                // An object outside the base object gets no id relative to it.
                ICoreObject other = project.CreateObject(type, "Other");
                Assert.Throws<InvalidOperationException>(() => HmiSoftlink.CreateSoftlink(other, screen).Id);
            }
        }
    }
}
