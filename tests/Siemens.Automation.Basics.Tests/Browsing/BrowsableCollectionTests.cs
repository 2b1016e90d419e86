/*
 * Tests for BrowsableCollection and a feedback-filtering view over it. Most tests build a
 * collection, subscribe through Listen to record the hints its change events carry, then change
 * the collection or one of its elements and check both the contents and the recorded hints. Listen
 * keeps each handler in m_Handlers, so the handlers live as long as the test instance. The last
 * test instead subscribes a handler that changes the collection while an add is still being
 * announced.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Browsing
{
    public class BrowsableCollectionTests
    {
        // Event targets are held weakly by the collections, so the test keeps its handlers.
        private readonly List<BrowsableCollectionChangedEventHandler> m_Handlers = new List<BrowsableCollectionChangedEventHandler>();

        /// <summary>
        /// Returns a live list that each raised event appends its hints to, so reading it after an
        /// action shows what that action raised. When given, unspecific gets one entry per event,
        /// true when the event carried no hints; passing null skips that record.
        /// </summary>
        private List<BrowsableCollectionEventArgs> Listen(IBrowsableCollection collection, List<bool> unspecific = null)
        {
            var hints = new List<BrowsableCollectionEventArgs>();
            BrowsableCollectionChangedEventHandler handler = (s, e) =>
            {
                hints.AddRange(e.Hints);
                unspecific?.Add(!e.HasHints);
            };
            m_Handlers.Add(handler);
            ((IBrowsableCollectionEvents)collection).CollectionChangedEvent += handler;
            return hints;
        }

        [Fact]
        public void AddAndRemoveRaiseHintsWithPositions()
        {
            var a = new TestBrowsable("a");
            var b = new TestBrowsable("b");
            var collection = new BrowsableCollection(new[] { a }, BrowsableCollectionBehavior.Dynamic);
            var hints = Listen(collection);

            collection.Add(b);
            collection.Remove(a);

            // After adding b and removing a, only b remains.
            Assert.Equal(new[] { b }, collection.Cast<IBrowsable>());
            Assert.Equal(BrowsableCollectionEventReason.Added, hints[0].Reason);
            // a sits at index 0, so the appended b lands at index 1.
            Assert.Equal(1, hints[0].NewIndex);
            Assert.Equal(BrowsableCollectionEventReason.Removed, hints[1].Reason);
            Assert.Same(a, hints[1].Object);
        }

        [Fact]
        public void FilterRejectsAndSorterOrdersNaturallyAndFollowsChanges()
        {
            // The collection starts empty, sorts by Name ascending, admits only elements whose
            // Size equals 1, and uses sorted dynamic behaviour, so it re-sorts and re-filters when
            // elements change.
            var collection = new BrowsableCollection(new object[0],
                new BrowsingSorter(new[] { new SortOrder("Name", SortDirection.Ascending) }),
                new EqualsFilter("Size", 1), BrowsableCollectionBehavior.SortedDynamic);
            var item10 = new TestBrowsable("Item10", 1);
            var item2 = new TestBrowsable("Item2", 1);

            Assert.True(collection.Add(item10));
            Assert.True(collection.Add(item2));
            // Add returns false when the filter rejects the element, here because its Size is 2.
            Assert.False(collection.Add(new TestBrowsable("Item1", 2)));
            // "Item2" comes before "Item10", so numbers inside names compare by value; an ordinal
            // string comparison would put "Item10" first.
            Assert.Equal(new[] { "Item2", "Item10" }, collection.Cast<object>().Select(o => o.ToString()));

            // Listening starts only after setup, so the recorded hints cover just the rename that
            // follows.
            var hints = Listen(collection);
            // Renaming Item2 to Item11 moves it behind Item10, which is reported as one
            // PositionChanged hint.
            item2.Set("Name", "Item11");
            Assert.Equal(new[] { "Item10", "Item11" }, collection.Cast<object>().Select(o => o.ToString()));
            Assert.Equal(BrowsableCollectionEventReason.PositionChanged, hints.Single().Reason);

            // A Size of 2 no longer passes the filter, so Item10 drops out and only Item11 is
            // left.
            item10.Set("Size", 2);
            Assert.Equal(new[] { "Item11" }, collection.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void AFeedbackFilteringViewKeepsAnAddedNonMatchingElementOut()
        {
            var source = new BrowsableCollection(BrowsableCollectionBehavior.Dynamic);
            var view = new FeedbackBasedFilteringBrowsableCollection(source, BrowsableCollectionBehavior.Dynamic);
            view.ApplyFilter(new EqualsFilter("Size", 1));

            source.Add(new TestBrowsable("a", 2));

            // The source holds one element with Size 2, but the view filtering on Size 1 stays
            // empty.
            Assert.Equal(0, view.Count);
        }

        [Fact]
        public void SortingAnEmptyCollectionRaisesAnUnspecificChange()
        {
            var collection = new BrowsableCollection();
            var unspecific = new List<bool>();
            Listen(collection, unspecific);

            collection.ApplySorter(new BrowsingSorter(new[] { new SortOrder("Name", SortDirection.Descending) }));

            Assert.Empty(collection);
            // Exactly one event is raised, and it carries no hints.
            Assert.Equal(new[] { true }, unspecific);
        }

        [Fact]
        public void RemovingDuringAnAddEventKeepsTheCollectionConsistent()
        {
            var a = new TestBrowsable("a");
            var collection = new BrowsableCollection(BrowsableCollectionBehavior.Dynamic);
            // Removes the added object from inside the add notification, so the collection is
            // changed again while the add is still being reported.
            BrowsableCollectionChangedEventHandler handler = (s, e) =>
            {
                if (e.Hints.Any(h => h.Reason == BrowsableCollectionEventReason.Added))
                    collection.Remove(e.Hints[0].Object);
            };
            ((IBrowsableCollectionEvents)collection).CollectionChangedEvent += handler;

            collection.Add(a);
            // Keeps the handler reachable until the add and its reentrant remove have run.
            System.GC.KeepAlive(handler);

            Assert.Empty(collection);
            Assert.False(collection.Contains(a));
        }
    }
}
