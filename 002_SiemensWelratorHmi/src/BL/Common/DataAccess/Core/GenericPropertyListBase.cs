/*
 * Keeps an in-memory list of wrapper items mirrored to a stored core array through an
 * IListDataAccessor. Every structural change is applied to the list first and then replayed on the
 * stored array at the same index, and most of them raise CollectionChanged. Each item must also be
 * an ICoreElementCacheable<TCoreElement>, because the list casts to it to read CoreValue and to
 * subscribe to CoreValueChanged. RemoveAt additionally needs IDeletable. When an item reports a
 * change, ItemOnChanged writes its value back through SavePart and then raises ItemChanged. Stored
 * elements become items through CreateFunction on construction and in Restore.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.BL.Common.ModernUI.PartsCollection;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    // ReSharper disable once TypeParameterCanBeVariant
    public abstract class GenericPropertyListBase<THmiBl, TCoreElement, TCoreArray> : ICoreCacheable<TCoreArray>, IPartsCollectionSupport, System.Collections.IList, IList<THmiBl>
        where THmiBl : IServiceProvider
        where TCoreArray : CoreArray, IList<TCoreElement>
    {
        #region Fields

        /// <summary>
        /// Owns all reads and writes of the stored array; no method of this class touches the array
        /// directly.
        /// </summary>
        private readonly IListDataAccessor<TCoreElement, TCoreArray> s_ListDataAccessor;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a changed item has been written back. The sender is the item, not this
        /// list.
        /// </summary>
        public event EventHandler ItemChanged;
        /// <summary>
        /// Raised after Insert, RemoveAt and Move, but not by Clear, Restore or the indexer setter.
        /// </summary>
        public event EventHandler<PartsCollectionEventArgs> CollectionChanged;

        #endregion

        #region Constructor
        /// <summary>
        /// This overload leaves CreateFunction unset and does not load any stored elements.
        /// </summary>
        protected GenericPropertyListBase(IListDataAccessor<TCoreElement, TCoreArray> listDataAccessor)
        {
            if (listDataAccessor == null)
            {
                throw new ArgumentNullException("listDataAccessor");
            }

            Properties = new List<THmiBl>();
            s_ListDataAccessor = listDataAccessor;
        }

        /// <summary>
        /// Loads the stored elements right away, so the create function must be usable during
        /// construction.
        /// </summary>
        protected GenericPropertyListBase(IListDataAccessor<TCoreElement, TCoreArray> listDataAccessor, Func<TCoreElement, THmiBl> createFunction)
            : this(listDataAccessor)
        {
            CreateFunction = createFunction;

            Initialize();
        }
        #endregion

        #region Public properties

        public int Count
        {
            get { return Properties.Count; }
        }

        /// <summary>
        /// Reports the backing List's flag, which is false.
        /// </summary>
        public bool IsReadOnly
        {
            get { return Properties.IsReadOnly; }
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }

        #endregion

        #region Protected properties

        protected Func<TCoreElement, THmiBl> CreateFunction { get; private set; }

        protected IList<THmiBl> Properties { get; }

        #endregion

        #region Public methods

        public IEnumerator<THmiBl> GetEnumerator()
        {
            return Properties.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Appends through Insert, so appending persists the item and raises events in the same
        /// way.
        /// </summary>
        public virtual void Add(THmiBl item)
        {
            Insert(Properties.Count, item);
        }

        /// <summary>
        /// Unsubscribes and empties the items, then has the accessor write null for the whole
        /// array. Unlike RemoveAt, items are not deleted and no CollectionChanged is raised.
        /// </summary>
        public void Clear()
        {
            Clear(Properties);
            s_ListDataAccessor.RemoveArray();
        }

        public bool Contains(THmiBl item)
        {
            return Properties.Contains(item);
        }

        /// <summary>
        /// With arrayIndex 3 in an array of length 5, at most 2 items fit, so a list of 3 throws.
        /// An arrayIndex equal to the array length throws even when the list is empty.
        /// </summary>
        public void CopyTo(THmiBl[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentException("index must be greater than or equal to 0.", "arrayIndex");
            }

            if (array.Rank > 1)
            {
                throw new ArgumentException("multidimensional array not supported.", "array");
            }

            if (arrayIndex >= array.Length)
            {
                throw new ArgumentException("arrayIndex >= array.Length.", "arrayIndex");
            }

            if (array.Length - arrayIndex < Count)
            {
                throw new ArgumentException("not enough space to copy the collection's elements.", "arrayIndex");
            }

            for (var iInnerCount = 0; iInnerCount < Count; iInnerCount++)
            {
                array[arrayIndex + iInnerCount] = this[iInnerCount];
            }
        }

        /// <summary>
        /// Only the first equal item is removed, and its removal goes through RemoveAt.
        /// </summary>
        public bool Remove(THmiBl item)
        {
            var itemIndex = Properties.IndexOf(item);
            if (itemIndex == -1)
            {
                return false;
            }

            RemoveAt(itemIndex);
            return true;
        }

        public int IndexOf(THmiBl item)
        {
            return Properties.IndexOf(item);
        }

        /// <summary>
        /// Properties.Count - 1 after the insert is the count before it. Inserting into an empty
        /// list passes 0, and the accessor then starts a new array holding only this element.
        /// SavePart afterwards rewrites the element at the index IndexOf finds.
        /// </summary>
        public virtual void Insert(int index, THmiBl item)
        {
            Properties.Insert(index, item);

            ((ICoreElementCacheable<TCoreElement>)item).CoreValueChanged += this.ItemOnChanged;
            s_ListDataAccessor.InsertElementInArray(Properties.Count - 1, ((ICoreElementCacheable<TCoreElement>)item).CoreValue, index);

            SavePart(item);

            FireCollectionChangedEvent(item, PartsCollectionEventReason.Added);
        }

        /// <summary>
        /// An out-of-range index is silently ignored. Properties.Count + 1 after the removal is the
        /// count before it, so removing the only item passes 1 and index 0, and the accessor then
        /// drops the stored array.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            if (index < 0 || index >= Properties.Count)
            {
                return;
            }

            var itemToDelete = Properties[index];

            ((ICoreElementCacheable<TCoreElement>)itemToDelete).CoreValueChanged -= this.ItemOnChanged;
            ((IDeletable)itemToDelete).Delete();

            Properties.RemoveAt(index);
            s_ListDataAccessor.RemoveElementFromArray(Properties.Count + 1, index);

            FireCollectionChangedEvent(itemToDelete, PartsCollectionEventReason.Removed);
        }

        /// <summary>
        /// Invalid indices are ignored. The item is moved by a remove followed by an insert, which
        /// is the same order the accessor uses. For [a,b,c] moving 0 to 2, both give [b,c,a].
        /// </summary>
        public virtual void Move(int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || oldIndex >= Properties.Count)
            {
                return;
            }

            if (newIndex < 0 || newIndex >= Properties.Count)
            {
                return;
            }

            var tempRef = Properties[oldIndex];

            Properties.RemoveAt(oldIndex);
            Properties.Insert(newIndex, tempRef);

            s_ListDataAccessor.MoveElementInArray(oldIndex, newIndex);

            FireCollectionChangedEvent(tempRef, PartsCollectionEventReason.Moved);
        }
        #endregion

        #region ICoreCacheable<TCoreArray> Members

        /// <summary>
        /// Derived classes decide how a replacement array is taken over.
        /// </summary>
        public abstract void Invalidate(TCoreArray newArray);

        /// <summary>
        /// Rebuilds the items from the stored array, creating an empty array when none is stored.
        /// Previous items are unsubscribed and dropped.
        /// </summary>
        public virtual void Restore()
        {
            var serviceArray = s_ListDataAccessor.GetOrCreateArray();
            Clear(Properties);

            foreach (TCoreElement element in (CoreArray)serviceArray)
            {
                var currentItem = CreateFunction(element);
                ((ICoreElementCacheable<TCoreElement>)currentItem).CoreValueChanged += ItemOnChanged;
                Properties.Add(currentItem);
            }
        }
        #endregion

        #region IList Members

        /// <summary>
        /// An argument of another type fails the cast with InvalidCastException. The same holds for
        /// the other non-generic members below.
        /// </summary>
        public int IndexOf(object item)
        {
            return IndexOf((THmiBl)item);
        }

        /// <summary>
        /// Returns the first index of the value after appending it, which is an earlier position if
        /// an equal item was already present.
        /// </summary>
        int System.Collections.IList.Add(object value)
        {
            Add((THmiBl)value);
            return IndexOf((THmiBl)value);
        }

        bool System.Collections.IList.Contains(object value)
        {
            return Contains((THmiBl)value);
        }

        void System.Collections.IList.Clear()
        {
            Clear();
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return IndexOf((THmiBl)value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            Insert(index, ((THmiBl)value));
        }

        void System.Collections.IList.Remove(object value)
        {
            Remove((THmiBl)value);
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (THmiBl)value;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Works only when the array is actually a THmiBl[].
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            CopyTo((THmiBl[])array, index);
        }

        /// <summary>
        /// Accessing SyncRoot always throws NotSupportedException.
        /// </summary>
        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return false; }
        }

        #endregion

        #region IList<THmiBl> Members

        public THmiBl this[int index]
        {
            get
            {
                return Properties[index];
            }
            // Moves the change subscription from the old item to the new one and replaces the
            // stored element. The old item is not deleted and CollectionChanged is not raised.
            set
            {
                var oldItem = Properties[index];
                ((ICoreElementCacheable<TCoreElement>)oldItem).CoreValueChanged -= ItemOnChanged;

                Properties[index] = value;

                var newItem = Properties[index];

                ((ICoreElementCacheable<TCoreElement>)newItem).CoreValueChanged += ItemOnChanged;

                s_ListDataAccessor.ReplaceElementInArray(Properties.Count, ((ICoreElementCacheable<TCoreElement>)value).CoreValue, index);
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Writes the item's current CoreValue to the stored array at the item's first index in the
        /// list, passing the current count.
        /// </summary>
        protected virtual void SavePart(THmiBl changedProperty)
        {
            var index = Properties.IndexOf(changedProperty);
            s_ListDataAccessor.ReplaceElementInArray(Properties.Count, ((ICoreElementCacheable<TCoreElement>)changedProperty).CoreValue, index);
        }

        protected void FireCollectionChangedEvent(THmiBl part, PartsCollectionEventReason reason)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new PartsCollectionEventArgs(part, reason));
        }

        /// <summary>
        /// The sender must be one of the items, because the list subscribes only to item events and
        /// casts the sender back to THmiBl.
        /// </summary>
        protected void ItemOnChanged(object sender, EventArgs eventArgs)
        {
            SavePart((THmiBl)sender);
            if (ItemChanged != null)
            {
                ItemChanged((THmiBl)sender, eventArgs);
            }
        }

        /// <summary>
        /// Detaches this list from every item before emptying the list, so discarded items no
        /// longer trigger SavePart.
        /// </summary>
        protected void Clear(IList<THmiBl> complexProperties)
        {
            foreach (var val in complexProperties)
            {
                ((ICoreElementCacheable<TCoreElement>)val).CoreValueChanged -= this.ItemOnChanged;
            }

            complexProperties.Clear();
        }

        public abstract string GetDisplayNameOf(object item);

        #endregion

        #region Private methods

        /// <summary>
        /// Builds one item per stored element and subscribes to each. If nothing is stored, a new
        /// empty array is enumerated and nothing is written back.
        /// </summary>
        private void Initialize()
        {
            var cachableSettingList = s_ListDataAccessor.GetOrCreateArray();

            foreach (TCoreElement coreElement in (CoreArray)cachableSettingList)
            {
                var property = CreateFunction(coreElement);
                ((ICoreElementCacheable<TCoreElement>)property).CoreValueChanged += ItemOnChanged;
                Properties.Add(property);
            }
        }
        #endregion
    }
}
