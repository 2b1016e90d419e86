using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Services
{
    // The suspend events service, as the project's HMI manager context gives it, holds events
    // back until every Suspend is matched by a Resume, then raises them in order.
    public class SuspendEventsServiceTests
    {
        [Fact]
        public void EventsWaitForTheLastResumeAndComeInOrder()
        {
            using (var project = new ProjectContext())
            {
                var events = (SuspendEventsService)project.Context.GetService(typeof(ISuspendEventsService));
                var raised = new List<object>();
                EventHandler handler = (sender, e) => raised.Add(sender);

                events.Suspend();
                events.Suspend();
                events.Raise(handler, "first", EventArgs.Empty);
                events.Raise(handler, "second", EventArgs.Empty);
                events.Resume();
                Assert.Empty(raised);
                events.Resume();
                Assert.Equal(new object[] { "first", "second" }, raised);

                // A Resume too many does not count below zero: the next event is raised at once.
                events.Resume();
                events.Raise(handler, "third", EventArgs.Empty);
                Assert.Equal(3, raised.Count);
                Assert.Throws<ArgumentNullException>(() => events.Raise(null, "fourth", EventArgs.Empty));
            }
        }
    }
}
