using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Services
{
    // The open link service, as the project's HMI manager context gives it: where an HMI object
    // makes no link itself, the link is its property's value as the property's converter writes it; an
    // empty link is refused as a non-recoverable error.
    public class HmiOpenLinkServiceTests
    {
        [Fact]
        public void ALinkIsThePropertysConvertedValueAndAnEmptyLinkIsRefused()
        {
            using (var project = new ProjectContext())
            {
                var links = (IHmiOpenLinkService)project.Context.GetService(typeof(IHmiOpenLinkService));
                IObjectTypeInfo type = project.RegisterType("Test.Links.Widget");
                var source = (IHmiOpenLinkSupport)project.HmiObject(project.CreateObject(type, "Source"));
                var destination = (IBrowsable)project.CreateObject(type, "Destination").GetService(typeof(IBrowsable));

                Assert.Equal("Source", links.GetOpenLink(source, "Name", destination));
                Assert.Throws<HmiNonRecoverableException>(() => links.ResolveOpenLink(source, "Name", ""));
            }
        }
    }
}
