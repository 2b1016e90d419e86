// Stand-in for the host object model's collections and events (Siemens.Automation.ObjectFrame and
// Siemens.Automation.ObjectFrame.Events): live object collections over the store (links, children,
// query results; a query collection of flag None is not dynamic and holds what matched when it was made),
// their change events, the per-object and per-type (manager) events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The collection's changes, delivered once they are complete: each record is one change event.</summary>
    public interface ICoreObjectCollectionDelayedEvents
    {
        event Siemens.Automation.Basics.Events.RecordDelayEventHandler DelayedCollectionChangedEvent;

        /// <summary>Makes the collection raise its delayed events when the named event of the event manager fires.</summary>
        void ConnectToEvent(string eventName);

        void DisconnectFromEvent(string eventName);

        /// <summary>Milliseconds the delayed events wait (the stand-in store raises them at once).</summary>
        int DelayTime { get; set; }
    }

    public interface ICoreObjectCollection : IList, IDisposable, ICoreObjectCollectionEvents, ICoreObjectManagerEvents, ICoreObjectCollectionDelayedEvents
    {
        new bool IsReadOnly { get; set; }
        int PageSize { get; set; }
        ILoadParams LoadParams { get; set; }
        ICorePersistence CorePersistence { get; }
        ICoreObjectDictionary Dictionary { get; }
        FilterCondition Filter { get; }
        SortCondition Sort { get; }
        IObjectTypeInfo Type { get; }
        new ICoreObject this[int index] { get; set; }
        ICoreObject this[ObjectId id] { get; }
        ICoreObject this[object key] { get; }
        int Add(IAttributeSet value);
        int Add(ICoreObject value);
        bool Contains(IAttributeSet value);
        bool Contains(ICoreObject value);
        bool Contains(ObjectId id);
        ICoreObject Find(object key);
        ICoreObject GetAt(int index);
        ObjectId GetIdAt(int index);
        ICoreObjectCollection GetFilteredCollection(FilterCondition filter, CollectionFlag flag);
        ICoreObjectCollection GetFilteredCollection(FilterCondition filter, SortCondition sorter, CollectionFlag flag);
        ICoreObjectCollection GetSnapShot();
        int IndexOf(ICoreObject value);
        int IndexOf(ObjectId id);
        void Insert(int index, IAttributeSet value);
        void Insert(int index, ICoreObject value);
        void Refresh();
        void Remove(IAttributeSet value);
        void Remove(ICoreObject value);
        void RemoveRange(object[] objects);
        ICoreObject[] ToArray();
    }

    /// <summary>Objects of a collection by name (not offered by the stand-in's collections).</summary>
    public interface ICoreObjectDictionary
    {
    }

    internal class CoreObjectManagerEvents : ICoreObjectManagerEvents
    {
        public event CoreObjectEventHandler ObjectCreatedEvent;
        public event CoreObjectEventHandler ObjectDeletedEvent;
        public event ObjectChangedEventHandler ObjectChangedEvent;
        public event CoreObjectEventHandler LinkCreatedEvent;
        public event CoreObjectEventHandler LinkDeletedEvent;
        public event CoreObjectEventHandler TextChangedEvent;

        private static void Raise(CoreObjectEventHandler handler, CoreObjectEventArgs args) { if (handler != null) { handler(args.CoreObject, args); } }

        public void RaiseCreated(CoreObjectEventArgs args) { Raise(ObjectCreatedEvent, args); }
        public void RaiseDeleted(CoreObjectEventArgs args) { Raise(ObjectDeletedEvent, args); }
        public void RaiseChanged(ObjectChangedEventArgs args)
        {
            var handler = ObjectChangedEvent;
            if (handler != null) { handler(args.Object, args); }
            if (args.Object is ICoreText) { Raise(TextChangedEvent, new CoreObjectEventArgs(args.Object)); }
        }
        public void RaiseLinkCreated(CoreObjectEventArgs args) { Raise(LinkCreatedEvent, args); }
        public void RaiseLinkDeleted(CoreObjectEventArgs args) { Raise(LinkDeletedEvent, args); }
    }

    /// <summary>A live collection: every read evaluates its source over the store again.</summary>
    /// <summary>The objects one object links by one relation.</summary>
    public interface ICoreLinkCollection : ICoreObjectCollection
    {
        IRelationInfo RelationInfo { get; }
    }

    /// <summary>A live collection of the objects linked by one relation.</summary>
    internal sealed class StoreLinkCollection : StoreCollection, ICoreLinkCollection
    {
        private readonly IRelationInfo m_relationInfo;

        /// <summary>The collection follows the changes of the relation's name, whether it is given by its name or its full name.</summary>
        public StoreLinkCollection(CoreContext context, CoreObject owner, string relation, Func<IEnumerable<ICoreObject>> source)
            : base(context, owner, owner.GetObjectType().GetRelation(relation) == null ? relation : owner.GetObjectType().GetRelation(relation).Name, null, source)
        {
            m_relationInfo = owner.GetObjectType().GetRelation(relation);
        }

        public IRelationInfo RelationInfo { get { return m_relationInfo; } }
    }

    internal class StoreCollection : ICoreObjectCollection
    {
        private static readonly List<WeakReference> s_live = new List<WeakReference>();
        private readonly Func<IEnumerable<ICoreObject>> m_source;
        private readonly CoreContext m_context;
        private readonly CoreObject m_owner;
        private readonly string m_relation;
        private readonly CoreObjectManagerEvents m_events = new CoreObjectManagerEvents();
        private int m_suspended;

        public StoreCollection(CoreContext context, CoreObject owner, string relation, IObjectTypeInfo type, Func<IEnumerable<ICoreObject>> source)
        {
            m_context = context;
            m_owner = owner;
            m_relation = relation;
            m_source = source;
            Type = type;
            LoadParams = new LoadParams();
            lock (s_live) { s_live.RemoveAll(w => !w.IsAlive); s_live.Add(new WeakReference(this)); }
        }

        public FilterCondition Filter { get; internal set; }
        public SortCondition Sort { get; internal set; }
        public IObjectTypeInfo Type { get; private set; }
        public int PageSize { get; set; }
        public ILoadParams LoadParams { get; set; }
        public ICorePersistence CorePersistence { get { return m_context.Persistence; } }
        public ICoreObjectDictionary Dictionary { get { throw new NotSupportedException("The store offers no attribute dictionaries."); } }
        /// <summary>A collection that is no relation of an object is read-only; one that is can be made read-only.</summary>
        public bool IsReadOnly { get { return m_relation == null || m_readOnly; } set { m_readOnly = value; } }
        private bool m_readOnly;
        public bool IsFixedSize { get { return false; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }

        public event CollectionChangedEventHandler CollectionChangedEvent;
        public event Siemens.Automation.Basics.Events.RecordDelayEventHandler DelayedCollectionChangedEvent;
        private readonly HashSet<string> m_connectedEvents = new HashSet<string>(StringComparer.Ordinal);
        public void ConnectToEvent(string eventName) { lock (m_connectedEvents) { m_connectedEvents.Add(eventName); } }
        public void DisconnectFromEvent(string eventName) { lock (m_connectedEvents) { m_connectedEvents.Remove(eventName); } }
        public int DelayTime { get; set; }
        public event CoreObjectEventHandler ObjectCreatedEvent { add { m_events.ObjectCreatedEvent += value; } remove { m_events.ObjectCreatedEvent -= value; } }
        public event CoreObjectEventHandler ObjectDeletedEvent { add { m_events.ObjectDeletedEvent += value; } remove { m_events.ObjectDeletedEvent -= value; } }
        public event ObjectChangedEventHandler ObjectChangedEvent { add { m_events.ObjectChangedEvent += value; } remove { m_events.ObjectChangedEvent -= value; } }
        public event CoreObjectEventHandler LinkCreatedEvent { add { m_events.LinkCreatedEvent += value; } remove { m_events.LinkCreatedEvent -= value; } }
        public event CoreObjectEventHandler LinkDeletedEvent { add { m_events.LinkDeletedEvent += value; } remove { m_events.LinkDeletedEvent -= value; } }
        public event CoreObjectEventHandler TextChangedEvent { add { m_events.TextChangedEvent += value; } remove { m_events.TextChangedEvent -= value; } }

        public void SuspendEvents() { m_suspended++; }
        public void ResumeEvents() { if (m_suspended > 0) { m_suspended--; } }

        private static IEnumerable<StoreCollection> Live
        {
            get { lock (s_live) { return s_live.Select(w => w.Target as StoreCollection).Where(c => c != null).ToArray(); } }
        }

        /// <summary>
        /// Tells the live collections of the store about a change of their members: those of the owner's
        /// relation, or (owner and relation null) the queries over the whole store.
        /// </summary>
        internal static void OnStoreChanged(CoreContext context, CoreObject owner, string relation, CoreObjectCollectionEventArgs args)
        {
            foreach (StoreCollection collection in Live.Where(c => c.m_context == context && c.m_owner == owner && c.m_relation == relation))
            {
                collection.Raise(args);
            }
        }

        /// <summary>
        /// Runs a move of the object and tells the queries over the whole store whose members it changes:
        /// ObjectAdded where the object comes in, ObjectRemoved where it goes out.
        /// </summary>
        internal static void OnStoreMoved(CoreContext context, CoreObject moved, System.Action move)
        {
            StoreCollection[] queries = Live.Where(c => c.m_context == context && c.m_owner == null && c.m_relation == null).ToArray();
            StoreCollection[] heldBefore = queries.Where(c => c.Contains(moved)).ToArray();
            move();
            foreach (StoreCollection collection in queries)
            {
                bool holds = collection.Contains(moved);
                if (holds != heldBefore.Contains(collection))
                {
                    collection.Raise(new CoreObjectCollectionEventArgs(moved, holds ? CollectionEventReason.ObjectAdded : CollectionEventReason.ObjectRemoved));
                }
            }
        }

        private void Raise(CoreObjectCollectionEventArgs args)
        {
            var handler = CollectionChangedEvent;
            if (handler != null && m_suspended == 0 && (m_relation != null || Contains(args.Object) || args.Reason == CollectionEventReason.ObjectRemoved))
            {
                handler(this, new CoreObjectCollectionChangedEventArgs(new[] { args }));
            }
            var delayed = DelayedCollectionChangedEvent;
            if (delayed != null && m_suspended == 0)
            {
                delayed(this, new Siemens.Automation.Basics.Events.RecordEventArgs(this, new CoreObjectCollectionChangedEventArgs(new[] { args })));
            }
        }

        /// <summary>Passes an object's event to the collections that hold it.</summary>
        internal static void OnObjectEvent(CoreObject source, Action<CoreObjectManagerEvents> raise)
        {
            foreach (StoreCollection collection in Live.Where(c => c.m_suspended == 0 && c.Contains(source)))
            {
                raise(collection.m_events);
            }
        }

        private List<ICoreObject> Items { get { return m_source().ToList(); } }

        public int Count { get { return Items.Count; } }
        public ICoreObject this[int index] { get { return Items[index]; } set { ((IList)this)[index] = value; } }
        object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException("Set the link instead."); } }
        public ICoreObject this[ObjectId id] { get { return Items.FirstOrDefault(o => o.Id == id); } }
        public ICoreObject this[object key] { get { return Find(key); } }
        public ICoreObject GetAt(int index) { return this[index]; }
        public ObjectId GetIdAt(int index) { return this[index].Id; }
        public int IndexOf(ICoreObject value) { return Items.IndexOf(value); }
        public int IndexOf(ObjectId id) { return Items.FindIndex(o => o.Id == id); }
        int IList.IndexOf(object value) { return value is ICoreObject ? IndexOf((ICoreObject)value) : -1; }
        public bool Contains(ICoreObject value) { return value != null && IndexOf(value) >= 0; }
        public bool Contains(IAttributeSet value) { return value != null && Contains(value.CoreObject); }
        public bool Contains(ObjectId id) { return IndexOf(id) >= 0; }
        bool IList.Contains(object value) { return value is ICoreObject && Contains((ICoreObject)value); }
        public ICoreObject[] ToArray() { return Items.ToArray(); }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        public void Refresh() { }
        public void Dispose() { lock (s_live) { s_live.RemoveAll(w => w.Target == this || !w.IsAlive); } }

        /// <summary>Finds a member by id, or by the name in its core attributes.</summary>
        public ICoreObject Find(object key)
        {
            if (key is ObjectId) { return this[(ObjectId)key]; }
            string name = key as string;
            return Items.FirstOrDefault(o => name != null && name == ((CoreObject)o).Attributes.Get("Name") as string);
        }

        public ICoreObjectCollection GetFilteredCollection(FilterCondition filter, CollectionFlag flag) { return GetFilteredCollection(filter, null, flag); }

        public ICoreObjectCollection GetFilteredCollection(FilterCondition filter, SortCondition sorter, CollectionFlag flag)
        {
            var query = new QueryExpression(null, null, filter, sorter);
            return new StoreCollection(m_context, null, null, Type, () => query.Evaluate(m_source())) { Filter = filter, Sort = sorter };
        }

        public ICoreObjectCollection GetSnapShot()
        {
            ICoreObject[] snapshot = ToArray();
            return new StoreCollection(m_context, null, null, Type, () => snapshot.Where(o => !o.IsDeleted));
        }

        private void CheckRelation()
        {
            if (m_relation == null) { throw new NotSupportedException("This collection is not a relation of an object."); }
            if (m_readOnly) { throw new NotSupportedException("The collection is read-only."); }
        }

        public int Add(ICoreObject value)
        {
            CheckRelation();
            m_owner.AddLink(m_relation, value);
            return IndexOf(value);
        }

        public int Add(IAttributeSet value) { return Add(value.CoreObject); }
        int IList.Add(object value) { return Add((ICoreObject)value); }
        /// <summary>
        /// The index is ignored in this stub: each Insert overload here, including the IList one
        /// below, only adds a link through Add, so the object lands wherever the owner's link list
        /// puts it, unlike the IList.Insert contract, which places the item at the given index.
        /// </summary>
        public void Insert(int index, ICoreObject value) { Add(value); }
        public void Insert(int index, IAttributeSet value) { Add(value.CoreObject); }
        /// <summary>
        /// Like the overloads above, this stub ignores index, unlike IList.Insert, which inserts at
        /// that position.
        /// </summary>
        void IList.Insert(int index, object value) { Add((ICoreObject)value); }

        public void Remove(ICoreObject value)
        {
            CheckRelation();
            m_owner.RemoveLink(m_relation, value);
        }

        public void Remove(IAttributeSet value) { Remove(value.CoreObject); }
        void IList.Remove(object value) { Remove((ICoreObject)value); }
        public void RemoveAt(int index) { Remove(this[index]); }
        public void RemoveRange(object[] objects) { foreach (object o in objects) { Remove(o as ICoreObject ?? ((IAttributeSet)o).CoreObject); } }
        public void Clear() { foreach (ICoreObject o in ToArray()) { Remove(o); } }
    }
}

