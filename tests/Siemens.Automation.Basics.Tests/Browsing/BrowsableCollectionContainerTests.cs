/*
 * Tests that containers of browsable collections present several child collections as one list and
 * re-report each child's changes at the merged position, and that the hint collector queues such
 * changes. A sorted container interleaves its children by the sorter it is given, while a simple
 * container appends the children in the order they were added and shifts each child's indexes by
 * the sizes of the children before it. Each container test subscribes after building the
 * container, so only the change made inside a child is seen.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Browsing
{
    public class BrowsableCollectionContainerTests
    {
        /// <summary>
        /// Builds a dynamically sorted collection ordered by Name ascending, so a later Add puts
        /// the new element at its sorted position inside the child.
        /// </summary>
        private static BrowsableCollection Sorted(params string[] names)
        {
            var sorter = new BrowsingSorter(new[] { new SortOrder("Name", SortDirection.Ascending) });
            return new BrowsableCollection(names.Select(n => new TestBrowsable(n)).ToArray(), sorter, null,
                BrowsableCollectionBehavior.SortedDynamic);
        }

        /// <summary>
        /// Enumerates the container as it presents itself; TestBrowsable.ToString returns the Name
        /// attribute, so this yields the names in merged order.
        /// </summary>
        private static string[] Names(IBrowsableCollection collection) => collection.Cast<object>().Select(o => o.ToString()).ToArray();

        [Fact]
        public void SortedContainerMergesChildrenAndTranslatesTheirHints()
        {
            // The children are split so their merge must interleave: a1 and a3 from the first, a2
            // from the second.
            var first = Sorted("a1", "a3");
            var second = Sorted("a2");
            var container = new BrowsableCollectionSortedContainer(BrowsableCollectionBehavior.SortedDynamic);
            container.ApplySorter(new BrowsingSorter(new[] { new SortOrder("Name", SortDirection.Ascending) }));
            container.AddCollection(first, true);
            container.AddCollection(second, true);
            var hints = new List<BrowsableCollectionEventArgs>();
            BrowsableCollectionChangedEventHandler handler = (s, e) => hints.AddRange(e.Hints);
            ((IBrowsableCollectionEvents)container).CollectionChangedEvent += handler;

            // a4 lands at index 1 in its own child but after a1, a2 and a3 in the merged view, so
            // the single Added hint must carry NewIndex 3 rather than the child's 1.
            second.Add(new TestBrowsable("a4"));

            Assert.Equal(new[] { "a1", "a2", "a3", "a4" }, Names(container));
            Assert.Equal(BrowsableCollectionEventReason.Added, hints.Single().Reason);
            Assert.Equal(3, hints.Single().NewIndex);
            // Keeps the handler delegate reachable up to here, so it cannot be collected while the
            // assertions still read the list it fills.
            System.GC.KeepAlive(handler);
        }

        [Fact]
        public void SortedContainerPlacesAnElementAddedInsideAChildAtItsSortedPosition()
        {
            var first = Sorted("a", "x", "y", "z");
            var container = new BrowsableCollectionSortedContainer(BrowsableCollectionBehavior.SortedDynamic);
            container.ApplySorter(new BrowsingSorter(new[] { new SortOrder("Name", SortDirection.Ascending) }));
            container.AddCollection(first, true);
            container.AddCollection(Sorted("m"), true);

            // b joins the first child at index 1, and the merged list must place it before the
            // second child's m, not after all of the first child's elements.
            first.Add(new TestBrowsable("b"));

            Assert.Equal(new[] { "a", "b", "m", "x", "y", "z" }, Names(container));
        }

        [Fact]
        public void SimpleContainerConcatenatesChildrenAndOffsetsTheirHints()
        {
            var first = new BrowsableCollection(new[] { new TestBrowsable("x"), new TestBrowsable("y") }, BrowsableCollectionBehavior.Dynamic);
            var second = new BrowsableCollection(new[] { new TestBrowsable("z") }, BrowsableCollectionBehavior.Dynamic);
            var container = new BrowsableCollectionSimpleContainer(BrowsableCollectionBehavior.Dynamic);
            container.AddCollection(first, true);
            container.AddCollection(second, true);
            var hints = new List<BrowsableCollectionEventArgs>();
            BrowsableCollectionChangedEventHandler handler = (s, e) => hints.AddRange(e.Hints);
            ((IBrowsableCollectionEvents)container).CollectionChangedEvent += handler;

            var w = new TestBrowsable("w");
            // w is at index 1 in the second child; adding the first child's two elements gives 2 +
            // 1 = 3 in the container, for both IndexOf and the hint.
            second.Add(w);

            Assert.Equal(new[] { "x", "y", "z", "w" }, Names(container));
            Assert.Equal(3, container.IndexOf(w));
            Assert.Equal(3, hints.Single().NewIndex);
            System.GC.KeepAlive(handler);
        }

        [Fact]
        public void AnEmptyContainerHasNoElements()
        {
            var container = new BrowsableCollectionSimpleContainer(BrowsableCollectionBehavior.Dynamic);
            // An empty child contributes nothing, and IndexOf of an element that is in no child
            // returns -1.
            container.AddCollection(new BrowsableCollection(BrowsableCollectionBehavior.Dynamic), true);

            Assert.Empty(container);
            Assert.Equal(-1, container.IndexOf(new TestBrowsable("none")));
        }

        [Fact]
        public void BulkHintsKeepTheirSenderAndAnUnspecificChangeMeansARefresh()
        {
            var collector = new BrowsableCollectionHintCollector();
            var child = new BrowsableCollection();
            var a = new TestBrowsable("a");
            // Old index -1 and new index 0 describe an addition; this hint is enqueued before
            // Activate and does not come out of DequeueAll, as the Single below shows.
            collector.Enqueue(child, new BrowsableCollectionEventArgs(a, -1, 0));
            collector.Activate();
            collector.Enqueue(child, new BrowsableCollectionEventArgs(a, -1, 0));

            // The one hint is wrapped with the child that raised it, so a listener can tell which
            // collection changed.
            var hints = collector.DequeueAll();

            Assert.Same(child, ((BrowsableCollectionEventArgsWithSender)hints.Single()).Sender);
            Assert.Equal(BrowsableCollectionEventReason.Added, hints[0].Reason);
            collector.Enqueue(child, new BrowsableCollectionEventArgs(a, 0, -1));
            // After a removal hint, an unspecific change leaves DequeueAll returning an empty
            // list, which the test name reads as a refresh of everything.
            collector.EnqueueUnspecific();
            Assert.Empty(collector.DequeueAll());
        }
    }
}
