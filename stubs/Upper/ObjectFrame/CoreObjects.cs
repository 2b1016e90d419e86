// Stand-in for the host object model (Siemens.Automation.ObjectFrame): core objects, ids, contexts and
// persistence. A plain in-memory store: it keeps what is set, returns what was stored, raises the object
// events and calls the hooks of the business logic objects that the registered factories create.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Id of a core object; Null is the empty id.</summary>
    [Serializable]
    public struct ObjectId : IEquatable<ObjectId>, IComparable<ObjectId>
    {
        private static long s_next;
        private readonly long m_value;

        public static readonly ObjectId Null = new ObjectId(0);

        public ObjectId(long value) { m_value = value; }

        internal static ObjectId NewId() { return new ObjectId(System.Threading.Interlocked.Increment(ref s_next)); }

        public bool IsNull { get { return m_value == 0; } }
        public long Value { get { return m_value; } }

        public static bool TryParse(string text, out ObjectId id)
        {
            id = Null;
            long value;
            if (text == null) { return false; }
            string digits = text.StartsWith("OID:", StringComparison.Ordinal) ? text.Substring(4) : text;
            if (!long.TryParse(digits, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value)) { return false; }
            id = new ObjectId(value);
            return true;
        }

        public static ObjectId Parse(string text)
        {
            ObjectId id;
            if (!TryParse(text, out id)) { throw new FormatException("Not an object id: " + text); }
            return id;
        }

        public override string ToString() { return "OID:" + m_value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public bool Equals(ObjectId other) { return m_value == other.m_value; }
        public override bool Equals(object obj) { return obj is ObjectId && Equals((ObjectId)obj); }
        public override int GetHashCode() { return m_value.GetHashCode(); }
        public int CompareTo(ObjectId other) { return m_value.CompareTo(other.m_value); }
        public static bool operator ==(ObjectId a, ObjectId b) { return a.m_value == b.m_value; }
        public static bool operator !=(ObjectId a, ObjectId b) { return a.m_value != b.m_value; }
    }

    public enum EnvironmentType { None, Application, Project, Library, GlobalLibrary, Persistence }

    [Flags]
    public enum GetLinkedObjectsFlags { None = 0, IgnoreVersionFiltering = 1, DoNotRaiseSecurityException = 2, ReturnBase = 4, NoLoad = 8, All = 16 }

    [Flags]
    public enum CollectionFlag { None = 0, Sorted = 1, Paged = 2, Static = 4, Live = 8 }

    /// <summary>Parameters of a cluster load; the store keeps everything in memory, so they are only carried.</summary>
    public interface ILoadParams
    {
        bool LoadAttributes { get; set; }
    }

    [Serializable]
    public class LoadParams : ILoadParams
    {
        public bool LoadAttributes { get; set; }
        public IList<string> AttributeSets { get; } = new List<string>();
    }

    public interface ICoreObject : IServiceProvider
    {
        ObjectId Id { get; }
        ICoreContext Context { get; }
        ICorePersistence Persistence { get; }
        bool IsTRef { get; }
        bool IsCreating { get; }
        bool IsDeleting { get; }
        bool IsDeleted { get; }
        IObjectTypeInfo GetObjectType();
        object GetAttributeSet(Type attributeSetType);
        object GetAttributeSet(Type attributeSetType, bool throwOnError);
        object GetAttributeSet(string attributeSetName);
        object GetAttributeSet(string attributeSetName, bool throwOnError);
        T GetAttributeSet<T>() where T : class;
        ICoreObject GetParent();
        ICoreObject GetClusterOwner();
        ICoreObjectCollection GetLinkedObjects(string relationName);
        ICoreObjectCollection GetLinkedObjects(string relationName, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(RelationId relationId);
        ICoreObjectCollection GetLinkedObjects(RelationId relationId, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(string relationName, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(RelationId relationId, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(string relationName, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(RelationId relationId, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags);
        ICoreObject GetLinkedObject(string relationName);
        ICoreObject GetLinkedObject(string relationName, GetLinkedObjectsFlags flags);
        ICoreObject GetLinkedObject(RelationId relationId, GetLinkedObjectsFlags flags);
        void AddLink(string relationName, ICoreObject target);
        void RemoveLink(string relationName, ICoreObject target);
        ICoreObjectCollection BackReferences();
        ICoreObjectCollection BackReferences(BackReferenceParams parameters);
        ICoreObjectCollection ForwardReferences(BackReferenceParams parameters);
        bool IsTypeOf(Type type);
        bool IsTypeOf(IObjectTypeInfo typeInfo);
        void Delete();
        void LoadCluster(LoadParams loadParams);
        void LoadExtendedCluster(LoadParams loadParams, IObjectTypeInfo[] extendedObjectTypes);
    }

    /// <summary>Parameters of a reference query; carried only.</summary>
    [Serializable]
    public class BackReferenceParams
    {
        public bool IncludeParent { get; set; }
    }

    public interface ICorePersistence
    {
        ICoreContext ProjectContext { get; }
        IList<ICoreContext> Contexts { get; }
        IQueryExpression CreateQuery(string query);
        string Name { get; }
    }

    public interface ICoreContext : IServiceProvider
    {
        IMeta Meta { get; }
        EnvironmentType EnvironmentType { get; }
        ICorePersistence Persistence { get; }
        ICoreObject EnvironmentRootObject { get; }
        ICoreObject LookupInstance(ObjectId id);
        ICoreObject CreateInstance(string typeName, ICoreObject parent);
        ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent);
        ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams);
        ICoreObject CreatePrototype(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams);
        ICoreObject CreateTextualReference(ICoreObject parent, string referencedObjectName, IObjectTypeInfo typeInfo);
        ICoreObject CreateTextualReference(string name, ICoreObject parent, IObjectTypeInfo typeInfo, string subType);
        ICoreObjectManagerEvents GetObjectManagerEvents(IObjectTypeInfo typeInfo);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags, bool loadAll);
        IQueryExpression CreateQuery(string query);
        IQueryExpression CreateObjectQuery(ObjectReferenceExpression selection, Iterator[] iterators, FilterCondition filter, SortCondition sort);
        void MoveObjects(ICoreObject[] objects, ICoreObject newParent);
    }

    public interface ICreateParams
    {
        string Name { get; set; }
    }

    [Serializable]
    public class CreateParams : ICreateParams
    {
        public string Name { get; set; }
    }

    /// <summary>Stand-in persistence: the contexts of one opened project.</summary>
    public class CorePersistence : ICorePersistence
    {
        private readonly List<ICoreContext> m_contexts = new List<ICoreContext>();

        public CorePersistence(string name) { Name = name; }

        public string Name { get; private set; }
        public ICoreContext ProjectContext { get { return m_contexts.FirstOrDefault(c => c.EnvironmentType == EnvironmentType.Project); } }
        public IList<ICoreContext> Contexts { get { return m_contexts; } }

        /// <summary>A query over the project context of this persistence.</summary>
        public IQueryExpression CreateQuery(string query) { return ProjectContext.CreateQuery(query); }
    }

    /// <summary>The in-memory object store of one environment.</summary>
    public class CoreContext : ICoreContext
    {
        private readonly Dictionary<ObjectId, CoreObject> m_objects = new Dictionary<ObjectId, CoreObject>();
        private readonly Dictionary<IObjectTypeInfo, CoreObjectManagerEvents> m_managerEvents = new Dictionary<IObjectTypeInfo, CoreObjectManagerEvents>();
        private readonly MetaSystem m_meta;
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public CoreContext(EnvironmentType environmentType, MetaSystem meta, CorePersistence persistence)
        {
            EnvironmentType = environmentType;
            m_meta = meta ?? new MetaSystem();
            Persistence = persistence;
            if (persistence != null) { persistence.Contexts.Add(this); }
        }

        public IMeta Meta { get { return m_meta; } }
        public MetaSystem MetaSystem { get { return m_meta; } }
        public EnvironmentType EnvironmentType { get; private set; }
        public ICorePersistence Persistence { get; private set; }
        public ICoreObject EnvironmentRootObject { get; set; }

        /// <summary>The business logic factories by object type name, consulted when an object is created.</summary>
        public IDictionary<string, IBusinessLogicObjectFactory> BusinessLogicFactories { get; } = new Dictionary<string, IBusinessLogicObjectFactory>();

        /// <summary>Hooks that watch every object of the store (registered by the host's callers).</summary>
        public IList<ICoreHook> GlobalHooks { get; } = new List<ICoreHook>();

        public IEnumerable<ICoreObject> Objects { get { return m_objects.Values.Where(o => !o.IsDeleted); } }

        public void AddService(Type type, object service) { m_services[type] = service; }

        public object GetService(Type serviceType)
        {
            object service;
            return m_services.TryGetValue(serviceType, out service) ? service : null;
        }

        public ICoreObject LookupInstance(ObjectId id)
        {
            CoreObject o;
            return m_objects.TryGetValue(id, out o) && !o.IsDeleted ? o : null;
        }

        public ICoreObject CreateInstance(string typeName, ICoreObject parent)
        {
            IObjectTypeInfo typeInfo = m_meta.GetObjectType(typeName);
            if (typeInfo == null) { throw new ArgumentException("Unknown object type " + typeName, "typeName"); }
            return CreateInstance(typeInfo, parent, null);
        }

        public ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent) { return CreateInstance(typeInfo, parent, null); }

        public ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams)
        {
            return Create(typeInfo, parent, createParams, false, null);
        }

        public ICoreObject CreatePrototype(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams)
        {
            return Create(typeInfo, parent, createParams, false, null);
        }

        public ICoreObject CreateTextualReference(ICoreObject parent, string referencedObjectName, IObjectTypeInfo typeInfo)
        {
            return CreateTextualReference(referencedObjectName, parent, typeInfo, null);
        }

        public ICoreObject CreateTextualReference(string name, ICoreObject parent, IObjectTypeInfo typeInfo, string subType)
        {
            CoreObject tref = Create(typeInfo ?? m_meta.TextualReferenceType, parent, new CreateParams { Name = name }, true, subType);
            return tref;
        }

        internal CoreObject Create(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams, bool isTRef, string subType)
        {
            if (typeInfo == null) { throw new ArgumentNullException("typeInfo"); }
            var created = new CoreObject(this, (ObjectTypeInfo)typeInfo, isTRef);
            m_objects.Add(created.Id, created);
            created.IsCreating = true;
            if (subType != null) { created.Attributes.Set("SubType", subType); }
            if (createParams != null && createParams.Name != null) { created.Attributes.Set("Name", createParams.Name); }
            if (parent != null) { created.SetParent((CoreObject)parent); }
            created.CreateBusinessLogic();
            foreach (IInitializeHook hook in created.Hooks<IInitializeHook>()) { hook.OnInitialize(created, new InitializeParams(createParams)); }
            created.IsCreating = false;
            RaiseManagerEvent(created, (e, a) => e.RaiseCreated(a), new CoreObjectEventArgs(created));
            return created;
        }

        internal void Remove(CoreObject deleted)
        {
            RaiseManagerEvent(deleted, (e, a) => e.RaiseDeleted(a), new CoreObjectEventArgs(deleted));
            m_objects.Remove(deleted.Id);
        }

        internal void RaiseManagerEvent(CoreObject source, Action<CoreObjectManagerEvents, CoreObjectEventArgs> raise, CoreObjectEventArgs args)
        {
            foreach (var pair in m_managerEvents.ToArray())
            {
                if (source.IsTypeOf(pair.Key)) { raise(pair.Value, args); }
            }
        }

        public ICoreObjectManagerEvents GetObjectManagerEvents(IObjectTypeInfo typeInfo)
        {
            CoreObjectManagerEvents events;
            if (!m_managerEvents.TryGetValue(typeInfo, out events))
            {
                events = new CoreObjectManagerEvents();
                m_managerEvents.Add(typeInfo, events);
            }
            return events;
        }

        public IQueryExpression CreateQuery(string query) { return QueryParser.Parse(query, this); }

        public IQueryExpression CreateObjectQuery(ObjectReferenceExpression selection, Iterator[] iterators, FilterCondition filter, SortCondition sort)
        {
            return new QueryExpression(selection, iterators, filter, sort);
        }

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query) { return GetCoreObjectCollection(query, CollectionFlag.None, true); }

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags) { return GetCoreObjectCollection(query, flags, true); }

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags, bool loadAll)
        {
            return new QueryCollection(this, query);
        }

        public void MoveObjects(ICoreObject[] objects, ICoreObject newParent)
        {
            foreach (CoreObject moved in objects)
            {
                foreach (IMovingHook hook in moved.Hooks<IMovingHook>()) { hook.OnMoving(Siemens.Automation.ObjectFrame.Meta.Action.Move, moved, null); }
                moved.SetParent((CoreObject)newParent);
                foreach (IMoveHook hook in moved.Hooks<IMoveHook>()) { hook.OnMove(Siemens.Automation.ObjectFrame.Meta.Action.Move, moved, null); }
            }
        }
    }

    /// <summary>Parameters passed to <see cref="IInitializeHook"/>.</summary>
    public interface IInitializeParams
    {
        ICreateParams CreateParams { get; }
    }

    internal class InitializeParams : IInitializeParams
    {
        public InitializeParams(ICreateParams createParams) { CreateParams = createParams; }
        public ICreateParams CreateParams { get; private set; }
    }

    /// <summary>One object of the store.</summary>
    public class CoreObject : ICoreObject, ICoreObjectEvents
    {
        private readonly CoreContext m_context;
        private readonly ObjectTypeInfo m_type;
        private readonly Dictionary<string, List<CoreObject>> m_links = new Dictionary<string, List<CoreObject>>(StringComparer.Ordinal);
        private readonly Dictionary<string, object> m_typedSets = new Dictionary<string, object>(StringComparer.Ordinal);
        private IBusinessLogicObject m_businessLogic;

        internal CoreObject(CoreContext context, ObjectTypeInfo type, bool isTRef)
        {
            m_context = context;
            m_type = type;
            IsTRef = isTRef;
            Id = ObjectId.NewId();
            Attributes = new AttributeStore(this);
        }

        internal AttributeStore Attributes { get; private set; }

        public ObjectId Id { get; private set; }
        public ICoreContext Context { get { return m_context; } }
        public ICorePersistence Persistence { get { return m_context.Persistence; } }
        public bool IsTRef { get; private set; }
        public bool IsCreating { get; internal set; }
        public bool IsDeleting { get; private set; }
        public bool IsDeleted { get; private set; }
        public IBusinessLogicObject BusinessLogic { get { return m_businessLogic; } }

        public event CoreObjectEventHandler ObjectChangedEvent;
        public event CoreObjectEventHandler ObjectDeletedEvent;

        internal void CreateBusinessLogic()
        {
            for (ObjectTypeInfo t = m_type; t != null && m_businessLogic == null; t = t.BaseType)
            {
                IBusinessLogicObjectFactory factory;
                if (m_context.BusinessLogicFactories.TryGetValue(t.FullName, out factory))
                {
                    m_businessLogic = factory.CreateBusinessLogicObject(this, 0);
                    if (m_businessLogic != null) { m_businessLogic.CoreObject = this; }
                }
            }
        }

        internal IEnumerable<T> Hooks<T>() where T : class
        {
            var hook = m_businessLogic as T;
            if (hook != null) { yield return hook; }
            foreach (T global in m_context.GlobalHooks.OfType<T>()) { yield return global; }
        }

        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this)) { return this; }
            var provider = m_businessLogic as IServiceProvider;
            if (provider != null) { return provider.GetService(serviceType); }
            return serviceType.IsInstanceOfType(m_businessLogic) ? m_businessLogic : null;
        }

        public IObjectTypeInfo GetObjectType() { return m_type; }

        public object GetAttributeSet(Type attributeSetType) { return GetAttributeSet(attributeSetType, true); }

        public object GetAttributeSet(Type attributeSetType, bool throwOnError)
        {
            if (attributeSetType == null) { throw new ArgumentNullException("attributeSetType"); }
            return GetAttributeSet(attributeSetType.FullName, throwOnError, attributeSetType);
        }

        public object GetAttributeSet(string attributeSetName) { return GetAttributeSet(attributeSetName, true); }

        public object GetAttributeSet(string attributeSetName, bool throwOnError) { return GetAttributeSet(attributeSetName, throwOnError, null); }

        public T GetAttributeSet<T>() where T : class { return (T)GetAttributeSet(typeof(T), true); }

        private object GetAttributeSet(string name, bool throwOnError, Type type)
        {
            AttributeSetInfo info = m_type.FindAttributeSet(name);
            if (info == null)
            {
                if (throwOnError) { throw new ArgumentException("Type " + m_type.FullName + " has no attribute set " + name); }
                return null;
            }
            object set;
            if (!m_typedSets.TryGetValue(name, out set))
            {
                set = AttributeSetProxy.Create(this, info, type ?? info.InterfaceType);
                m_typedSets.Add(name, set);
            }
            return set;
        }

        public ICoreObject GetParent() { return Attributes.Get("Parent") as ICoreObject; }

        internal void SetParent(CoreObject parent)
        {
            Attributes.Set("Parent", parent);
        }

        public ICoreObject GetClusterOwner()
        {
            ICoreObject current = this;
            while (current.GetParent() != null && !((ObjectTypeInfo)current.GetObjectType()).IsClusterOwner) { current = current.GetParent(); }
            return current;
        }

        private List<CoreObject> Links(string relationName)
        {
            List<CoreObject> list;
            if (!m_links.TryGetValue(relationName, out list))
            {
                list = new List<CoreObject>();
                m_links.Add(relationName, list);
            }
            return list;
        }

        private string RelationName(RelationId relationId) { return m_context.MetaSystem.RelationName(relationId); }

        private IEnumerable<CoreObject> Linked(string relationName)
        {
            if (relationName == "Children" || relationName == m_type.ChildrenRelation)
            {
                return m_context.Objects.Cast<CoreObject>().Where(o => o.GetParent() == this);
            }
            return Links(relationName).Where(o => !o.IsDeleted);
        }

        public ICoreObjectCollection GetLinkedObjects(string relationName) { return GetLinkedObjects(relationName, GetLinkedObjectsFlags.None); }

        public ICoreObjectCollection GetLinkedObjects(string relationName, GetLinkedObjectsFlags flags)
        {
            if (m_type.GetRelation(relationName) == null) { throw new ArgumentException("Type " + m_type.FullName + " has no relation " + relationName); }
            return new LinkCollection(this, relationName, () => Linked(relationName));
        }

        public ICoreObjectCollection GetLinkedObjects(RelationId relationId) { return GetLinkedObjects(RelationName(relationId)); }

        public ICoreObjectCollection GetLinkedObjects(RelationId relationId, GetLinkedObjectsFlags flags) { return GetLinkedObjects(RelationName(relationId), flags); }

        public ICoreObjectCollection TryGetLinkedObjects(string relationName, GetLinkedObjectsFlags flags)
        {
            return m_type.GetRelation(relationName) == null ? null : new LinkCollection(this, relationName, () => Linked(relationName));
        }

        public ICoreObjectCollection TryGetLinkedObjects(RelationId relationId, GetLinkedObjectsFlags flags) { return TryGetLinkedObjects(RelationName(relationId), flags); }

        public ICoreObjectCollection TryGetLinkedObjects(string relationName, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags)
        {
            if (m_type.GetRelation(relationName) == null) { return null; }
            return new LinkCollection(this, relationName, () => Linked(relationName).Where(o => restrictionTypeInfos == null || restrictionTypeInfos.Any(o.IsTypeOf)));
        }

        public ICoreObjectCollection TryGetLinkedObjects(RelationId relationId, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags)
        {
            return TryGetLinkedObjects(RelationName(relationId), restrictionTypeInfos, flags);
        }

        public ICoreObject GetLinkedObject(string relationName) { return GetLinkedObject(relationName, GetLinkedObjectsFlags.None); }

        public ICoreObject GetLinkedObject(string relationName, GetLinkedObjectsFlags flags)
        {
            if (m_type.GetRelation(relationName) == null) { throw new ArgumentException("Type " + m_type.FullName + " has no relation " + relationName); }
            return Linked(relationName).FirstOrDefault();
        }

        public ICoreObject GetLinkedObject(RelationId relationId, GetLinkedObjectsFlags flags) { return GetLinkedObject(RelationName(relationId), flags); }

        public void AddLink(string relationName, ICoreObject target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            ChangeLink(relationName, (CoreObject)target, true);
        }

        public void RemoveLink(string relationName, ICoreObject target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            ChangeLink(relationName, (CoreObject)target, false);
        }

        private void ChangeLink(string relationName, CoreObject target, bool add)
        {
            RelationInfo relation = m_type.GetRelation(relationName) as RelationInfo;
            if (relation == null) { throw new ArgumentException("Type " + m_type.FullName + " has no relation " + relationName); }
            var args = new LinkChangingEventArgs(relationName, target, add);
            foreach (ILinkChangingHook hook in Hooks<ILinkChangingHook>()) { hook.OnLinkChanging(this, args); }
            List<CoreObject> links = Links(relationName);
            if (add) { if (!links.Contains(target)) { links.Add(target); } } else { links.Remove(target); }
            var collectionArgs = new CoreObjectCollectionEventArgs(this, target, add ? CollectionChangeAction.Add : CollectionChangeAction.Remove);
            LinkCollection.Raise(this, relationName, collectionArgs);
            m_context.RaiseManagerEvent(this, add ? (Action<CoreObjectManagerEvents, CoreObjectEventArgs>)((e, a) => e.RaiseLinkCreated(a)) : (e, a) => e.RaiseLinkDeleted(a), new CoreObjectEventArgs(this));
        }

        public ICoreObjectCollection BackReferences() { return BackReferences(null); }

        public ICoreObjectCollection BackReferences(BackReferenceParams parameters)
        {
            return new LinkCollection(this, null, () => m_context.Objects.Cast<CoreObject>().Where(o => o.m_links.Values.Any(l => l.Contains(this))));
        }

        public ICoreObjectCollection ForwardReferences(BackReferenceParams parameters)
        {
            return new LinkCollection(this, null, () => m_links.Values.SelectMany(l => l).Where(o => !o.IsDeleted).Distinct());
        }

        public bool IsTypeOf(Type type) { return type != null && m_type.IsTypeOf(type.FullName); }

        public bool IsTypeOf(IObjectTypeInfo typeInfo) { return typeInfo != null && m_type.IsTypeOf(typeInfo.FullName); }

        public void Delete()
        {
            if (IsDeleted || IsDeleting) { return; }
            var deleteContext = new DeleteContext(this);
            foreach (ICanDeleteHook hook in Hooks<ICanDeleteHook>())
            {
                if (!hook.OnCanDelete(this, deleteContext)) { throw new InvalidOperationException("Object " + Id + " may not be deleted."); }
            }
            IsDeleting = true;
            foreach (IDeletingHook hook in Hooks<IDeletingHook>()) { hook.OnDeleting(this, deleteContext); }
            foreach (CoreObject child in m_context.Objects.Cast<CoreObject>().Where(o => o.GetParent() == this).ToList()) { child.Delete(); }
            var handler = ObjectDeletedEvent;
            if (handler != null) { handler(this, new CoreObjectEventArgs(this)); }
            IsDeleted = true;
            m_context.Remove(this);
            foreach (IDeleteHook hook in Hooks<IDeleteHook>()) { hook.OnDelete(this, deleteContext); }
            IsDeleting = false;
        }

        public void LoadCluster(LoadParams loadParams) { }

        public void LoadExtendedCluster(LoadParams loadParams, IObjectTypeInfo[] extendedObjectTypes) { }

        /// <summary>Called by the attribute store before and after a value changes.</summary>
        internal void OnAttributeChanging(string attributeSet, string name, object oldValue, object newValue)
        {
            var args = new ObjectChangingEventArgs(attributeSet, name, oldValue, newValue);
            foreach (IObjectChangingHook hook in Hooks<IObjectChangingHook>()) { hook.OnObjectChanging(this, args); }
        }

        internal void OnAttributeChanged(string attributeSet, string name, object oldValue, object newValue)
        {
            if (IsCreating) { return; }
            var args = new ObjectChangedEventArgs(attributeSet, name, oldValue, newValue);
            foreach (IObjectChangedHook hook in Hooks<IObjectChangedHook>()) { hook.OnObjectChanged(this, args); }
            foreach (IEventNotification hook in Hooks<IEventNotification>()) { hook.OnChangedEvent(this, args); }
            var handler = ObjectChangedEvent;
            if (handler != null) { handler(this, new CoreObjectEventArgs(this, args)); }
            m_context.RaiseManagerEvent(this, (e, a) => e.RaiseChanged(a), new CoreObjectEventArgs(this, args));
        }

        public override string ToString() { return m_type.FullName + " " + Id; }
    }

    internal class DeleteContext : IDeleteContext
    {
        public DeleteContext(ICoreObject root) { RootObject = root; }
        public ICoreObject RootObject { get; private set; }
        public bool IsCalledFromUpdateUICommand { get { return false; } }
    }
}
