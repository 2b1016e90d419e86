using System.Collections.Generic;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Start
{
    // Job 2: child contexts, services found in and promoted to the parent, close events.
    public class WorkingContextTests
    {
        [Fact]
        public void AChildFindsTheServiceOfItsParent()
        {
            using (var started = new StartedContext())
            {
                var service = new object();
                started.Root.AddService(typeof(StartedContext), service);
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                Assert.Same(service, library.GetService(typeof(StartedContext)));
                Assert.Null(library.GetService(typeof(StartedContext), false));
                library.Close();
            }
        }

        [Fact]
        public void APromotedServiceIsAddedToTheRoot()
        {
            using (var started = new StartedContext())
            {
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                var service = new object();
                library.AddService(typeof(StartedContext), service, true);
                Assert.Same(service, started.Root.GetService(typeof(StartedContext), false));
                library.Close();
            }
        }

        [Fact]
        public void CloseRaisesClosingThenClosedAndASecondCloseFails()
        {
            using (var started = new StartedContext())
            {
                WorkingContext library = started.OpenChild(WorkingContextEnvironment.Library);
                var events = new List<string>();
                library.WorkingContextClosingEvent += (s, e) => events.Add("closing");
                library.WorkingContextClosedEvent += (s, e) => events.Add("closed");
                Assert.True(library.Close());
                Assert.Equal(new[] { "closing", "closed" }, events);
                Assert.ThrowsAny<System.Exception>(() => library.Close());
            }
        }
    }
}