namespace Siemens.Automation.ObjectFrame.Events
{
    public interface ICoreObjectEvents
    {
        event ObjectChangedEventHandler ObjectChangedEvent;
        event CoreObjectEventHandler ObjectDeletedEvent;
    }

    public interface ICoreObjectCollectionEvents
    {
        event CollectionChangedEventHandler CollectionChangedEvent;
        void SuspendEvents();
        void ResumeEvents();
    }

    public interface ICoreObjectManagerEvents
    {
        event CoreObjectEventHandler ObjectCreatedEvent;
        event CoreObjectEventHandler ObjectDeletedEvent;
        event ObjectChangedEventHandler ObjectChangedEvent;
        event CoreObjectEventHandler LinkCreatedEvent;
        event CoreObjectEventHandler LinkDeletedEvent;
        event CoreObjectEventHandler TextChangedEvent;
    }

    public delegate void CoreObjectEventHandler(object sender, CoreObjectEventArgs args);

    public delegate void ObjectChangedEventHandler(object sender, ObjectChangedEventArgs args);

    public delegate void CollectionChangedEventHandler(object sender, CoreObjectCollectionChangedEventArgs args);

    [Serializable]
    public class CoreObjectEventArgs : EventArgs
    {
        public CoreObjectEventArgs(ICoreObject coreObject) { Object = coreObject; }

