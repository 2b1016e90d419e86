// Stand-in for the host object model's collections and events (Siemens.Automation.ObjectFrame and
// Siemens.Automation.ObjectFrame.Events): live object collections over the store (links, children,
// query results), their change events, the per-object and per-type (manager) events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.Automation.ObjectFrame
{
    public interface ICoreObjectCollection : IEnumerable
    {
        int Count { get; }
        int PageSize { get; set; }
        LoadParams LoadParams { get; set; }
        ICoreObject this[int index] { get; }
        int IndexOf(ICoreObject coreObject);
        bool Contains(ICoreObject coreObject);
        void Refresh();
        void AddLink(ICoreObject coreObject);
        void RemoveLink(ICoreObject coreObject);
    }

    public interface ICoreObjectEvents
    {
        event CoreObjectEventHandler ObjectChangedEvent;
        event CoreObjectEventHandler ObjectDeletedEvent;
    }

    internal class CoreObjectManagerEvents : ICoreObjectManagerEvents
    {
        public event CoreObjectEventHandler ObjectCreatedEvent;
        public event CoreObjectEventHandler ObjectDeletedEvent;
        public event CoreObjectEventHandler ObjectChangedEvent;
        public event CoreObjectEventHandler LinkCreatedEvent;
        public event CoreObjectEventHandler LinkDeletedEvent;
        public event CoreObjectEventHandler TextChangedEvent;

        private void Raise(CoreObjectEventHandler handler, CoreObjectEventArgs args) { if (handler != null) { handler(args.CoreObject, args); } }

        public void RaiseCreated(CoreObjectEventArgs args) { Raise(ObjectCreatedEvent, args); }
        public void RaiseDeleted(CoreObjectEventArgs args) { Raise(ObjectDeletedEvent, args); }
        public void RaiseChanged(CoreObjectEventArgs args)
        {
            Raise(ObjectChangedEvent, args);
            if (args.CoreObject is ICoreText) { Raise(TextChangedEvent, args); }
        }
        public void RaiseLinkCreated(CoreObjectEventArgs args) { Raise(LinkCreatedEvent, args); }
        public void RaiseLinkDeleted(CoreObjectEventArgs args) { Raise(LinkDeletedEvent, args); }
    }

    /// <summary>A live collection: every read evaluates its source over the store again.</summary>
    internal class LinkCollection : ICoreObjectCollection, ICoreObjectCollectionDelayedEvents
    {
        private static readonly List<WeakReference> s_live = new List<WeakReference>();
        private readonly Func<IEnumerable<CoreObject>> m_source;
        private readonly CoreObject m_owner;
        private readonly string m_relation;

        public LinkCollection(CoreObject owner, string relation, Func<IEnumerable<CoreObject>> source)
        {
            m_owner = owner;
            m_relation = relation;
            m_source = source;
            LoadParams = new LoadParams();
            if (relation != null)
            {
                lock (s_live) { s_live.RemoveAll(w => !w.IsAlive); s_live.Add(new WeakReference(this)); }
            }
        }

        public event CollectionChangedEventHandler CollectionChangedEvent;

        internal static void Raise(CoreObject owner, string relation, CoreObjectCollectionEventArgs args)
        {
            LinkCollection[] targets;
            lock (s_live) { targets = s_live.Select(w => w.Target as LinkCollection).Where(c => c != null && c.m_owner == owner && c.m_relation == relation).ToArray(); }
            foreach (LinkCollection collection in targets)
            {
                var handler = collection.CollectionChangedEvent;
                if (handler != null) { handler(collection, new CoreObjectCollectionChangedEventArgs(new[] { args })); }
            }
        }

        private List<CoreObject> Items { get { return m_source().ToList(); } }

        public int Count { get { return Items.Count; } }
        public int PageSize { get; set; }
        public LoadParams LoadParams { get; set; }
        public ICoreObject this[int index] { get { return Items[index]; } }
        public int IndexOf(ICoreObject coreObject) { return Items.IndexOf(coreObject as CoreObject); }
        public bool Contains(ICoreObject coreObject) { return IndexOf(coreObject) >= 0; }
        public void Refresh() { }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        public void AddLink(ICoreObject coreObject)
        {
            if (m_relation == null) { throw new NotSupportedException("This collection is not a relation."); }
            m_owner.AddLink(m_relation, coreObject);
        }

        public void RemoveLink(ICoreObject coreObject)
        {
            if (m_relation == null) { throw new NotSupportedException("This collection is not a relation."); }
            m_owner.RemoveLink(m_relation, coreObject);
        }
    }

    /// <summary>The objects of a store that a query matches.</summary>
    internal class QueryCollection : ICoreObjectCollection, ICoreObjectCollectionEvents
    {
        private readonly CoreContext m_context;
        private readonly IQueryExpression m_query;

        public QueryCollection(CoreContext context, IQueryExpression query)
        {
            m_context = context;
            m_query = query;
            LoadParams = new LoadParams();
        }

        public event CollectionChangedEventHandler CollectionChangedEvent;

        private List<ICoreObject> Items { get { return m_query.Evaluate(m_context.Objects).ToList(); } }

        public int Count { get { return Items.Count; } }
        public int PageSize { get; set; }
        public LoadParams LoadParams { get; set; }
        public ICoreObject this[int index] { get { return Items[index]; } }
        public int IndexOf(ICoreObject coreObject) { return Items.IndexOf(coreObject); }
        public bool Contains(ICoreObject coreObject) { return IndexOf(coreObject) >= 0; }
        public void Refresh() { }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
        public void AddLink(ICoreObject coreObject) { throw new NotSupportedException("A query result has no relation."); }
        public void RemoveLink(ICoreObject coreObject) { throw new NotSupportedException("A query result has no relation."); }
    }
}

