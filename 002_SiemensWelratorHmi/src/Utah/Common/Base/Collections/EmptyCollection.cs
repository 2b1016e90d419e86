/*
 * Provides a collection that always reports zero elements while still implementing the HMI
 * collection, list and event interfaces, so it can be handed out wherever such a collection is
 * expected. Lookups return null, -1 or false, and enumeration yields nothing. The IList mutators,
 * including the indexer setter, and InsertHmiObjects throw NotSupportedException. Other members
 * such as Reset, Refresh, RemoveRange, the event accessors and the property setters accept calls
 * and discard them. The only state is the manager given to the constructor, which supplies Manager
 * and HmiType.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common;

using Siemens.Automation.Basics.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// An empty, read-only <see cref="IHmiObjectCollection"/>.
    /// </summary>
    public sealed class EmptyCollection : IHmiObjectCollection, IList, ICollection, IEnumerable, IDisposable, IHmiObjectCollection2, IHmiObjectManagerEvents, IHmiObjectCollectionEvents2, IHmiObjectCollectionEvents
    {
        /// <summary>
        /// The manager may be null; HmiType then returns null instead of throwing.
        /// </summary>
        public EmptyCollection(IHmiObjects manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Nothing is held that needs releasing, so after Dispose every member keeps answering as
        /// before.
        /// </summary>
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Together with IsReadOnly, this tells IList consumers in advance that the mutators below
        /// throw.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return true;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Reading any index, including negative or out-of-range ones, returns null instead of
        /// throwing ArgumentOutOfRangeException, while writing throws NotSupportedException.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException("Add(): EmptyCollection is read-only.");
            }
        }

        public int Add(object o)
        {
            throw new NotSupportedException("Add(): EmptyCollection is read-only.");
        }

        public void Clear()
        {
            throw new NotSupportedException("Clear(): EmptyCollection is read-only.");
        }

        public void Insert(int index, object o)
        {
            throw new NotSupportedException("Insert(): EmptyCollection is read-only.");
        }

        public void Remove(object o)
        {
            throw new NotSupportedException("Remove(): EmptyCollection is read-only.");
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException("RemoveAt(): EmptyCollection is read-only.");
        }
        public bool Contains(object o)
        {
            return false;
        }

        /// <summary>
        /// -1 is the IList value for "not found", which is the result for every argument, null
        /// included.
        /// </summary>
        public int IndexOf(object o)
        {
            return -1;
        }

        public int Count
        {
            get
            {
                return 0;
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Locking on SyncRoot locks this instance itself.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Writes nothing into the array for any index, matching a Count of 0.
        /// </summary>
        public void CopyTo(System.Array array, int index)
        {
        }


        /// <summary>
        /// Each call creates a new enumerator over a fresh empty ArrayList, so the first MoveNext
        /// returns false and callers never share enumerator state.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new ArrayList().GetEnumerator();
        }

        #region IHmiObjectCollection Members

        /// <summary>
        /// Always returns <c>false</c>. The returned collection will always be in non-dynamic mode.
        /// See also <see cref="IHmiObjectCollectionEvents.SetHierarchyManager(IHmiHierarchyManager)"/>
        /// </summary>
        public bool Dynamic
        {
            get { return false; }
        }

        /// <summary>
        /// The returned collection is readonly and no hierarchy manager is supported.
        /// See also <see cref="IHmiObjectCollectionEvents.SetHierarchyManager(IHmiHierarchyManager)"/>
        /// </summary>
        public IHmiObjectMemberSelector MemberSelector
        {
            // The setter discards its value, so a selector assigned here is not kept and reading
            // always returns null.
            get { return null; }
            set {}
        }

        /// <summary>
        /// Any index or handle yields null instead of an exception.
        /// </summary>
        public IHmiObject this[int index]
        {
            get { return null; }
        }

        public IHmiObject this[HmiObjectHandle handle]
        {
            get { return null; }
        }

        public int IndexOf(HmiObjectHandle handle)
        {
            return -1;
        }

        public bool Contains(HmiObjectHandle handle)
        {
            return false;
        }

        public int PageSize
        {
            // Always reports 1, and assignments are ignored.
            get { return 1; }
            set { }
        }

        public Siemens.Automation.ObjectFrame.ILoadParams LoadParams
        {
            get { return null; }
        }

        public Type HmiType
        {
            get 
            {
                // An instance built without a manager reports no type instead of raising
                // NullReferenceException.
                if (manager == null) { return null; }
                return manager.HmiType; 
            }
        }

        public ICoreObjectCollection CoreCollection
        {
            get { return null;}
        }

        private IHmiObjects manager;
        public IHmiObjects Manager
        {
            get { return manager; }
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Unlike the silent no-ops elsewhere in this class, inserting through this path throws.
        /// </summary>
        public HmiObjectHandle[] InsertHmiObjects(int startIndex, int count, ObjectCreatorCallback objectCreator, object creationData, bool orderedDownwards)
        {
            throw new NotSupportedException("InsertHmiObject(): EmptyCollection is read-only.");
        }

        public QueryRefreshAllHandler QueryRefreshAllHandler
        {
            get { return null; }
            set { }
        }

        #endregion

        #region IHmiObjectManagerEvents Members

        /// <summary>
        /// Manager notifications are ignored, so an object inserted elsewhere never appears here.
        /// </summary>
        public void ObjectInserted(IHmiObject anchorObject, bool directionFlag, IHmiObject newObject)
        {
        }
        #endregion

        #region IHmiObjectCollection2 Members

        /// <summary>
        /// In contrast to the IList indexer, assigning through this explicit indexer is silently
        /// discarded rather than throwing.
        /// </summary>
        IHmiObject IHmiObjectCollection2.this[int index]
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        public IHmiObject GetAt(int index)
        {
            return null;
        }

        /// <summary>
        /// Accepts any array, null included, without throwing, because nothing is examined or
        /// removed.
        /// </summary>
        public void RemoveRange(object[] objects)
        {
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// Returns null rather than an empty enumerator, so callers must check for null before
        /// iterating.
        /// </summary>
        public IEnumerator GetPropertyEnumerator()
        {
            return null;
        }

        #endregion

        #region IHmiObjectCollectionEvents Members

        /// <summary>
        /// The hierarchy manager is discarded, which is why Dynamic stays false.
        /// </summary>
        public void SetHierarchyManager(IHmiHierarchyManager hierarchyManager)
        {
        }

        /// <summary>
        /// SuspendEvents and ResumeEvents need no pairing or counting, since no event is ever
        /// raised.
        /// </summary>
        public void SuspendEvents()
        {
        }

        public void ResumeEvents()
        {
        }

        #endregion

        #region ICollectionViewEvents Members

        /// <summary>
        /// The empty add and remove accessors store no delegate, so subscribed handlers are never
        /// called and removing an unknown handler is harmless. This holds for every event in this
        /// region.
        /// </summary>
        public event HmiObjectEventHandler ObjectCreatedEvent
        {
            add { } remove { }
        }

        public event ObjectRenamedEventHandler ObjectRenamedEvent
        {
            add { } remove { }
        }

        public event ObjectChangedEventHandler ObjectChangedEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler ObjectDeletedEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler ObjectCreatingEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler ObjectModifiedEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler ObjectAddedEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler ObjectRemovedEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler ObjectPositionChangedEvent
        {
            add { } remove { }
        }

        public event HmiObjectEventHandler HierarchyChangedEvent
        {
            add { } remove { }
        }

        /// <summary>
        /// The delayed events follow the same pattern: subscriptions are dropped and nothing is
        /// ever recorded or delivered.
        /// </summary>
        public event RecordDelayEventHandler DelayedObjectAddedEvent
        {
            add { } remove { }
        }

        public event RecordDelayEventHandler DelayedObjectRemovingEvent
        {
            add { } remove { }
        }

        public event RecordDelayEventHandler DelayedObjectRemovedEvent
        {
            add { } remove { }
        }

        public event RecordDelayEventHandler DelayedObjectPositionChangedEvent
        {
            add { } remove { }
        }

        public event RecordDelayEventHandler DelayedHierarchyChangedEvent
        {
            add { } remove { }
        }

        public event RecordDelayEventHandler DelayedRefreshAllEvent
        {
            add { } remove { }
        }
        #endregion
    }
}
