/*
 * Checks an event multicaster and the handler types an event source creates. Listeners are called
 * in the order they were added, and adding the same one twice is refused. A listener removed
 * during an invoke is skipped in that pass and in later ones. A listener whose target object has
 * been collected is dropped rather than called. The last test expects the multicaster not to keep
 * targets alive itself, so each test keeps its handlers reachable with GC.KeepAlive until its
 * assertions are done.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics.Events;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Events
{
    public class EventMulticasterTests
    {
        /// <summary>
        /// The short-lived listener's delegate is the only reference to an instance. Once the
        /// adding method has returned, that instance can be collected.
        /// </summary>
        private sealed class Listener
        {
            public readonly List<string> Calls;
            public Listener(List<string> calls) { Calls = calls; }
            public void Handle(object sender, EventArgs e) => Calls.Add("weak");
        }

        [Fact]
        public void InvokeReachesEveryListenerInOrder()
        {
            var calls = new List<string>();
            var multicaster = new EventMulticaster("Test");
            EventHandler first = (s, e) => calls.Add("first");
            EventHandler second = (s, e) => calls.Add("second");

            Assert.True(multicaster.AddListener(first));
            multicaster.AddListener(second);
            // The second add of the same handler, with a second argument of true, returns false.
            // The recorded calls then show second only once.
            Assert.False(multicaster.AddListener(second, true));
            multicaster.Invoke(this, EventArgs.Empty);

            Assert.Equal(new[] { "first", "second" }, calls);
            // The last test shows that entries whose targets are collected are dropped, so both
            // closures are kept reachable to this point.
            GC.KeepAlive(first);
            GC.KeepAlive(second);
        }

        [Fact]
        public void AListenerRemovedDuringInvokeIsSkippedAndStaysRemoved()
        {
            var calls = new List<string>();
            var multicaster = new EventMulticaster("Test");
            EventHandler second = (s, e) => calls.Add("second");
            // first removes second while Invoke is running. The expected calls show second is
            // neither called in that pass nor in the next one, and Count falls to 1.
            EventHandler first = (s, e) => { calls.Add("first"); multicaster.RemoveListener(second); };
            multicaster.AddListener(first);
            multicaster.AddListener(second);

            multicaster.Invoke(this, EventArgs.Empty);
            multicaster.Invoke(this, EventArgs.Empty);

            Assert.Equal(new[] { "first", "first" }, calls);
            Assert.Equal(1, multicaster.Count);
            GC.KeepAlive(first);
        }

        private static class Opened
        {
            public sealed class ChangeArgs : EventArgs { }
        }

        private static class Closed
        {
            public sealed class ChangeArgs : EventArgs { }
        }

        [Fact]
        public void HandlersAreCreatedForArgumentTypesSharingAShortName()
        {
            // Both argument types are named ChangeArgs in different nested classes. Because the
            // generated handler types must differ, handler creation cannot key on the short type
            // name alone.
            var opened = new EventSource(this, "Opened", typeof(Opened.ChangeArgs));
            var closed = new EventSource(this, "Closed", typeof(Closed.ChangeArgs));

            BaseEventHandler first = opened.CreateEventHandler(null, EventHandlerManager.Instance);
            BaseEventHandler second = closed.CreateEventHandler(null, EventHandlerManager.Instance);

            Assert.NotSame(first.GetType(), second.GetType());
        }

        /// <summary>
        /// NoInlining keeps the Listener and its delegate inside this frame, so no reference to
        /// them is left in the calling method once it returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddShortLivedListener(EventMulticaster multicaster, List<string> calls)
        {
            multicaster.AddListener(new EventHandler(new Listener(calls).Handle));
        }

        [Fact]
        public void AListenerWhoseTargetIsCollectedIsReleased()
        {
            var calls = new List<string>();
            var multicaster = new EventMulticaster("Test");
            // The add runs on a thread that has ended, so no stack slot of the test thread still
            // holds the listener when the collections below run.
            var thread = new System.Threading.Thread(() => AddShortLivedListener(multicaster, calls));
            thread.Start();
            thread.Join();

            // Collect, wait for finalizers, then collect again, so that objects freed only after
            // finalization are also gone before Invoke.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            multicaster.Invoke(this, EventArgs.Empty);

            Assert.Empty(calls);
            // The dead entry is expected to be gone after the invoke: no call was recorded and
            // Count is 0.
            Assert.Equal(0, multicaster.Count);
        }
    }
}