        public ICoreObject Object { get; private set; }
        public ICoreObject CoreObject { get { return Object; } }
    }

    /// <summary>A new object; Copied tells whether it is the copy of another one.</summary>
    [Serializable]
    public class ObjectCreatedEventArgs : CoreObjectEventArgs
    {
        public ObjectCreatedEventArgs(ICoreObject created, bool copied) : base(created) { Copied = copied; }

        public bool Copied { get; private set; }
    }

    [Serializable]
    public class ObjectChangedEventArgs : CoreObjectEventArgs
    {
        public ObjectChangedEventArgs(ICoreObject changed, IAttributeSetInfo attributeSet, string attribute, object oldValue, object newValue)
            : base(changed)
        {
            AttributeSet = attributeSet;
            Attribute = attribute;
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>The attribute set the changed attribute belongs to.</summary>
        public IAttributeSetInfo AttributeSet { get; private set; }
        public string Attribute { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    [Serializable]
    public class ObjectChangingEventArgs : ObjectChangedEventArgs
    {
        public ObjectChangingEventArgs(ICoreObject changing, IAttributeSetInfo attributeSet, string attribute, object oldValue, object newValue)
            : base(changing, attributeSet, attribute, oldValue, newValue) { }
    }

    [Serializable]
    public class LinkChangingEventArgs : CoreObjectEventArgs
    {
        public LinkChangingEventArgs(ICoreObject source, IRelationInfo relation, ICoreObject target, bool isAdding)
            : base(source)
        {
            Relation = relation;
            Target = target;
            IsAdding = isAdding;
        }

        public IRelationInfo Relation { get; private set; }
        public ICoreObject Target { get; private set; }
        public bool IsAdding { get; private set; }
    }

    /// <summary>What happened to a member of a collection; the *Event names are the same values.</summary>
    public enum CollectionEventReason
    {
        ObjectAdded,
        ObjectRemoved,
        ObjectPositionChanged,
        InsertedObjectEvent = ObjectAdded,
        RemovedObjectEvent = ObjectRemoved,
        Create = ObjectAdded,
        Remove = ObjectRemoved,
        ObjectPositionChangedEvent = ObjectPositionChanged
    }

    [Serializable]
    public class CoreObjectCollectionEventArgs : CoreObjectEventArgs
    {
        public CoreObjectCollectionEventArgs(ICoreObject item, CollectionEventReason reason)
            : base(item)
        {
            Reason = reason;
        }

        /// <summary>A change at a position: the old index is -1 for an object added, the new index -1 for one removed.</summary>
        public CoreObjectCollectionEventArgs(ICoreObject item, CollectionEventReason reason, int oldIndex, int newIndex)
            : this(item, reason)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public CollectionEventReason Reason { get; private set; }
        public int OldIndex { get; private set; }
        public int NewIndex { get; private set; }
    }

    [Serializable]
    public class CoreObjectCollectionChangedEventArgs : EventArgs
    {
        public CoreObjectCollectionChangedEventArgs(CoreObjectCollectionEventArgs[] hints) { Hints = hints; }
        /// <summary>One change.</summary>
        public CoreObjectCollectionChangedEventArgs(CoreObjectCollectionEventArgs hint) : this(new[] { hint }) { }
        /// <summary>A change without hints: the whole collection is to be read again.</summary>
        public CoreObjectCollectionChangedEventArgs() : this(new CoreObjectCollectionEventArgs[0]) { }
        public CoreObjectCollectionEventArgs[] Hints { get; private set; }
        public bool HasHints { get { return Hints != null && Hints.Length > 0; } }
    }
}