namespace Siemens.Automation.ObjectFrame.Events
{
    public interface ICoreObjectCollectionEvents
    {
        event CollectionChangedEventHandler CollectionChangedEvent;
    }

    public interface ICoreObjectCollectionDelayedEvents : ICoreObjectCollectionEvents
    {
    }

    public interface ICoreObjectManagerEvents
    {
        event CoreObjectEventHandler ObjectCreatedEvent;
        event CoreObjectEventHandler ObjectDeletedEvent;
        event CoreObjectEventHandler ObjectChangedEvent;
        event CoreObjectEventHandler LinkCreatedEvent;
        event CoreObjectEventHandler LinkDeletedEvent;
        event CoreObjectEventHandler TextChangedEvent;
    }

    public delegate void CoreObjectEventHandler(object sender, CoreObjectEventArgs args);

    public delegate void CollectionChangedEventHandler(object sender, CoreObjectCollectionChangedEventArgs args);

    [Serializable]
    public class CoreObjectEventArgs : EventArgs
    {
        public CoreObjectEventArgs(ICoreObject coreObject) : this(coreObject, null) { }

        public CoreObjectEventArgs(ICoreObject coreObject, ObjectChangedEventArgs change)
        {
            CoreObject = coreObject;
            Change = change;
        }

        public ICoreObject CoreObject { get; private set; }
        public ICoreObject Object { get { return CoreObject; } }
        public ObjectChangedEventArgs Change { get; private set; }
        public string Attribute { get { return Change == null ? null : Change.Attribute; } }
    }

    [Serializable]
    public class ObjectChangedEventArgs : EventArgs
    {
        public ObjectChangedEventArgs(string attributeSet, string attribute, object oldValue, object newValue)
        {
            AttributeSet = attributeSet;
            Attribute = attribute;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string AttributeSet { get; private set; }
        public string Attribute { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    [Serializable]
    public class ObjectChangingEventArgs : ObjectChangedEventArgs
    {
        public ObjectChangingEventArgs(string attributeSet, string attribute, object oldValue, object newValue)
            : base(attributeSet, attribute, oldValue, newValue) { }
    }

    [Serializable]
    public class LinkChangingEventArgs : EventArgs
    {
        public LinkChangingEventArgs(string relation, ICoreObject target, bool isAdding)
        {
            Relation = relation;
            Target = target;
            IsAdding = isAdding;
        }

        public string Relation { get; private set; }
        public ICoreObject Target { get; private set; }
        public bool IsAdding { get; private set; }
    }

    [Serializable]
    public class CoreObjectCollectionEventArgs : EventArgs
    {
        public CoreObjectCollectionEventArgs(ICoreObject owner, ICoreObject item, CollectionChangeAction action)
        {
            Owner = owner;
            Object = item;
            Action = action;
        }

        public ICoreObject Owner { get; private set; }
        public ICoreObject Object { get; private set; }
        public CollectionChangeAction Action { get; private set; }
    }

    [Serializable]
    public class CoreObjectCollectionChangedEventArgs : EventArgs
    {
        public CoreObjectCollectionChangedEventArgs(CoreObjectCollectionEventArgs[] hints) { Hints = hints; }
        public CoreObjectCollectionEventArgs[] Hints { get; private set; }
    }
}
