/*
 * Checks the event service that a working context loads by its id. Within one context, an event
 * raised through the service's event manager reaches handlers that were added earlier. A child
 * project context gets a service instance of its own. Cloning the service into the context that
 * already holds it throws. Each test starts from a fresh application context with its
 * automatically loaded DLCs and closes it on dispose.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Events;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Events
{
    public sealed class EventServiceTests : IDisposable
    {
        private const string EventServiceId = "Siemens.Automation.Basics.Events.EventService";

        // The root context as the start creates it, with the DLCs meant for it.
        private readonly WorkingContext m_Root = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);

        public EventServiceTests()
        {
            m_Root.AutoLoadDlcs();
        }

        public void Dispose() => m_Root.Close();

        [Fact]
        public void EachContextHasOneEventServiceWhoseEventsReachTheirTargets()
        {
            // Load is called twice on the root context. The handler added through the first result
            // is reached through the second, so both loads are expected to give the same event
            // manager.
            var service = (IEventService)m_Root.DlcManager.Load(EventServiceId, true);
            var received = new List<object>();
            EventHandler handler = (s, e) => received.Add(s);
            service.EventManager.GetEvent("ProjectOpened", true, EventPromoteFlags.This).Targets += handler;

            ((IEventService)m_Root.DlcManager.Load(EventServiceId, true)).EventManager["ProjectOpened"].Targets.Invoke("project", EventArgs.Empty);
            // This child of the root has the Project environment, and the service it loads must
            // not be the root's instance.
            var project = new WorkingContext(m_Root, WorkingContextEnvironment.Project, null);
            var projectService = (IEventService)project.DlcManager.Load(EventServiceId, true);
            project.Close();

            Assert.Equal(new object[] { "project" }, received);
            Assert.NotSame(service, projectService);
            GC.KeepAlive(handler);
        }

        [Fact]
        public void ASecondEventServiceInTheSameContextIsRefused()
        {
            var service = (IDlc)m_Root.DlcManager.Load(EventServiceId, true);

            // Cloning into the context that already holds an event service is expected to throw
            // DlcManagerException.
            Assert.Throws<DlcManagerException>(() => service.Clone(m_Root));
        }
    }
}
