/*
 * Tests the event manager: events looked up through a child manager and shared with its parent,
 * suspension and scheduled delivery, delayed events that collect invocations until flushed, events
 * cleared on Dispose, and lookups that create nothing unless asked. GC.KeepAlive keeps each
 * handler reachable until after the last invocation and assertion.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Events;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Events
{
#pragma warning disable 618 // suspend/resume and scheduling are obsolete but still offered
    public class EventManagerTests
    {
        [Fact]
        public void EventsAreSharedWithTheParentSuspendedAndScheduled()
        {
            var parent = new EventManager(null, null, "Main");
            var child = new EventManager(parent, null, "Editor");
            var received = new List<string>();
            // With create true and FirstFound, the parent's lookup with This returns the same
            // object below, so the event is shared with the parent.
            var saved = child.GetEvent("Saved", true, EventPromoteFlags.FirstFound);
            EventHandler handler = (s, e) => received.Add((string)s);
            saved.Targets += handler;

            Assert.Same(saved, parent.GetEvent("Saved", false, EventPromoteFlags.This));

            // An invocation made while events are suspended is not delivered, neither at once nor
            // on resume.
            parent.SuspendEvents();
            saved.Targets.Invoke("suspended", EventArgs.Empty);
            parent.ResumeEvents();
            saved.Targets.Invoke("direct", EventArgs.Empty);
            // A scheduled invocation waits for InvokeScheduledEvents on the parent, so only
            // "direct" has arrived at this point.
            saved.Targets.InvokeScheduled("scheduled", EventArgs.Empty);
            Assert.Equal(new[] { "direct" }, received);

            parent.InvokeScheduledEvents();
            Assert.Equal(new[] { "direct", "scheduled" }, received);
            GC.KeepAlive(handler);
        }

        [Fact]
        public void ADelayedEventDeliversTheRecordedNotificationsWhenFlushed()
        {
            var manager = new EventManager(null, null, "Main");
            var records = new List<RecordEventArgs>();
            // The delayed event has the same name as the plain event fetched below, and it records
            // the invocations of that event.
            var delayed = manager.GetDelayedEvent("Changed", 60000, EventPromoteFlags.This, true);
            EventHandler handler = (s, e) => records.Add((RecordEventArgs)e);
            delayed.Targets += handler;
            var changed = manager.GetEvent("Changed", false, EventPromoteFlags.This);

            changed.Targets.Invoke("first", EventArgs.Empty);
            changed.Targets.Invoke("second", EventArgs.Empty);
            Assert.Empty(records);

            // The first flush delivers one RecordEventArgs holding both senders in order. The
            // second flush finds nothing new and adds no record.
            manager.FlushDelayedEvents();
            manager.FlushDelayedEvents();

            Assert.Equal(new object[] { "first", "second" }, records[0].Senders);
            Assert.Single(records);
            GC.KeepAlive(handler);
        }

        [Fact]
        public void AChildWithoutEventsFindsTheParentsEvent()
        {
            var parent = new EventManager(null, null, "Main");
            var child = new EventManager(parent, null, "Editor");
            var saved = parent.GetEvent("Saved", true, EventPromoteFlags.This);

            // With FirstFound, a child that has no event of that name returns its parent's event.
            Assert.Same(saved, child.GetEvent("Saved", false, EventPromoteFlags.FirstFound));
        }

        [Fact]
        public void AClearedEventIgnoresItsSourceEvent()
        {
            var source = new EventManager(null, null, "Source");
            var consumer = new EventManager(null, null, "Consumer");
            // The consumer's events follow the same-named events of the source manager.
            consumer.SourceEventManager = source;
            var received = new List<object>();
            EventHandler handler = (s, e) => received.Add(s);
            var saved = consumer.GetEvent("Saved", true, EventPromoteFlags.This);
            saved.Targets += handler;

            // After Dispose, invoking the source event no longer reaches the consumer's handler.
            consumer.Dispose();
            source["Saved"].Targets.Invoke("after", EventArgs.Empty);

            Assert.Empty(received);
            GC.KeepAlive(saved);
            GC.KeepAlive(handler);
        }

        [Fact]
        public void AMissingEventIsOnlyCreatedOnRequest()
        {
            var manager = new EventManager(null, null, "Main");

            // Without create, an unknown name gives null, and the manager reports no targets.
            Assert.Null(manager.GetEvent("Unknown", false, EventPromoteFlags.This));
            Assert.False(manager.HasTargets);
            // Resuming and invoking scheduled events on a manager with nothing suspended or
            // scheduled are expected not to throw.
            manager.ResumeEvents();
            manager.InvokeScheduledEvents();
        }
    }
#pragma warning restore 618
}
