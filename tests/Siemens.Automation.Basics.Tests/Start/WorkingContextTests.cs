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
                WorkingContext project = started.OpenChild(WorkingContextEnvironment.Project);
                Assert.Same(service, project.GetService(typeof(StartedContext)));
                Assert.Null(project.GetService(typeof(StartedContext), false));
                project.Close();
            }
        }

        [Fact]
        public void APromotedServiceIsAddedToTheRoot()
        {
            using (var started = new StartedContext())
            {
                WorkingContext project = started.OpenChild(WorkingContextEnvironment.Project);
                var service = new object();
                project.AddService(typeof(StartedContext), service, true);
                Assert.Same(service, started.Root.GetService(typeof(StartedContext), false));
                project.Close();
            }
        }

        [Fact]
        public void CloseRaisesClosingThenClosedAndASecondCloseFails()
        {
            using (var started = new StartedContext())
            {
                WorkingContext project = started.OpenChild(WorkingContextEnvironment.Project);
                var events = new List<string>();
                project.WorkingContextClosingEvent += (s, e) => events.Add("closing");
                project.WorkingContextClosedEvent += (s, e) => events.Add("closed");
                Assert.True(project.Close());
                Assert.Equal(new[] { "closing", "closed" }, events);
                Assert.ThrowsAny<System.Exception>(() => project.Close());
            }
        }
    }
}
