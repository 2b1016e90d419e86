/*
 * Checks a generic list of weakly held handlers. Two instance methods of one object and a static
 * method are kept as separate entries and are called in the order they were added. A handler that
 * removes a later entry during Invoke stops that entry from running in the same pass. All calls go
 * into one static list, which each test clears first. xUnit runs the tests of one class one after
 * another, and this shared list relies on that.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Events
{
    // Weak delegates in a list of weak event handlers.
    public class WeakEventHandlerListTests
    {
        /// <summary>
        /// This list is shared by every Listener and by the static handler.
        /// </summary>
        private static readonly List<string> s_Calls = new List<string>();

        private sealed class Listener
        {
            private readonly string m_Name;
            public Listener(string name) { m_Name = name; }
            public WeakEventHandlerList<EventArgs> RemoveFrom { get; set; }
            public Listener ToRemove { get; set; }
            public void First(object sender, EventArgs e) => s_Calls.Add(m_Name + ".First");
            public void Second(object sender, EventArgs e) => s_Calls.Add(m_Name + ".Second");
            /// <summary>
            /// RemoveFrom and ToRemove must be set before this runs, or reading them throws
            /// NullReferenceException.
            /// </summary>
            public void RemoveOther(object sender, EventArgs e)
            {
                s_Calls.Add(m_Name + ".RemoveOther");
                // A newly built delegate is passed in, so the list is expected to match the entry
                // by target and method, not by delegate instance.
                RemoveFrom.Remove(ToRemove.First);
            }
        }

        private static void Static(object sender, EventArgs e) => s_Calls.Add("Static");

        [Fact]
        public void TwoMethodsOfOneObjectAndAStaticHandlerAreAllKept()
        {
            s_Calls.Clear();
            var listener = new Listener("a");
            var list = new WeakEventHandlerList<EventArgs>();
            list.Add(listener.First);
            list.Add(listener.Second);
            // A static method's delegate has no target object, yet the list is expected to keep it
            // and call it.
            list.Add(Static);

            Assert.True(list.HasValidEntries());
            list.Invoke(this, EventArgs.Empty);
            Assert.Equal(new[] { "a.First", "a.Second", "Static" }, s_Calls);
            GC.KeepAlive(listener);
        }

        [Fact]
        public void AHandlerThatRemovesALaterOneIsCalledOnce()
        {
            s_Calls.Clear();
            var list = new WeakEventHandlerList<EventArgs>();
            var removed = new Listener("b");
            var last = new Listener("c");
            var remover = new Listener("a") { RemoveFrom = list, ToRemove = removed };
            list.Add(remover.RemoveOther);
            list.Add(removed.First);
            list.Add(last.First);

            list.Invoke(this, EventArgs.Empty);
            // removed.First comes after RemoveOther in the list, so removing it mid-invoke keeps
            // it from running, while last still runs.
            Assert.Equal(new[] { "a.RemoveOther", "c.First" }, s_Calls);
            GC.KeepAlive(remover);
            GC.KeepAlive(removed);
            GC.KeepAlive(last);
        }
    }
}
