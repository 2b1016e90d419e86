using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Simple base class for modified collections
    /// </summary>
    public abstract class ModifiedCoreObjectCollection : ICoreObjectCollection
    {
        /// <summary>
        /// Inner collection instance.
        /// </summary>
        protected abstract ICoreObjectCollection InnerCollection { get; }

        /// <summary>
        /// Disposed flag.
        /// </summary>
        private bool m_IsDisposed = false;

        /// <summary>
        /// Array containing all collections relevant for event handling.
        /// </summary>
        private ICoreObjectCollection[] m_EventCollections = null;

        public void Dispose()
        {
            Dispose(true);
            // This suppresses finalization for subclasses that declare a finalizer, because
            // disposal has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs the disposing.
        /// </summary>
        /// <param name="disposing">true if disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // When disposing is false, the inner collection is not touched, following the standard
            // dispose pattern for the finalizer path.
            if (disposing && InnerCollection != null)
            {
                InnerCollection.Dispose();
            }

            // The flag is set on both paths. From then on every member that calls CheckIsDisposed
            // throws ObjectDisposedException. Count, ToArray, Refresh and the event members do not
            // call it.
            m_IsDisposed = true;
        }

        public IEnumerator GetEnumerator()
        {
            return PrivateGetEnumerator();
        }

        public event CollectionChangedEventHandler CollectionChangedEvent
        {
            add
            {
                // Each handler is attached to every event collection, so one subscription can fire
                // once per collection. Every element must implement ICoreObjectCollectionEvents,
                // or the cast throws InvalidCastException. Removal walks the same cached array, so
                // a handler is detached from the same set it was attached to.
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectCollectionEvents)this.GetEventCollections()[i]).CollectionChangedEvent += value;
                }
            }
            remove
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectCollectionEvents)this.GetEventCollections()[i]).CollectionChangedEvent -= value;
                }
            }
        }

        #region Explicit interface implementation: ICoreObjectCollection

        #region Explicit interface implementation: ICollection

        /// <summary>
        /// Copies the elements of the collection to the array.
        /// </summary>
        /// <param name="array">destination array</param>
        /// <param name="index">destination index</param>
        void ICollection.CopyTo(Array array, int index)
        {
            // The disposal check comes first, so a disposed collection reports
            // ObjectDisposedException even when the arguments are also invalid.
            CheckIsDisposed();

            if (null == array)
            {
                throw new ArgumentNullException("array");
            }
            // Negative start positions are rejected before the rank and length checks.
            if (0 > index)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            // Multi-dimensional arrays are refused before the size check, so Length there is
            // always a one-dimensional length.
            if (1 < array.Rank)
            {
                throw new ArgumentException("Only one-dimensional arrays are supported.");
            }
            // The destination must have room for every element starting at index. For example,
            // with Length 5, index 3 and Count 3, 3 + 3 = 6 > 5, so it throws.
            if (array.Length < index + PrivateGetCount())
            {
                throw new ArgumentException("array is to small.");
            }

            // Copying is delegated after validation. PrivateCopyTo overrides receive arguments
            // that are already checked.
            PrivateCopyTo(array, index);
        }

        /// <summary>
        /// Number of elements of the collection
        /// 
        /// The collection is empty if and only if Count = 0.
        /// </summary>
        /// <example><see cref="ICoreObjectCollection">overview of collections</see></example>
        public int Count
        {
            get
            {
                // Count does not check disposal and reads straight from PrivateGetCount.
                return PrivateGetCount();
            }
        }

        /// <summary>
        /// Provides synchronized access to collection.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                // Access is not synchronized. Callers lock on SyncRoot themselves.
                return false;
            }
        }

        /// <summary>
        /// Returns an object that can be used to synchronize access to the System.Collections.ICollection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                // The wrapper itself is the lock object, not the inner collection's SyncRoot.
                return this;
            }
        }

        #endregion Explicit interface implementation: ICollection

        #region Explicit interface implementation: IList

        /// <summary>
        /// Adds an object to the end of the collection.
        /// </summary>
        /// <param name="value">ICoreObject or IAttributeSet</param>
        int IList.Add(object value)
        {
            CheckIsDisposed();

            // Read-only is checked before null, so on a read-only collection a null value yields
            // NotSupportedException, not ArgumentNullException.
            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // The object goes to the inner collection as received. Only Contains and IndexOf
            // convert IAttributeSet or ObjectId values to an ICoreObject.
            return PrivateAdd(value);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        /// <example><see cref="ICoreObjectCollection">overview of collections</see></example>
        void IList.Clear()
        {
            CheckIsDisposed();

            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            PrivateClear();
        }

        /// <summary>
        /// Determines whether the collection contains a specific element.
        /// </summary>
        /// <param name="value">ICoreObject or IAttributeSet</param>
        /// <returns>True if collection contains the element; false otherwise.</returns>
        bool IList.Contains(object value)
        {
            CheckIsDisposed();
            
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // Unlike Add and Remove, the value is normalized first. An ObjectId is accepted here
            // as well, and any other type throws ArgumentException.
            return PrivateContains(PrivateGetCoreObject(value));
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="value">ICoreObject or IAttributeSet</param>
        /// <returns>If value found, the index of the first occurrence of the element within the entire <see cref="ICoreObjectCollection"/> 
        /// otherwise -1.</returns>
        int IList.IndexOf(object value)
        {
            CheckIsDisposed();
            
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            return PrivateIndexOf(PrivateGetCoreObject(value));
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index to insert the element.</param>
        /// <param name="value">ICoreObject or IAttributeSet</param>
        void IList.Insert(int index, object value)
        {
            CheckIsDisposed();
            
            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            // Index equal to Count is accepted here because inserting there appends.
            if (0 > index || index > Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // The index is validated against this collection's Count before PrivateInsertAt maps
            // it with PrivateModifyIndex. The mapped value is handed to the inner collection
            // unchecked. With Count 3, indexes 0 to 3 pass, and 3 appends.
            PrivateInsertAt(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="value">ICoreObject or IAttributeSet</param>
        void IList.Remove(object value)
        {
            CheckIsDisposed();

            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // The value is passed through unconverted, so an IAttributeSet here reaches the inner
            // IList as is. The ICoreObjectCollection overload unwraps CoreObject first.
            PrivateRemove(value);
        }

        /// <summary>
        /// Removes an item at the specified index.
        /// </summary>
        /// <param name="index">Position of item to remove.</param>
        void IList.RemoveAt(int index)
        {
            CheckIsDisposed();
            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            // Negative indexes are rejected. The upper limit here is Count itself.
            if (0 > index || index > Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            PrivateRemoveAt(index);
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref=" ModifiedCoreObjectCollection"/> has a fixed size.
        /// False.
        /// </summary>
        bool IList.IsFixedSize
        {
            get
            {
                // This stays false even when IsReadOnly is true, so adding is refused by the
                // read-only check, not by a fixed size.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets whether the collection is read-only.
        /// </summary>
        /// <returns>True if collection is read-only; false if it allows adding and removing objects.</returns>
        public bool IsReadOnly
        {
            // This is a workaround to solve the problem with modified core collection getting updated
            // by engineering base as read-write when it is readonly actually.            
            get
            {
                // A missing inner collection counts as read-only. Every edit method checks
                // IsReadOnly before the index and null checks, so with a null inner collection
                // edits throw NotSupportedException before any code touches the inner collection.
                if (InnerCollection == null || InnerCollection.IsReadOnly)
                {
                    return true;
                }

                return false;
            }
            // Assigned values are discarded. Read-only state comes only from the inner collection,
            // so a caller setting IsReadOnly to false cannot re-enable edits.
            set
            { 
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>ICoreObject</returns>
        object IList.this[int index]
        {  
            get
            {
                CheckIsDisposed();
                
                // Reads require index < Count. With Count 3, only 0, 1 and 2 are valid.
                if (0 > index || index >= PrivateGetCount())
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                return PrivateGetAt(index);
            }

            set
            {
                CheckIsDisposed();

                if (IsReadOnly)
                {
                    throw new NotSupportedException("List is read-only.");
                }
                if (0 > index || index > Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                // The value is not null-checked here. It is passed on with the index mapped by
                // PrivateModifyIndex.
                PrivateReplaceAt(index, value);
            }
        }

        #endregion Explicit interface implementation: IList

        #region Explicit interface implementation: ICoreObjectCollection

        /// <summary>
        /// Adds an element to the collection.
        /// </summary>
        /// <param name="value">IAttributSet</param>
        int ICoreObjectCollection.Add(IAttributeSet value)
        {
            CheckIsDisposed();

            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // Only the wrapped CoreObject is stored, so the collection holds ICoreObject instances
            // regardless of which overload added them.
            return PrivateAdd(value.CoreObject);
        }

        /// <summary>
        /// Adds an ICoreObject to the collection.
        /// </summary>
        /// <param name="value">ICoreObject</param>
        int ICoreObjectCollection.Add(ICoreObject value)
        {
            CheckIsDisposed();

            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            return PrivateAdd(value);
        }

        /// <summary>
        /// Determines whether the collection contains the AttributeSet.
        /// </summary>
        /// <returns>True if collection contains AttributSet; false otherwise.</returns>
        /// <param name="value">IAttributeSet</param>
        bool ICoreObjectCollection.Contains(IAttributeSet value)
        {
            CheckIsDisposed();
            
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // Membership is tested on the wrapped CoreObject, not on the attribute set instance.
            return PrivateContains(value.CoreObject);
        }

        /// <summary>
        /// Determines whether collection contains the CoreObject.
        /// </summary>
        /// <returns>True if collection contains CoreObject, false otherwise.</returns>
        /// <param name="value">ICoreObject</param>
        bool ICoreObjectCollection.Contains(ICoreObject value)
        {
            CheckIsDisposed();
            
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            return PrivateContains(value);
        }

        /// <summary>
        /// Determines whether the collection contains an element with the specified Id.
        /// </summary>
        /// <param name="id">An <see cref="ObjectId"/></param>
        /// <returns>True if proper id was found; otherwise false.</returns>
        /// <example><see cref="ICoreObjectCollection">overview of collections</see></example>
        bool ICoreObjectCollection.Contains(ObjectId id)
        {
            CheckIsDisposed();

            // No null check is made. Resolving the id, and what a missing id yields, are left to
            // the subclass's PrivateGetCoreObjectFromObjectId.
            return PrivateContains(PrivateGetCoreObjectFromObjectId(id));
        }

        /// <summary>
        /// Gets the element with the specified key.
        /// </summary>
        /// <seealso cref="ObjectId">description of ObjectId</seealso>
        /// <seealso cref="Table">description of Table</seealso>
        /// <seealso cref="TableRow">description of TableRow</seealso>
        ICoreObject ICoreObjectCollection.Find(object key)
        {
            CheckIsDisposed();
            
            if (null == key)
            {
                throw new ArgumentNullException("key");
            }

            return PrivateFind(key);
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Is thrown if index is less than zero or greater than Count.</exception>
        ICoreObject ICoreObjectCollection.GetAt(int index)
        {
            CheckIsDisposed();
            
            if (0 > index || index >= PrivateGetCount())
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return PrivateGetAt(index);
        }

        /// <summary>
        /// Gets the id of the element at the specified index.
        /// </summary>
        ObjectId ICoreObjectCollection.GetIdAt(int index)
        {
            CheckIsDisposed();

            if (0 > index || index >= PrivateGetCount())
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // This returns the Id of the object at that position, so it shares the bounds rule of
            // GetAt.
            return this.PrivateGetAt(index).Id;
        }

        /// <summary>
        /// Creates an <see cref="ICoreObjectCollection"/> with filter condition applied.
        /// </summary>
        /// <exception cref="NotSupportedException">Is thrown if not supported.</exception>
        ICoreObjectCollection ICoreObjectCollection.GetFilteredCollection(FilterCondition filter, CollectionFlag flag)
        {
            // Filtering is not offered by this wrapper, whatever the inner collection supports.
            throw new NotSupportedException("GetFilteredCollection is not supported.");
        }

        /// <summary>
        /// Creates an <see cref="ICoreObjectCollection"/> with filter condition applied.
        /// </summary>
        /// <exception cref="NotSupportedException">Is thrown if not supported.</exception>
        ICoreObjectCollection ICoreObjectCollection.GetFilteredCollection(FilterCondition filter, SortCondition sorter, CollectionFlag flag)
        {
            throw new NotSupportedException("GetFilteredCollection is not supported.");
        }

        /// <summary>
        /// Provides a snapshot of the collection.
        /// </summary>
        /// <returns>A <see cref="ICoreObjectCollection"/>.</returns>
        /// <exception cref="NotSupportedException">Is thrown if not supported.</exception>
        ICoreObjectCollection ICoreObjectCollection.GetSnapShot()
        {
            throw new NotSupportedException("GetSnapshot is not supported.");
        }

        /// <summary>
        /// Determines the index of a specific ICoreObject in the collection.
        /// </summary>
        /// <param name="value">ICoreObject</param>
        /// <returns>If value was found the index of the first occurrence is returned; otherwise -1.</returns>
        int ICoreObjectCollection.IndexOf(ICoreObject value)
        {
            CheckIsDisposed();
            
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            return PrivateIndexOf(value);
        }

        /// <summary>
        /// Determines the index of a specific element in the collection.
        /// </summary>
        /// <param name="id"><see cref="ObjectId"/></param>
        /// <returns>If found, the index of the first occurrence within the entire <see cref="ICoreObjectCollection"/>  
        /// otherwise -1.</returns>
        /// <seealso cref="ObjectId">description of ObjectId</seealso>
        /// <seealso cref="Table">description of Table</seealso>
        /// <seealso cref="TableRow">description of TableRow</seealso>
        int ICoreObjectCollection.IndexOf(ObjectId id)
        {
            CheckIsDisposed();

            // The id is resolved to an object first, so the lookup uses the same object-based
            // search as IndexOf(ICoreObject).
            return PrivateIndexOf(PrivateGetCoreObjectFromObjectId(id));
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <exception cref="NotSupportedException">If <see cref="ICoreObjectCollection"/> is read-only.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If index is less than zero or greater than Count.</exception>
        void ICoreObjectCollection.Insert(int index, IAttributeSet value)
        {
            CheckIsDisposed();
            
            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            // This uses the same bounds as the IList overload: 0 to Count inclusive, where Count
            // means appending.
            if (0 > index || index > Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // Like Add, only the CoreObject of the attribute set is inserted.
            PrivateInsertAt(index, value.CoreObject);
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <exception cref="NotSupportedException">If <see cref="ICoreObjectCollection"/> is read-only.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If index is less than zero or greater than Count.</exception>
        void ICoreObjectCollection.Insert(int index, ICoreObject value)
        {
            CheckIsDisposed();
            
            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (0 > index || index > Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            PrivateInsertAt(index, value);
        }

        /// <summary>
        /// Refreshes the collection.
        /// Rebuilds the collection hiding all elements.
        /// Afterwards all elements in the collection are in the same status than while creating the collection.
        /// </summary>
        void ICoreObjectCollection.Refresh()
        {
            // No disposal check is made here. A null inner collection is simply skipped by
            // PrivateRefresh.
            this.PrivateRefresh();            
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="ICoreObjectCollection"/>.
        /// </summary>
        /// <param name="value">IAttributeSet</param>                
        void ICoreObjectCollection.Remove(IAttributeSet value)
        {
            CheckIsDisposed();

            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // The wrapped CoreObject is removed, matching how Add and Insert store attribute sets.
            PrivateRemove(value.CoreObject);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="ICoreObjectCollection"/>.
        /// </summary>
        /// <param name="value">ICoreObject</param>                
        void ICoreObjectCollection.Remove(ICoreObject value)
        {
            CheckIsDisposed();

            if (IsReadOnly)
            {
                throw new NotSupportedException("List is read-only.");
            }
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }
            PrivateRemove(value);
        }

        /// <summary>
        /// Removes objects from the <see cref="ICoreObjectCollection"/>.
        /// </summary>
        /// <exception cref="NotSupportedException">Is thrown because collection is read-only.</exception>
        void ICoreObjectCollection.RemoveRange(object[] objects)
        {
            // This always throws, even when IsReadOnly is false.
            throw new NotSupportedException("RemoveRange: not possible since collection is read-only.");
        }

        /// <summary>
        /// Returns the elements of the collection as a copied ICoreObject array.
        /// </summary>
        /// <returns>An ICoreObject array containing the elements of the ICoreObjectCollection.</returns>
        ICoreObject[] ICoreObjectCollection.ToArray()
        {
            // The array is sized from PrivateGetCount before copying, so PrivateGetCount and
            // PrivateCopyTo overrides must report the same number of elements.
            ICoreObject[] returnValue = new ICoreObject[PrivateGetCount()];
            PrivateCopyTo(returnValue, 0);
            return returnValue;
        }

        /// <summary>
        /// Gets a persistence instance for this collection.
        /// </summary>
        ICorePersistence ICoreObjectCollection.CorePersistence
        {
            get
            {
                // Persistence is taken from the first event collection only, which by default is
                // the inner collection.
                return GetEventCollections()[0].CorePersistence;
            }
        }

        /// <summary>
        /// Gets a dictionary instance for this collection.
        /// </summary>
        /// <exception cref="NotSupportedException">Is thrown because operation is not supported.</exception>
        ICoreObjectDictionary ICoreObjectCollection.Dictionary
        {
            get
            {
                throw new NotSupportedException("Dictionary is not supported.");
            }
        }

        /// <summary>
        /// Gets a FilterCondition instance for this collection.
        /// </summary>
        /// <exception cref="NotSupportedException">Is thrown because operation is not supported.</exception>
        FilterCondition ICoreObjectCollection.Filter
        {
            get
            {
                throw new NotSupportedException("Filter is not supported.");
            }
        }

        /// <summary>
        /// Gets or sets an element at the specified index.
        /// </summary>
        ICoreObject ICoreObjectCollection.this[int index]
        {
            get
            {
                CheckIsDisposed();
                
                if (0 > index || index >= PrivateGetCount())
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                
                return PrivateGetAt(index);
            }

            set
            {
                CheckIsDisposed();

                if (IsReadOnly)
                {
                    throw new NotSupportedException("List is read-only.");
                }
                if (0 > index || index > Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                PrivateReplaceAt(index, value);
            }
        }

        /// <summary>
        /// The element that matches the specified Id.
        /// </summary>
        /// <seealso cref="ObjectId">description of ObjectId</seealso>
        /// <seealso cref="Table">description of Table</seealso>
        /// <seealso cref="TableRow">description of TableRow</seealso>
        /// <exception cref="ArgumentException">If duplicate keys or if the key is null.</exception>        
        ICoreObject ICoreObjectCollection.this[ObjectId id]
        {
            get
            {
                CheckIsDisposed();
                
                // The id is used as the lookup key for PrivateFind, the same path as Find(object).
                // No null check is made here.
                return PrivateFind(id);
            }
        }

        /// <summary>
        /// The element specified by the key.
        /// </summary>
        /// <seealso cref="ObjectId">description of ObjectId</seealso>
        /// <seealso cref="Table">description of Table</seealso>
        /// <seealso cref="TableRow">description of TableRow</seealso>
        /// <exception cref="ArgumentException">If duplicate keys or if the key is null.</exception>        
        ICoreObject ICoreObjectCollection.this[object key]
        {
            get
            {
                CheckIsDisposed();

                if (null == key)
                {
                    throw new ArgumentNullException("key");
                }

                return PrivateFind(key);
            }
        }

        /// <summary>
        /// Gets or sets the deferred load parameters.
        /// </summary>
        ILoadParams ICoreObjectCollection.LoadParams
        {
            get
            {
                // No deferred loading is done. The getter always returns null and the setter
                // discards the value.
                return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        int ICoreObjectCollection.PageSize
        {
            get
            {
                // Paging is not used. The getter always returns 0 and the setter discards the
                // value.
                return 0;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets a sorting instance for this collection.
        /// </summary>
        /// <exception cref="NotSupportedException">Is thrown because operation is not supported.</exception>
        SortCondition ICoreObjectCollection.Sort
        {
            get
            {
                // Sorting is never available through this wrapper.
                throw new NotSupportedException("Sort: Instance specific collections do not support sorting.");
            }
        }

        /// <summary>
        /// Information about the type of collection.
        /// </summary>
        IObjectTypeInfo ICoreObjectCollection.Type
        {
            get
            {
                // The type information comes from the inner collection unless PrivateGetType is
                // overridden.
                return PrivateGetType();
            }
        }

        #endregion Explicit interface implementation: ICoreObjectCollection

        #region Explicit interface implementation: ICoreObjectCollectionEvents

        /// <summary>
        /// Resumes the events of all event collections.
        /// </summary>
        [Obsolete("Suspend/Resume support will be dropped.")]
        public void ResumeEvents()
        {
            // Resume is forwarded to every event collection, so suspensions of the whole set are
            // lifted together.
            for (int i = 0; i < GetEventCollections().Length; ++i)
            {
                ((ICoreObjectCollectionEvents)this.GetEventCollections()[i]).ResumeEvents();
            }
        }

        /// <summary>
        /// Suspends the events of all event collections.
        /// </summary>
        [Obsolete("Suspend/Resume support will be dropped.")]
        public void SuspendEvents()
        {
            for (int i = 0; i < GetEventCollections().Length; ++i)
            {
                ((ICoreObjectCollectionEvents)this.GetEventCollections()[i]).SuspendEvents();
            }
        }

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event Siemens.Automation.Basics.Events.RecordDelayEventHandler DelayedCollectionChangedEvent
        {
            add
            {
                // The delayed handler is attached to each event collection, the same fan-out as
                // CollectionChangedEvent.
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectCollectionDelayedEvents)this.GetEventCollections()[i]).DelayedCollectionChangedEvent += value;
                }
            }
            remove
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectCollectionDelayedEvents)this.GetEventCollections()[i]).DelayedCollectionChangedEvent -= value;
                }
            }
        }

        /// <summary>
        /// The event name is forwarded to every event collection. Each must implement
        /// ICoreObjectCollectionDelayedEvents, or the cast throws.
        /// </summary>
        public void ConnectToEvent(string eventName)
        {
            for (int i = 0; i < GetEventCollections().Length; ++i)
            {
                ((ICoreObjectCollectionDelayedEvents)this.GetEventCollections()[i]).ConnectToEvent(eventName);
            }
        }

        public void DisconnectFromEvent(string eventName)
        {
            for (int i = 0; i < GetEventCollections().Length; ++i)
            {
                ((ICoreObjectCollectionDelayedEvents)this.GetEventCollections()[i]).DisconnectFromEvent(eventName);
            }
        }

        /// <summary>
        /// <copy file="doc.xml" path="doc/F[@name='EventsDelayTime']"/>
        /// </summary>
        public int DelayTime
        {
            get
            {
                // The getter reads the first event collection only. The setter writes the same
                // value to all of them, so they agree unless one is changed directly.
                return ((ICoreObjectCollectionDelayedEvents)this.GetEventCollections()[0]).DelayTime;
            }

            set
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectCollectionDelayedEvents)this.GetEventCollections()[i]).DelayTime = value;
                }
            }
        }
        #endregion Explicit interface implementation: ICoreObjectCollectionEvents

        #region Explicit interface implementation: ICoreObjectManagerEvents

        /// <summary>
        /// Occurs when a link object has been created.
        /// </summary>
        public event CoreObjectEventHandler LinkCreatedEvent
        {
            add
            {
                // Manager events are forwarded the same way. Each event collection must also
                // implement ICoreObjectManagerEvents.
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).LinkCreatedEvent += value;
                }
            }
            remove
            {       
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).LinkCreatedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when a link object has been deleted.
        /// </summary>
        public event CoreObjectEventHandler LinkDeletedEvent
        {
            add
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).LinkDeletedEvent += value;
                }
            }
            remove
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).LinkDeletedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when the object has changed.
        /// </summary>
        public event Siemens.Automation.ObjectFrame.Events.ObjectChangedEventHandler ObjectChangedEvent
        {
            add
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).ObjectChangedEvent += value;
                }
            }
            remove
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).ObjectChangedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when a new object has been created.
        /// </summary>
        public event CoreObjectEventHandler ObjectCreatedEvent
        {
            add
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).ObjectCreatedEvent += value;
                }
            }
            remove
            {     
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).ObjectCreatedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when a object has been deleted.
        /// </summary>
        public event CoreObjectEventHandler ObjectDeletedEvent
        {
            add
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).ObjectDeletedEvent += value;
                }
            }
            remove
            {                
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).ObjectDeletedEvent -= value;
                }
            }
        }

        /// <summary>
        /// Occurs when the text of an object has changed.
        /// </summary>
        public event CoreObjectEventHandler TextChangedEvent
        {
            add
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).TextChangedEvent += value;
                }
            }
            remove
            {
                for (int i = 0; i < GetEventCollections().Length; ++i)
                {
                    ((ICoreObjectManagerEvents)this.GetEventCollections()[i]).TextChangedEvent -= value;
                }
            }
        }
        #endregion Explicit interface implementation: ICoreObjectManagerEvents

        #endregion Explicit interface implementation: ICoreObjectCollection

        #region Private and overridable members (implementation)

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns><see cref="ICoreObject"/></returns>
        protected virtual ICoreObject PrivateGetAt(int index)
        {
            // Reads use the caller's index unchanged. Only insert, replace and RemoveAt pass their
            // index through PrivateModifyIndex, so a subclass that remaps indexes changes writes
            // but not this lookup.
            return this.InnerCollection.GetAt(index);
        }

        /// <summary>
        /// Gets the element with the specified key.
        /// </summary>
        /// <param name="key">object</param>
        /// <returns><see cref="ICoreObject"/></returns>
        protected virtual ICoreObject PrivateFind(object key)
        {
            return this.InnerCollection.Find(key);
        }

        /// <summary>
        /// Determines whether an <see cref="ICoreObject"/> is in the <see cref="ICoreObjectCollection"/>.
        /// </summary>
        /// <param name="value"><see cref="ICoreObject"/></param>
        /// <returns>True if collection contains element, false otherwise.</returns>
        protected virtual bool PrivateContains(ICoreObject value)
        {
            return this.InnerCollection.Contains(value);
        }

        /// <summary>
        /// Collection enumerator.
        /// </summary>
        /// <returns><see cref="IEnumerator"/></returns>
        protected virtual IEnumerator PrivateGetEnumerator()
        {
            // The enumerator is given this wrapper rather than the inner collection.
            return new CoreObjectCollectionEnumerator(this);
        }

        /// <summary>
        /// Copies the members of an ICollection object to a one dimensional Array object at a specified index.
        /// </summary>
        /// <param name="array"><see cref="Array"/></param>
        /// <param name="index">int</param>
        protected virtual void PrivateCopyTo(Array array, int index)
        {
            ((ICollection)this.InnerCollection).CopyTo(array, index);
        }

        /// <summary>
        /// Adds an object to the end of the collection.
        /// </summary>
        /// <param name="value"></param>
        protected virtual int PrivateAdd(object value)
        {
            // The value goes to the inner IList unconverted, and the position it returns is the
            // inner collection's position.
            return ((IList)this.InnerCollection).Add(value);
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index to insert the element.</param>
        /// <param name="value">Object</param>
        protected virtual void PrivateInsertAt(int index, object value)
        {
            ((IList)this.InnerCollection).Insert(this.PrivateModifyIndex(index), value);
        }

        /// <summary>
        /// Replaces an element at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="value">Object.</param>
        protected virtual void PrivateReplaceAt(int index, object value)
        {
            ((IList)this.InnerCollection)[this.PrivateModifyIndex(index)] = value;
        }

        /// <summary>
        /// Removes a specific item from the collection.
        /// </summary>
        /// <param name="value">Value.</param>
        protected virtual void PrivateRemove(object value)
        {
            ((IList)this.InnerCollection).Remove(value);
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index"></param>
        protected virtual void PrivateRemoveAt(int index)
        {
            ((IList)this.InnerCollection).RemoveAt(this.PrivateModifyIndex(index));
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected virtual void PrivateClear()
        {
            ((IList)this.InnerCollection).Clear();
        }

        /// <summary>
        /// Rebuilds the collection.
        /// </summary>
        protected virtual void PrivateRefresh()
        {
            if( InnerCollection != null )
            {
            // Rebuilding is delegated entirely to the inner collection.
            InnerCollection.Refresh();
            }
        }

        /// <summary>
        /// Modifies an index. 
        /// </summary>
        /// <param name="index">Index to be modified.</param>
        /// <returns>Index.</returns>
        protected virtual int PrivateModifyIndex(int index)
        {
            // simple default implementation
            return index;
        }

        /// <summary>
        /// Gets all collections relevant for event handling.
        /// </summary>
        /// <returns>ICoreObjectCollection[]</returns>
        protected virtual ICoreObjectCollection[] GetEventCollections()
        {
            // The array is built lazily on the first event or fan-out call rather than in a
            // constructor, because InnerCollection is abstract and supplied by the subclass.
            if (null == m_EventCollections)
            {
                // The inner collection is read once and the array is cached for the object's
                // lifetime. If a subclass later returns a different InnerCollection, event
                // subscriptions, DelayTime and CorePersistence still use the first one. Subclasses
                // can override this method to return several collections, and every fan-out loop
                // then covers all of them.
                m_EventCollections = new ICoreObjectCollection[]{ InnerCollection };
            }

            return m_EventCollections;
        }

        /// <summary>
        /// Gets a IObjectTypeInfo instance.
        /// </summary>
        /// <returns>ICoreObjectCollection</returns>
        protected virtual IObjectTypeInfo PrivateGetType()
        {
            // No null check is made. Reading Type needs a non-null inner collection.
            return this.InnerCollection.Type;
        }

        /// <summary>
        /// Checks if collection was disposed.
        /// </summary>
        private void CheckIsDisposed()
        {
            if (m_IsDisposed)
            { 
                // All guarded members throw the same exception once Dispose has run.
                throw new ObjectDisposedException("Collection has been disposed.");
            }
        } 

        /// <summary>
        /// Number of elements of the collection.
        /// </summary>
        /// <returns></returns>
        protected virtual int PrivateGetCount()
        {
            // A null inner collection reports zero elements. GetAt, GetIdAt and the getters reject
            // every index when Count is 0, so PrivateGetAt is never reached with a null inner
            // collection.
            if (null == this.InnerCollection)
            { 
                return 0; 
            }

            return ((ICollection)this.InnerCollection).Count;
        }

        /// <summary>
        /// Gets the corresponding ICoreObject instance.
        /// </summary>
        /// <param name="value">Value to retrieve from.</param>
        /// <returns>Corresponding <see cref="ICoreObject"/> instance.</returns>
        protected virtual ICoreObject PrivateGetCoreObject(object value)
        {
            // This is checked again here because the method is protected virtual and can be
            // reached without the public guards.
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }

            // ICoreObject is tested first, so a value that is both an ICoreObject and an
            // IAttributeSet is used directly rather than through its CoreObject.
            if (value is ICoreObject)
            {
                return (ICoreObject)value;
            }
            else if (value is IAttributeSet)
            {
                return ((IAttributeSet)value).CoreObject;
            }
            else if (value is ObjectId)
            {
                // The ObjectId is resolved by the subclass, and whatever it returns, including
                // null, is passed on to the caller unchecked.
                return PrivateGetCoreObjectFromObjectId((ObjectId)value);
            }
            else
            {
                // Any other type is rejected, and the message names the type actually received.
                throw new ArgumentException("Expected ICoreObject, IAttributeSet or ObjectId but found '" + value.GetType().FullName + "'.");
            }
        }

        /// <summary>
        /// Gets the element with the specified ObjectId.
        /// </summary>
        /// <param name="value">ObjectId</param>
        /// <returns>ICoreObject</returns>
        protected abstract ICoreObject PrivateGetCoreObjectFromObjectId(ObjectId value);

        /// <summary>
        /// Internal use.
        /// Determines the index of an <see cref="ICoreObject"/> in the <see cref="ICoreObjectCollection"/>.
        /// </summary>
        /// <param name="value"><see cref="ICoreObject"/></param>
        /// <returns>Index of the element if found, -1 otherwise.</returns>
        protected virtual int PrivateIndexOf(ICoreObject value)
        {
            // The index returned is the inner collection's index. It is not passed back through
            // PrivateModifyIndex.
            return this.InnerCollection.IndexOf(value);
        }
        #endregion Private and overridable members

    }
}
