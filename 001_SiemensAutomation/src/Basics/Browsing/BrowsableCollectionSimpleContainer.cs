using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// This class combines a number of collections to a bigger one, see IBrowsableCollection for reference.
    /// It does not apply a filter on the collections and thus makes use of a predefined structure. This class is helpful for
    /// example to combine two already read out collections of IBrowsable types to one big collection, which can be used for
    /// browsing.
    /// </summary>
    [PublicImplements]
    public class BrowsableCollectionSimpleContainer : BrowsableCollectionContainerBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection">The collection added to the container</param>
        /// <param name="sorter">The sorter used for sorting the collection</param>
        /// <param name="sorted">Indicates wether the collection is already sorted (then sorter not used!) or not</param>
        public BrowsableCollectionSimpleContainer(IBrowsableCollection collection, IBrowsingSorter sorter, bool sorted)
            : this(collection)
        {
            Sorter = sorter;
            if (!sorted)
            {
                // The sorter is applied to the collection only when it is not already sorted.
                ApplySorterToSubCollection(collection, sorter);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection">The collection added to the container</param>
        public BrowsableCollectionSimpleContainer(IBrowsableCollection collection)
            : this(GetBehaviorFromCollection(collection))
        {
            Collections.Add(collection);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="behavior">The behavior of the container
        ///   BrowsableCollectionBehavior.Static =>  the elements of the added collection are copied to this container (Supports only simultaneously reads not simultaneously read and write)
        ///   BrowsableCollectionBehavior.Dynamic => data is only stored in the added collections
        /// </param>
        public BrowsableCollectionSimpleContainer(BrowsableCollectionBehavior behavior)
            : base(behavior)
        {
        }

        /// <summary>
        /// Adds a collection of IBrowsable types to the container
        /// </summary>
        /// <param name="collection">The collection added to the container</param>
        /// <param name="sorted">Indicates wether the specified collection is already sorted, if not the collection is sorted</param>
        public override void AddCollection(IBrowsableCollection collection, bool sorted)
        {
            CheckDisposed();

            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // A collection whose behavior differs from this container's is passed through the
            // sorter path even when it is already sorted, because IBrowsableCollectionEx receives
            // the container behavior along with the sorter.
            if ((!sorted && Sorter != null) || Behavior != collection.Behavior)
            {
                ApplySorterToSubCollection(collection, Sorter);
            }

            if (DebugCollection)
            {
                foreach (IBrowsable child in collection)
                {
                    // In debug collection mode, an element that is already in this container
                    // causes an exception, so duplicates across sub collections are caught early.
                    if (Contains(child))
                    {
                        string description = DebugCollectionsException.CreateExceptionMessage(child);
                        throw new DebugCollectionsException(description);
                    }
                }
            }

            InsertCollection(collection);

            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
        }

        /// <summary>
        /// Removes a collection at a specified position from the container
        /// </summary>
        /// <param name="index">The index of the collection to be removed</param>
        public override void RemoveCollectionAt(int index)
        {
            CheckDisposed();
            UnregisterAllEvents(Collections[index]);
            Collections.RemoveAt(index);
            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
        }

        /// <summary>
        /// Removes a collection from the container
        /// </summary>
        /// <param name="collection">The collection to be removed from the container</param>
        public override void RemoveCollection(IBrowsableCollection collection)
        {
            CheckDisposed();
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            UnregisterAllEvents(collection);
            // IndexOf returns -1 for a collection that is not contained, and RemoveAt(-1) then
            // throws ArgumentOutOfRangeException.
            Collections.RemoveAt(Collections.IndexOf(collection));
            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
        }

        /// <summary>
        /// Gets an enumerator for the container to iterate through it
        /// </summary>
        /// <returns>Returns the enumerator</returns>
        public override IEnumerator GetEnumerator()
        {
            CheckDisposed();
            return new BrowsableCollectionEnumerator(this);
        }

        /// <summary>
        /// Gets the total number of objects in the container.
        /// </summary>
        public override int Count
        {
            get
            {
                CheckDisposed();

                int overallCount = 0;
                foreach (var collection in Collections)
                {
                    overallCount += collection.Count;
                }
                return overallCount;
            }
        }

        /// <summary>
        /// Copys the contents of a container to an array
        /// </summary>
        /// <param name="array">The destination array</param>
        /// <param name="index"> The start index in the array</param>
        public override void CopyTo(Array array, int index)
        {
            CheckDisposed();

            int offset = 0;
            foreach (var collection in Collections)
            {
                // Each sub collection is written after the previous ones. For example, with counts
                // 3 and 2 and index 10, the second collection starts at array position 13.
                collection.CopyTo(array, index + offset);
                offset += collection.Count;
            }
        }

        /// <summary>
        /// Gets the IBrowsable element at the specified index.
        /// </summary>
        public override IBrowsable this[int index]
        {
            get
            {
                CheckDisposed();

                // The limit keeps index + 1 in the loop condition from overflowing.
                if (index > Int32.MaxValue - 1)
                {
                    throw new ArgumentOutOfRangeException("index", "Must not be greater than int.MaxValue - 1");
                }

                int countSum = 0;
                int collectionIndex = 0;
                // The loop skips whole collections until the running count reaches the index. For
                // example, with counts 3 and 4, index 5 lands in collection 1 at local index 2.
                // Count is read before the bounds test, so an index past the end throws from
                // Collections.
                for (; countSum + Collections[collectionIndex].Count < index + 1 && Collections.Count > collectionIndex;
                     countSum += Collections[collectionIndex].Count, collectionIndex++)
                {
                    // NOTE: nothing to do here.
                }
                return Collections[collectionIndex][index - countSum];
            }
        }

        /// <summary>
        /// Determines whether an element is in the container
        /// </summary>
        /// <param name="value">The object to look for in the container</param>
        /// <returns>Returns true if the object has been found</returns>
        public override bool Contains(IBrowsable value)
        {
            CheckDisposed();

            bool truth = false;
            // The search stops at the first collection that contains the value.
            for (int i = 0; i < Collections.Count && !truth; truth = truth || Collections[i].Contains(value), i++)
            {
                // NOTE: nothing to do here.
            }
            return truth;
        }

        /// <summary>
        /// Gets the index of an element in the container.
        /// </summary>
        /// <param name="value">The element in the container to look for.</param>
        /// <returns>Returns the matching index or -1 if the element hasn't been found.</returns>
        public override int IndexOf(IBrowsable value)
        {
            CheckDisposed();

            int indexOffset = 0;
            foreach (IBrowsableCollection collection in Collections)
            {
                int index = collection.IndexOf(value);
                if (index != -1)
                {
                    // The result is the local index plus the counts of all collections before it.
                    // Only the first match is returned.
                    return indexOffset + index;
                }
                indexOffset += collection.Count;
            }
            return -1;
        }

        /// <summary>
        /// Refreshs the container
        /// </summary>
        public override void Refresh()
        {
        }

        /// <summary>
        /// Sorts the container
        /// </summary>
        /// <param name="sorter">The sorter object that manages the order</param>
        /// <returns>Returns true if the container is sortable</returns>
        public override bool ApplySorter(IBrowsingSorter sorter)
        {
            CheckDisposed();
            Sorter = sorter;
            bool bResult = true;
            foreach (IBrowsableCollection collection in Collections)
            {
                bResult &= collection.ApplySorter(sorter);
            }
            return bResult;
        }

        /// <summary>
        /// This method creates a new instance of BrowsableCollectionPropertyContainer.
        /// </summary>
        /// <returns>Returns a reference to a new BrowsableCollectionPropertyContainer instance.</returns>
        protected override IPropertyContainer GetPropertyContainer()
        {
            return new BrowsableCollectionPropertyContainer(this);
        }

        /// <summary>
        /// Destructor-pattern method for implementing object destruction in a deterministic
        /// manner. The disposing flag indicates whether the object is being disposed or 
        /// finalized. True is passed in when the Dispose method on the object is called, 
        /// and false is passed when the destructor is executed. The description shall be 
        /// overridden and called from derived classes as appropriate.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The state is captured before base.Dispose, which is expected to mark the object as
            // disposed, so the sub collections are disposed only once.
            bool wasDisposed = IsDisposed;
            base.Dispose(disposing);

            if (!wasDisposed)
            {
                if (disposing)
                {
                    // Sub collections belong to this container and are disposed with it.
                    foreach (IBrowsableCollection collection in this.Collections)
                    {
                        collection.Dispose();
                    }
                    Collections.Clear();
                }

                // Note that this is not thread safe.
                // Another thread could start disposing the object
                // after the managed resources are disposed,
                // but before the disposed flag is set to true.
                // If thread safety is necessary, it must be
                // implemented by the client.  
            }
        }

        /// <summary>
        /// This method collapses all hints provided by the args parameter and then invokes the event (CollectionChangedEventHandler) by itself.
        /// </summary>
        /// <param name="sender">The instance that invoked the original event.</param>
        /// <param name="args">The arguments of the original event (may be replaced with collapsed event data).</param>
        protected override void HandleCollectionChangedEvent(Object sender, BrowsableCollectionChangedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Events without hints carry no positions to translate, so they are forwarded
            // unchanged.
            if (!args.HasHints)
            {
                InvokeCollectionChangedEvent(args);
                return;
            }

            var hints = new List<BrowsableCollectionEventArgs>();

            foreach (var hint in args.Hints)
            {
                BrowsableCollectionEventArgs newHint;
                switch (hint.Reason)
                {
                    case BrowsableCollectionEventReason.Added:
                        newHint = HandleCollectionChangedObjectAdded(sender, hint);
                        if (newHint != null)
                        {
                            hints.Add(newHint);
                        }
                        break;
                    case BrowsableCollectionEventReason.Removed:
                        newHint = HandleCollectionChangedObjectRemoved(sender, hint);
                        if (newHint != null)
                        {
                            hints.Add(newHint);
                        }
                        break;
                    case BrowsableCollectionEventReason.PositionChanged:
                        newHint = HandleCollectionChangedObjectPositionChanged(sender, hint);
                        if (newHint != null)
                        {
                            hints.Add(newHint);
                        }
                        break;
                    // Unspecified hints are dropped here. If only those arrive, no event is raised
                    // at all.
                    case BrowsableCollectionEventReason.Unspecified:
                        break;
                    default:
                        break;
                }
            }

            if (hints.Count > 0) // not necessary if someone is filtering non-relevant information.
            {
                InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(hints));
            }
        }

        /// <summary>
        /// This method adjusts the new index of an added object to the index range of the container.
        /// </summary>
        /// <param name="sender">The instance whose property was affected.</param>
        /// <param name="e">The event arguments that belong to the changed property.</param>
        /// <returns>
        /// New event arguments whose new index is shifted by the counts of the collections that precede the sending collection.
        /// </returns>
        private BrowsableCollectionEventArgs HandleCollectionChangedObjectAdded(object sender, BrowsableCollectionEventArgs e)
        {
            int newIndex = e.NewIndex;

            // A negative index means no position, so it is passed on without shifting.
            if (newIndex > -1)
            {
                foreach (IBrowsableCollection collection in this.Collections)
                {
                    if (CollectionIsSender(collection, sender, e))
                    {
                        return new BrowsableCollectionEventArgs(e.Object, e.OldIndex, newIndex, e.IsPositionChangeWithoutPropertyChange);
                    }

                    // The count of each collection ahead of the sender is added. For example, with
                    // counts 3 and 5 before the sender, local index 2 becomes 10.
                    newIndex += collection.Count;
                }
            }

            // If no collection matches the sender, the index has been shifted by every
            // collection's count.
            return new BrowsableCollectionEventArgs(e.Object, e.OldIndex, newIndex, e.IsPositionChangeWithoutPropertyChange);
        }

        private BrowsableCollectionEventArgs HandleCollectionChangedObjectRemoved(object sender, BrowsableCollectionEventArgs e)
        {
            int oldIndex = e.OldIndex;

            if (oldIndex > -1)
            {
                foreach (IBrowsableCollection collection in this.Collections)
                {
                    if (CollectionIsSender(collection, sender, e))
                    {
                        return new BrowsableCollectionEventArgs(e.Object, oldIndex, e.NewIndex, e.IsPositionChangeWithoutPropertyChange);
                    }

                    // The count is added the same way as for added objects, but here it is applied
                    // to the old index.
                    oldIndex += collection.Count;
                }
            }

            return new BrowsableCollectionEventArgs(e.Object, oldIndex, e.NewIndex, e.IsPositionChangeWithoutPropertyChange);
        }

        private BrowsableCollectionEventArgs HandleCollectionChangedObjectPositionChanged(object sender, BrowsableCollectionEventArgs e)
        {
            int oldIndex = e.OldIndex;
            int newIndex = e.NewIndex;

            CalculateIndexes(sender, e, ref oldIndex, ref newIndex);

            return new BrowsableCollectionEventArgs(e.Object, oldIndex, newIndex, e.IsPositionChangeWithoutPropertyChange);
        }

        /// <summary>
        /// Affers the ObjectChanged-Event and invokes it from its own only if it actually has changed.
        /// If an affected object doesn't change a sort relevant property, no event will be thrown.
        /// </summary>
        /// <param name="sender">The instance that invoked the original event.</param>
        /// <param name="e">The arguments of the original event (may be replaced with collapsed event data).</param>
        protected override void HandleObjectChangedEvent(Object sender, BrowsableChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // This will be the event hint given to InvokeObjectChangedEvent() - unless it's latter decided we don't need it.
            BrowsableChangedEventArgsWithPosition hintToForward = null;

            var isSortingProperty = false;

            if (Sorter != null)
            {
                foreach (var currentAttribute in Sorter.GetSortOrders())
                {
                    if (currentAttribute.AttributeName == e.AttributeName)
                    {
                        isSortingProperty = true;
                        break;
                    }
                }
            }

            var detail = e as BrowsableChangedEventArgsWithPosition;
            if (detail == null)
            {
                Debug.Assert(!DebugCollection);
            }
            else
            {
                // A position of -1 on either side means there is no move to translate, so the
                // change is forwarded as non-sorting.
                if (detail.OldPosition == -1 || detail.NewPosition == -1)
                {
                    isSortingProperty = false;
                }

                else if (detail.OldPosition != detail.NewPosition)
                {
                    isSortingProperty = true;
                }
            }

            if (isSortingProperty == false)
            {
                // A change to a property that does not affect sorting keeps the object where it
                // is, so the old and new positions are both its current index.
                int position = IndexOf(e.Object);
                hintToForward = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName, e.OldValue, position, position);
            }
            else
            {
                if (detail != null)
                {
                    var oldPosition = detail.OldPosition;
                    var newPosition = detail.NewPosition;

                    // A null hint makes CollectionIsSender compare against the event sender
                    // itself.
                    CalculateIndexes(sender, null, ref oldPosition, ref newPosition);

                    hintToForward = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName, e.OldValue, oldPosition, newPosition);
                }
            }

            // When the attribute is a sort property but the event has no position detail, the
            // original event is forwarded unchanged.
            InvokeObjectChangedEvent(hintToForward ?? e);
        }

        #region Old implementation of move

        /// <summary>
        /// Tries to do a logical sorting of the subcollections according to their index
        /// considering their index ranges.
        /// </summary>
        protected virtual void ReorderCollections()
        {
            if (Sorter != null)
            {
                for (int i = 0; i < Collections.Count; i++)
                {
                    for (int j = i + 1; j < Collections.Count; j++)
                    {
                        IBrowsableCollection col1 = Collections[i];
                        IBrowsableCollection col2 = Collections[j];
                        // Only the first element of each collection is compared, and empty
                        // collections are never swapped.
                        if (col1.Count > 0 && col2.Count > 0)
                        {
                            if (Sorter.Compare(col1[0], col2[0]) > 0)
                            {
                                Collections[i] = col2;
                                Collections[j] = col1;
                            }
                        }
                    }
                }

                InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
            }
        }

        #endregion

        #region private

        //NOTE: to copy from derived containers.
        internal void InsertCollection(int index, IBrowsableCollection collection)
        {
            if (Sorter == null)
            {
                // Without a sorter, the caller's index is respected. With a sorter, the position
                // is chosen by the sort order and the index is ignored.
                InsertCollectionAtSpecifiedIndex(index, collection);
                RegisterCollectionEvents(collection);
            }
            else
            {
                InsertCollection(collection);
            }

            // The change event is raised here. The private overload does not raise it, which is
            // why AddCollection raises it itself.
            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
        }

        private void InsertCollection(IBrowsableCollection collection)
        {
            // An empty collection has no first element to compare, so it is appended at the end.
            if (Sorter == null || 0 == collection.Count)
            {
                Collections.Add(collection);
            }
            else
            {
                // in each collection its own order
                int index = 0;
                // The new collection is placed before the first non-empty collection whose first
                // element sorts after its own first element. Equal elements keep insertion order.
                for (; (index < Collections.Count) && 
                       ((0 == Collections[index].Count) || 
                        (Sorter.Compare(Collections[index][0], collection[0]) <= 0)); index++)
                {
                }

                InsertCollectionAtSpecifiedIndex(index, collection);
            }
            RegisterCollectionEvents(collection);
        }

        private void RegisterCollectionEvents(IBrowsableCollection collection)
        {
            RegisterCollectionChangedEventIfNeeded(collection);
            RegisterObjectChangedEventIfNeeded(collection);
            RegisterTypeChangedEventIfNeeded(collection);
        }

        private void InsertCollectionAtSpecifiedIndex(int index, IBrowsableCollection collection)
        {
            if (index < Collections.Count)
            {
                Collections.Insert(index, collection);
            }
            else
            {
                Collections.Add(collection);
            }
        }

        private void ApplySorterToSubCollection(IBrowsableCollection collection, IBrowsingSorter sorter)
        {
            // The extended interface receives the container behavior together with the sorter, and
            // is called even when the sorter is null.
            var collectionEx = collection as IBrowsableCollectionEx;
            if (collectionEx != null)
            {
                collectionEx.ApplySorter(sorter, Behavior);
                return;
            }

            if (sorter != null)
            {
                collection.ApplySorter(sorter);
            }
        }

        private void CalculateIndexes(object sender, BrowsableCollectionEventArgs hint, ref int oldI, ref int newI)
        {
            // Only non-negative indexes are shifted, so -1 stays -1 and still means no position.
            bool hasOldIndex = oldI >= 0;
            bool hasNewIndex = newI >= 0;
            foreach (IBrowsableCollection collection in this.Collections)
            {
                if (CollectionIsSender(collection, sender, hint))
                {
                    // If no collection matches the sender, the indexes have been shifted by every
                    // collection's count.
                    break;
                }
                if (hasOldIndex)
                {
                    oldI += collection.Count;
                }

                if (hasNewIndex)
                {
                    newI += collection.Count;
                }
            }
        }

        private static bool CollectionIsSender(IBrowsableCollection collection, object sender, BrowsableCollectionEventArgs hint)
        {
            var argsWithSender = hint as BrowsableCollectionEventArgsWithSender;
            // A sender stored in the hint, as set by the hint collector's wrapper, takes
            // precedence over the event sender. Both are compared by reference.
            return (null == argsWithSender ? sender : argsWithSender.Sender) == collection;
        }

        #endregion
    }
}
