// Stand-in for the host object model (Siemens.Automation.ObjectFrame): core objects, ids, contexts and
// persistence. A plain in-memory store: it keeps what is set, returns what was stored, raises the object
// events and calls the hooks of the business logic objects that the registered factories create (a
// factory that offers itself as an object changed hook is called as that hook).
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

    public enum EnvironmentType { Invalid, Unknown, None, Application, Project, Library, LibraryElement, GlobalLibrary, Persistence, RootObject, Runtime, ModelEditor }

    /// <summary>How links are read; the store keeps everything in memory, so only the filtering ones change a result.</summary>
    [Flags]
    public enum GetLinkedObjectsFlags
    {
        None = 0, IgnoreVersionFiltering = 1, DoNotRaiseSecurityException = 2, Cached = 4, FaultTolerant = 8, Reloaded = 16,
        Virtual = 32, SupportCollabDeleted = 64, ReferencingLinks = 128, CompileName = 256, ConfiguredObjects = 512,
        ReturnDirect = 1024, ReturnNoPrototype = 2048, All = 4096
    }

    public enum CollectionFlag { None, Normal, Dynamic, Shared, OwnedObjects, HardLinkCollection, AllInHierarchy }

    /// <summary>Parameters of a cluster load; the store keeps everything in memory, so they are only carried.</summary>
    public interface ILoadParams
    {
    }

    [Serializable]
    public class LoadParams : ILoadParams
    {
        public bool LoadAllAttributeSets { get; set; }
        public bool LoadAllRelations { get; set; }
        public bool LoadCluster { get; set; }
        public bool LoadAllClusterObjectTypes { get; set; }
        public bool LoadAllClusterAttributeSet { get; set; }
        public bool LoadAllClusterRelations { get; set; }
        public bool LoadAllExtendedLoadAttributeSets { get; set; }
        public bool ExtendedLoad { get; set; }
        public int ClusterDepth { get; set; }
        public IList<IAttributeSetInfo> AttributeSets { get; } = new List<IAttributeSetInfo>();
        public PreloadRelationInfoCollection Relations { get; } = new PreloadRelationInfoCollection();
        public IList<IObjectTypeInfo> ClusterObjectTypes { get; } = new List<IObjectTypeInfo>();
        public IList<IAttributeSetInfo> ClusterAttributeSets { get; } = new List<IAttributeSetInfo>();
        public IList<IRelationInfo> ClusterRelations { get; } = new List<IRelationInfo>();
        public IList<IAttributeSetInfo> ExtendedLoadAttributeSets { get; } = new List<IAttributeSetInfo>();
    }

    /// <summary>The objects a cluster load brought in.</summary>
    public interface ICoreCluster
    {
        ICoreObject[] Objects { get; }
    }

    internal class CoreCluster : ICoreCluster
    {
        public CoreCluster(ICoreObject[] objects) { Objects = objects; }
        public ICoreObject[] Objects { get; private set; }
    }

    /// <summary>The relations whose objects are loaded together with a collection.</summary>
    public interface IPreloadRelationInfoCollection
    {
        void Add(IRelationInfo relationInfo);
    }

    /// <summary>The relations a load takes along.</summary>
    public class PreloadRelationInfoCollection : List<IRelationInfo>, IPreloadRelationInfoCollection
    {
    }

    /// <summary>An object that stands for another one in one instance of a type (the stand-in creates none).</summary>
    public interface IInstanceSpecificCoreObject
    {
        ICoreObject CoreObject { get; }

        /// <summary>The instance the object stands in.</summary>
        ICoreObject CoreInstance { get; }
    }

    /// <summary>A collection of instance-specific objects, told when an object was inserted next to another one.</summary>
    public interface IInstanceSpecificCoreObjectCollection
    {
        void ObjectInserted(ICoreObject anchorObject, bool directionFlag, ICoreObject newObject);
    }

    public interface ISimulatedCoreObject
    {
        ICoreObject CoreObject { get; }
        ICoreObject CoreInstance { get; }
    }

    /// <summary>What a copy takes: the objects and the target they go to.</summary>
    public class CopyParams
    {
        public CopyParams(ICoreObject target) { Target = target; Sources = new List<ICoreObject>(); }
        public ICoreObject Target { get; private set; }
        public IList<ICoreObject> Sources { get; private set; }

        /// <summary>Resolves name conflicts of the copies in the target; none means names are made unique.</summary>
        public CopyMoveConflictResolver ConflictResolver { get; set; }

        /// <summary>True if the user interface is updated while the copy runs.</summary>
        public bool UpdateUI { get; set; }

        public void Add(ICoreObject source) { Sources.Add(source); }

        public void Add(ICoreObject[] sources) { foreach (ICoreObject source in sources) { Sources.Add(source); } }

        /// <summary>Adds the sources; the relations name what of them is copied along (the store copies all).</summary>
        public void Add(ICoreObject source, IRelationInfo[] relations) { Sources.Add(source); }

        public void Add(ICoreObject[] sources, IRelationInfo relation) { Add(sources); }

        /// <summary>Adds the sources; the prefix names the types whose business logic takes part (the store calls all).</summary>
        public void Add(ICoreObject[] sources, string typeNamePrefix) { Add(sources); }
    }

    /// <summary>How a name conflict is resolved when objects are copied or moved.</summary>
    public enum ConflictResolution { NotDefined, Automatic, Rename, Replace, Skip }

    /// <summary>An object whose copy has the name of an object that is there already.</summary>
    public class ConflictObjectInfo
    {
        public ConflictObjectInfo(ICoreObject source, ICoreObject existing) { Source = source; Existing = existing; }
        public ICoreObject Source { get; private set; }
        public ICoreObject Existing { get; private set; }
        public ConflictResolution ConflictResolution { get; set; }
    }

    public class ConflictObjectInfoCollection : List<ConflictObjectInfo>
    {
    }

    /// <summary>Decides how each conflict is resolved.</summary>
    public interface ICopyMoveConflictResolver
    {
        void ResolveConflicts(ConflictObjectInfoCollection conflictInfos);
    }

    /// <summary>Resolves the conflicts of a copy with one resolution for all, or by asking a resolver.</summary>
    public class CopyMoveConflictResolver
    {
        private readonly ConflictResolution m_resolution;
        private readonly ICopyMoveConflictResolver m_resolver;

        public CopyMoveConflictResolver(ICoreContext context, ConflictResolution resolution) { m_resolution = resolution; }

        public CopyMoveConflictResolver(ICoreContext context, ICopyMoveConflictResolver resolver) { m_resolver = resolver; m_resolution = ConflictResolution.NotDefined; }

        public void Resolve(ConflictObjectInfoCollection conflicts)
        {
            if (m_resolver != null) { m_resolver.ResolveConflicts(conflicts); return; }
            foreach (ConflictObjectInfo conflict in conflicts) { conflict.ConflictResolution = m_resolution; }
        }
    }

    /// <summary>The host type of text objects and its relations.</summary>
    public static class CoreText
    {
        public const string FullName = Meta.MetaSystem.CoreTextTypeName;

        /// <summary>The objects a text refers to (its fields).</summary>
        public const string References = "References";
    }

    /// <summary>The attribute set of a text category.</summary>
    public interface ICoreTextCategory : IAttributeSet
    {
        bool IsFormatted { get; set; }
        bool IsSystemText { get; set; }
        bool IsMultiLine { get; set; }
    }

    public interface ICoreObject : IServiceProvider, Siemens.Automation.Basics.Browsing.IBrowsable
    {
        ObjectId Id { get; }
        ICoreContext Context { get; }
        ICorePersistence Persistence { get; }
        /// <summary>The working context of the object's store.</summary>
        Siemens.Automation.Basics.IWorkingContext WorkingContext { get; }
        bool IsTRef { get; }
        bool IsCreating { get; }
        bool IsDeleting { get; }
        bool IsDeleted { get; }
        bool IsTransient { get; }
        bool IsReadOnly { get; }
        Guid Guid { get; }
        IObjectTypeInfo GetObjectType();
        ICoreObject GetTarget();
        T AccessService<T>() where T : class;
        object GetAttributeSet(Type attributeSetType);
        IAttributeSet GetAttributeSet(Type attributeSetType, bool throwOnError);
        object GetAttributeSet(string attributeSetName, bool throwOnError);
        T GetAttributeSet<T>() where T : class;
        ICoreObject GetParent();
        ICoreObject GetClusterOwner();
        ICoreObjectCollection GetLinkedObjects(string relationName);
        ICoreObjectCollection GetLinkedObjects(string relationName, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(RelationId relationId);
        ICoreObjectCollection GetLinkedObjects(RelationId relationId, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(RelationId relationId, IObjectTypeInfo restrictionTypeInfo, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(string relationName, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(string relationName, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(RelationId relationId, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags);
        ICoreObject GetLinkedObject(string relationName);
        ICoreObject GetLinkedObject(RelationId relationId);
        ICoreObject GetLinkedObject(string relationName, GetLinkedObjectsFlags flags);
        ICoreObject GetLinkedObject(RelationId relationId, GetLinkedObjectsFlags flags);
        ICoreObject GetLinkedObject(string relationName, NavigationFlags flags);
        ICoreObjectCollection GetLinkedObjects(string relationName, NavigationFlags flags);
        int AddLink(string relationName, ICoreObject target);
        void RemoveLink(string relationName, ICoreObject target);
        ICoreObjectCollection BackReferences();
        ICoreObjectCollection ForwardReferences(BackReferenceParams parameters);
        bool IsTypeOf(Type type);
        bool IsTypeOf(IObjectTypeInfo typeInfo);
        bool IsTypeOf(string typeFullName);
        void Delete();
        ICoreCluster LoadCluster(LoadParams loadParams);
        ICoreCluster LoadExtendedCluster(LoadParams loadParams, IObjectTypeInfo[] extendedObjectTypes);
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
        ICoreContext LibraryContext { get; }
        IMetaInfo Meta { get; }
        bool IsReadOnly { get; }
        bool IsProjectConversionActive { get; }
        DateTime GetTimestamp();
        IList<ICoreContext> Contexts { get; }
        IQueryExpression CreateQuery(string query);
        string Name { get; }
    }

    public interface ICoreContext : IServiceProvider
    {
        Guid Id { get; }
        bool IsOpen { get; }
        bool IsReadOnly { get; }
        DateTime GetTimestamp();
        ICoreObject[] LookupInstanceByGuid(Guid guid);
        bool CanCopyObjects(CopyParams copyParams);
        ICoreObject[] CopyObjects(CopyParams copyParams);
        IMetaInfo Meta { get; }
        EnvironmentType EnvironmentType { get; }
        ICorePersistence Persistence { get; }
        ICoreObject EnvironmentRootObject { get; }
        ICoreObject LookupInstance(ObjectId id);
        ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent);
        ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams);
        ICoreObject CreatePrototype(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams);
        ICoreObject CreateTextualReference(string name, ICoreObject parent, IObjectTypeInfo typeInfo, string subType);
        ICoreObject CreateTextualReference(string name, ICoreObject parent, IObjectTypeInfo typeInfo);
        ICoreObjectManagerEvents GetObjectManagerEvents(IObjectTypeInfo typeInfo);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags, bool loadAll);
        IQueryExpression CreateQuery(string query);
        IQueryEnumerator GetQueryEnumerator(IQueryExpression query);
        IQueryExpression CreateObjectQuery(ObjectReferenceExpression selection, Iterator[] iterators, FilterCondition filter, SortCondition sort);
        void MoveObjects(ICoreObject[] objects, ICoreObject newParent);
    }

    public interface ICreateParams
    {
        string Name { get; set; }
        RelationId ChildRelationId { get; set; }
        string ParentToChildPropertyLinkAttributeSet { get; set; }
        string ParentToChildPropertyLinkAttribute { get; set; }
    }

    /// <summary>What a new object starts with: name, subtype, initial attribute values (set name to values); with MakeUnique a name that another object of its type and subtype with the same target has gets a number ("Name_1").</summary>
    [Serializable]
    public class CreateParams : ICreateParams
    {
        public string Name { get; set; }
        public string Subtype { get; set; }
        public bool MakeUnique { get; set; }
        public bool Transient { get; set; }
        /// <summary>
        /// Initial attribute values: "AttributeSet.Attribute" to value, or an attribute set (its type or
        /// full name) to a dictionary of attribute name to value.
        /// </summary>
        public System.Collections.IDictionary Initializer { get; set; }
        public object CustomInitializer { get; set; }

        /// <summary>The initial values as "AttributeSet.Attribute" to value.</summary>
        internal IDictionary<string, object> FlatInitializer()
        {
            if (Initializer == null) { return null; }
            var flat = new Dictionary<string, object>(StringComparer.Ordinal);
            foreach (System.Collections.DictionaryEntry entry in Initializer)
            {
                var inner = entry.Value as System.Collections.IDictionary;
                if (inner != null)
                {
                    string set = entry.Key is Type ? ((Type)entry.Key).FullName : Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture);
                    foreach (System.Collections.DictionaryEntry attribute in inner) { flat[set + "." + attribute.Key] = attribute.Value; }
                }
                else
                {
                    flat[Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture)] = entry.Value;
                }
            }
            return flat;
        }
        public RelationId ChildRelationId { get; set; }
        public string ParentToChildPropertyLinkAttributeSet { get; set; }
        public string ParentToChildPropertyLinkAttribute { get; set; }
    }

    /// <summary>Stand-in persistence: the contexts of one opened project.</summary>
    public class CorePersistence : ICorePersistence
    {
        private readonly List<ICoreContext> m_contexts = new List<ICoreContext>();

        public CorePersistence(string name) { Name = name; }

        /// <summary>The types every store of the persistence knows.</summary>
        public MetaSystem MetaSystem { get; } = new MetaSystem();

        public string Name { get; protected set; }
        public ICoreContext ProjectContext { get { return m_contexts.FirstOrDefault(c => c.EnvironmentType == EnvironmentType.Project); } }
        /// <summary>The project library's store: the library context opened in the persistence, else an empty one (a project always has its library).</summary>
        public ICoreContext LibraryContext
        {
            get { return m_contexts.FirstOrDefault(c => c.EnvironmentType == EnvironmentType.Library) ?? (m_emptyLibrary ?? (m_emptyLibrary = new CoreContext(EnvironmentType.Library, MetaSystem, null))); }
        }

        private CoreContext m_emptyLibrary;
        public IMetaInfo Meta { get { return MetaSystem; } }
        public bool IsReadOnly { get; set; }
        public bool IsProjectConversionActive { get; set; }
        public DateTime GetTimestamp() { return DateTime.UtcNow; }
        public IList<ICoreContext> Contexts { get { return m_contexts; } }

        /// <summary>A query over the project context of this persistence.</summary>
        public IQueryExpression CreateQuery(string query) { return ProjectContext.CreateQuery(query); }
    }

    /// <summary>The in-memory object store of one environment.</summary>
    public partial class CoreContext : ICoreContext
    {
        private readonly Dictionary<ObjectId, CoreObject> m_objects = new Dictionary<ObjectId, CoreObject>();
        private readonly Dictionary<IObjectTypeInfo, CoreObjectManagerEvents> m_managerEvents = new Dictionary<IObjectTypeInfo, CoreObjectManagerEvents>();
        private MetaSystem m_meta;
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public CoreContext(EnvironmentType environmentType, MetaSystem meta, CorePersistence persistence)
        {
            Open(environmentType, meta, persistence);
        }

        /// <summary>For a store that is opened later (by its DLC).</summary>
        protected CoreContext() { }

        /// <summary>Opens the store in a persistence; the persistence's meta system is used when none is given.</summary>
        protected void Open(EnvironmentType environmentType, MetaSystem meta, CorePersistence persistence)
        {
            EnvironmentType = environmentType;
            m_meta = meta ?? (persistence != null ? persistence.MetaSystem : null) ?? new MetaSystem();
            Persistence = persistence;
            if (persistence != null) { persistence.Contexts.Add(this); }
            if (GetService(typeof(ICultureManager)) == null) { AddService(typeof(ICultureManager), new CultureManager()); }
            if (GetService(typeof(INotificationService)) == null) { AddService(typeof(INotificationService), new NotificationService()); }
        }

        /// <summary>Closes the store: it leaves its persistence.</summary>
        protected void Close()
        {
            IsOpen = false;
            var persistence = Persistence as CorePersistence;
            if (persistence != null) { persistence.Contexts.Remove(this); }
        }

        public Guid Id { get; } = Guid.NewGuid();
        public bool IsOpen { get; set; } = true;
        public bool IsReadOnly { get { return Persistence != null && Persistence.IsReadOnly; } }
        public DateTime GetTimestamp() { return DateTime.UtcNow; }
        public IMetaInfo Meta { get { return m_meta; } }
        public MetaSystem MetaSystem { get { return m_meta; } }

        public ICoreObject[] LookupInstanceByGuid(Guid guid) { return Objects.Where(o => o.Guid == guid).ToArray(); }

        /// <summary>Objects may be copied to a target that is open, writable, not being deleted and neither one of them nor below one.</summary>
        public bool CanCopyObjects(CopyParams copyParams)
        {
            ICoreObject target = copyParams.Target;
            return IsOpen && !IsReadOnly && target != null && !target.IsDeleted && copyParams.Sources.All(o => o != null && !o.IsDeleted && !IsSameOrBelow(target, o));
        }

        private static bool IsSameOrBelow(ICoreObject target, ICoreObject source)
        {
            for (ICoreObject current = target; current != null; current = current.GetParent())
            {
                if (current == source) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Copies each source (attributes and children) below the target, calling the copy hooks. A source whose
        /// name an object of its type below the target's device (or in the store) has already is a conflict, which
        /// the copy's conflict resolver decides: skipped, the existing object replaced, or (else) the copy renamed.
        /// </summary>
        public ICoreObject[] CopyObjects(CopyParams copyParams)
        {
            if (!CanCopyObjects(copyParams)) { throw new InvalidOperationException("The objects cannot be copied to " + copyParams.Target); }
            ICoreObject scope = copyParams.Target.GetTarget();
            var conflicts = new ConflictObjectInfoCollection();
            foreach (ICoreObject source in copyParams.Sources)
            {
                object name = ((CoreObject)source).Attributes.Get("Name");
                ICoreObject existing = Objects.FirstOrDefault(o => o.IsTypeOf(source.GetObjectType()) && (scope == null || o.GetTarget() == scope) && Equals(((CoreObject)o).Attributes.Get("Name"), name));
                if (existing != null) { conflicts.Add(new ConflictObjectInfo(source, existing)); }
            }
            if (copyParams.ConflictResolver != null) { copyParams.ConflictResolver.Resolve(conflicts); }
            var copies = new List<ICoreObject>();
            foreach (ICoreObject source in copyParams.Sources)
            {
                ConflictObjectInfo conflict = conflicts.FirstOrDefault(c => c.Source == source);
                ConflictResolution resolution = conflict == null ? ConflictResolution.NotDefined : conflict.ConflictResolution;
                if (resolution == ConflictResolution.Skip) { continue; }
                if (resolution == ConflictResolution.Replace && conflict.Existing != source) { conflict.Existing.Delete(); }
                CoreObject copy = ((CoreObject)source).CopyTo((CoreObject)copyParams.Target);
                if (conflict != null && (resolution != ConflictResolution.Replace || conflict.Existing == source))
                {
                    new NameService.CoreNameService().SetUniqueValue(copy, typeof(ICoreAttributes).FullName + ".Name", copy.Attributes.Get("Name"), false, NameService.TRefBehaviour.AnyThrow);
                }
                copies.Add(copy);
            }
            return copies.ToArray();
        }
        public EnvironmentType EnvironmentType { get; private set; }
        public ICorePersistence Persistence { get; private set; }
        public ICoreObject EnvironmentRootObject { get; set; }

        /// <summary>
        /// Finds the business logic factory of a service id (the host loads it as a DLC of the
        /// store's working context); set by whoever opens the store.
        /// </summary>
        public Func<string, IBusinessLogicObjectFactory> BusinessLogicFactoryResolver { get; set; }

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

        public ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent) { return CreateInstance(typeInfo, parent, null); }

        public ICoreObject CreateInstance(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams)
        {
            return Create(typeInfo, parent, createParams, false, null);
        }

        public ICoreObject CreatePrototype(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams)
        {
            return Create(typeInfo, parent, createParams, false, null);
        }

        public ICoreObject CreateTextualReference(string name, ICoreObject parent, IObjectTypeInfo typeInfo)
        {
            return CreateTextualReference(name, parent, typeInfo, null);
        }

        public ICoreObject CreateTextualReference(string name, ICoreObject parent, IObjectTypeInfo typeInfo, string subType)
        {
            CoreObject tref = Create(typeInfo ?? m_meta.TextualReferenceType, parent, new CreateParams { Name = name }, true, subType);
            return tref;
        }

        internal CoreObject Create(IObjectTypeInfo typeInfo, ICoreObject parent, ICreateParams createParams, bool isTRef, string subType, bool copied = false)
        {
            if (typeInfo == null) { throw new ArgumentNullException("typeInfo"); }
            var created = typeInfo.IsTypeOf(MetaSystem.CoreTextTypeName) ? new CoreTextObject(this, (ObjectTypeInfo)typeInfo) : new CoreObject(this, (ObjectTypeInfo)typeInfo, isTRef);
            m_objects.Add(created.Id, created);
            created.IsCreating = true;
            var full = createParams as CreateParams;
            if (full != null && full.Subtype != null) { subType = full.Subtype; }
            if (subType != null) { created.Attributes.Set("Subtype", subType); }
            if (createParams != null && createParams.Name != null) { created.Attributes.Set("Name", createParams.Name); }
            if (full != null) { created.IsTransient = full.Transient; }
            if (full != null && full.Initializer != null)
            {
                foreach (var initial in full.FlatInitializer()) { created.Attributes.Set(initial.Key.Substring(initial.Key.LastIndexOf('.') + 1), initial.Value); }
            }
            if (parent != null) { created.SetParent((CoreObject)parent); }
            if (full != null && full.MakeUnique) { NameService.CoreNameService.MakeNameUnique(created); }
            created.CreateBusinessLogic();
            foreach (IInitializeHook hook in created.Hooks<IInitializeHook>()) { hook.OnInitialize(created, new InitializeParams(createParams)); }
            created.IsCreating = false;
            RaiseManagerEvent(created, e => e.RaiseCreated(new ObjectCreatedEventArgs(created, copied)));
            if (parent != null) { StoreCollection.OnStoreChanged(this, (CoreObject)parent, "Children", new CoreObjectCollectionEventArgs(created, CollectionEventReason.ObjectAdded)); }
            StoreCollection.OnStoreChanged(this, null, null, new CoreObjectCollectionEventArgs(created, CollectionEventReason.ObjectAdded));
            CloseTextualReferences(created);
            created.RecordUndo(true);
            return created;
        }

        internal void Remove(CoreObject deleted)
        {
            RaiseManagerEvent(deleted, e => e.RaiseDeleted(new CoreObjectEventArgs(deleted)));
            m_objects.Remove(deleted.Id);
        }

        /// <summary>Raises an event of an object to the manager events of its types and to the collections holding it.</summary>
        internal void RaiseManagerEvent(CoreObject source, Action<CoreObjectManagerEvents> raise)
        {
            foreach (var pair in m_managerEvents.ToArray())
            {
                if (source.IsTypeOf(pair.Key)) { raise(pair.Value); }
            }
            StoreCollection.OnObjectEvent(source, raise);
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

        public IQueryEnumerator GetQueryEnumerator(IQueryExpression query)
        {
            return new QueryEnumerator(query.Evaluate(Objects).ToList());
        }

        public IQueryExpression CreateObjectQuery(ObjectReferenceExpression selection, Iterator[] iterators, FilterCondition filter, SortCondition sort)
        {
            return new QueryExpression(selection, iterators, filter, sort);
        }

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query) { return GetCoreObjectCollection(query, CollectionFlag.None, true); }

        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags) { return GetCoreObjectCollection(query, flags, true); }

        /// <summary>A collection of flag None is not dynamic: it holds what the query matched when it was made (members deleted since stay in it); any other flag follows the store.</summary>
        public ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flags, bool loadAll)
        {
            if (flags == CollectionFlag.None) { ICoreObject[] matched = query.Evaluate(Objects).ToArray(); return new StoreCollection(this, null, null, null, () => matched); }
            return new StoreCollection(this, null, null, null, () => query.Evaluate(Objects));
        }

        public void MoveObjects(ICoreObject[] objects, ICoreObject newParent)
        {
            foreach (CoreObject moved in objects)
            {
                var oldParent = moved.GetParent() as CoreObject;
                foreach (IMovingHook hook in moved.Hooks<IMovingHook>()) { hook.OnMoving(Siemens.Automation.ObjectFrame.Meta.Action.Move, moved, null); }
                StoreCollection.OnStoreMoved(this, moved, () => moved.SetParent((CoreObject)newParent));
                // The children of the old parent lose the object, those of the new one gain it.
                if (oldParent != null) { StoreCollection.OnStoreChanged(this, oldParent, "Children", new CoreObjectCollectionEventArgs(moved, CollectionEventReason.ObjectRemoved)); }
                if (newParent != null) { StoreCollection.OnStoreChanged(this, (CoreObject)newParent, "Children", new CoreObjectCollectionEventArgs(moved, CollectionEventReason.ObjectAdded)); }
                foreach (IMoveHook hook in moved.Hooks<IMoveHook>()) { hook.OnMove(Siemens.Automation.ObjectFrame.Meta.Action.Move, moved, null); }
            }
        }
    }

    /// <summary>Parameters passed to <see cref="IInitializeHook"/>.</summary>
    public interface IInitializeParams
    {
        ICreateParams CreateParams { get; }
        object CustomInitializer { get; }
        IDictionary<string, object> FlatInitializer { get; }
        bool IsAttributeProcessed(string attribute);
        void MarkAttributeProcessed(string attribute);
    }

    internal class InitializeParams : IInitializeParams
    {
        private readonly HashSet<string> m_processed = new HashSet<string>(StringComparer.Ordinal);

        public InitializeParams(ICreateParams createParams) { CreateParams = createParams; }
        public ICreateParams CreateParams { get; private set; }
        public object CustomInitializer { get { var full = CreateParams as CreateParams; return full == null ? null : full.CustomInitializer; } }
        public IDictionary<string, object> FlatInitializer { get { var full = CreateParams as CreateParams; return full == null ? null : full.FlatInitializer(); } }
        public bool IsAttributeProcessed(string attribute) { return m_processed.Contains(attribute); }
        public void MarkAttributeProcessed(string attribute) { m_processed.Add(attribute); }
    }

    /// <summary>One object of the store.</summary>
    public partial class CoreObject : ICoreObject, ICoreObjectEvents, IBusinessLogicConnector
    {
        /// <summary>The relations every object has: its device (target), environment and visible-part owner.</summary>
        public static readonly RelationId Target = new RelationId(-2);
        public static readonly RelationId Environment = new RelationId(-3);
        public static readonly RelationId VisiblePartInverse = new RelationId(-4);

        private readonly CoreContext m_context;
        private readonly ObjectTypeInfo m_type;

        internal CoreContext Store { get { return m_context; } }
        private readonly Dictionary<string, List<CoreObject>> m_links = new Dictionary<string, List<CoreObject>>(StringComparer.Ordinal);
        private readonly Dictionary<string, object> m_typedSets = new Dictionary<string, object>(StringComparer.Ordinal);
        private readonly Dictionary<string, IBusinessLogicObject> m_businessLogics = new Dictionary<string, IBusinessLogicObject>(StringComparer.Ordinal);
        private readonly List<ICoreHook> m_factoryHooks = new List<ICoreHook>();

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
        public bool IsTransient { get; internal set; }
        public bool IsReadOnly { get { return Persistence != null && Persistence.IsReadOnly; } }
        public Guid Guid { get; } = Guid.NewGuid();

        /// <summary>The device the object lives in: the Target core attribute, else the parent's.</summary>
        public ICoreObject GetTarget()
        {
            for (ICoreObject o = this; o != null; o = o.GetParent())
            {
                var target = ((CoreObject)o).Attributes.Get("Target") as ICoreObject;
                if (target != null) { return target; }
            }
            return null;
        }

        public T AccessService<T>() where T : class { return GetService(typeof(T)) as T; }

        public event ObjectChangedEventHandler ObjectChangedEvent;
        public event CoreObjectEventHandler ObjectDeletedEvent;

        /// <summary>
        /// Creates the business logic objects the object's type declares; a factory that offers an object
        /// changed hook through its services makes none and is joined as that hook instead.
        /// </summary>
        internal void CreateBusinessLogic()
        {
            var resolver = m_context.BusinessLogicFactoryResolver;
            foreach (string serviceId in m_type.BusinessLogicServiceIds)
            {
                var provider = (resolver == null ? null : resolver(serviceId)) as IServiceProvider;
                var hook = provider == null ? null : provider.GetService(typeof(IObjectChangedHook)) as IObjectChangedHook;
                if (hook != null) { m_factoryHooks.Add(hook); } else { GetBusinessLogic(serviceId); }
            }
        }

        public bool HasBusinessLogic(string serviceId)
        {
            lock (m_businessLogics) { return m_businessLogics.ContainsKey(serviceId); }
        }

        /// <summary>The object's business logic of a factory, created by that factory on first use.</summary>
        public IBusinessLogicObject GetBusinessLogic(string serviceId)
        {
            IBusinessLogicObject businessLogic;
            lock (m_businessLogics)
            {
                if (m_businessLogics.TryGetValue(serviceId, out businessLogic)) { return businessLogic; }
            }
            var resolver = m_context.BusinessLogicFactoryResolver;
            IBusinessLogicObjectFactory factory = resolver == null ? null : resolver(serviceId);
            if (factory == null) { return null; }
            businessLogic = factory.CreateBusinessLogicObject(this, 0);
            if (businessLogic == null) { return null; }
            businessLogic.CoreObject = this;
            lock (m_businessLogics)
            {
                IBusinessLogicObject raced;
                if (m_businessLogics.TryGetValue(serviceId, out raced)) { return raced; }
                m_businessLogics.Add(serviceId, businessLogic);
            }
            return businessLogic;
        }

        internal IEnumerable<T> Hooks<T>() where T : class
        {
            IBusinessLogicObject[] businessLogics;
            lock (m_businessLogics) { businessLogics = m_businessLogics.Values.ToArray(); }
            foreach (T hook in businessLogics.OfType<T>()) { yield return hook; }
            foreach (T hook in m_factoryHooks.OfType<T>()) { yield return hook; }
            foreach (T global in m_context.GlobalHooks.OfType<T>()) { yield return global; }
        }

        /// <summary>The services this thread is asking the business logic objects for, per object.</summary>
        [ThreadStatic]
        private static HashSet<Tuple<CoreObject, Type>> s_asking;

        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this)) { return this; }
            if (serviceType == typeof(ITextualReference)) { return IsTRef ? new TextualReference(this) : null; }
            IBusinessLogicObject[] businessLogics;
            lock (m_businessLogics) { businessLogics = m_businessLogics.Values.ToArray(); }
            // A business logic object may hand a service it does not know back to its object: that
            // question is already being asked, so it is not asked again.
            var asking = Tuple.Create(this, serviceType);
            if (s_asking == null) { s_asking = new HashSet<Tuple<CoreObject, Type>>(); }
            if (s_asking.Add(asking))
            {
                try
                {
                    foreach (IBusinessLogicObject businessLogic in businessLogics)
                    {
                        if (serviceType.IsInstanceOfType(businessLogic)) { return businessLogic; }
                        var provider = businessLogic as IServiceProvider;
                        object service = provider == null ? null : provider.GetService(serviceType);
                        if (service != null) { return service; }
                    }
                }
                finally { s_asking.Remove(asking); }
            }
            return m_context.GetService(serviceType);
        }

        public IObjectTypeInfo GetObjectType() { return m_type; }

        public object GetAttributeSet(Type attributeSetType) { return GetAttributeSet(attributeSetType, true); }

        public IAttributeSet GetAttributeSet(Type attributeSetType, bool throwOnError)
        {
            if (attributeSetType == null) { throw new ArgumentNullException("attributeSetType"); }
            return (IAttributeSet)GetAttributeSet(attributeSetType.FullName, throwOnError, attributeSetType);
        }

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
            // A set first asked for by name is generic; asked for by an interface later, it is served typed.
            if (!m_typedSets.TryGetValue(name, out set) || (type != null && !type.IsInstanceOfType(set)))
            {
                set = AttributeSetProxy.Create(this, info, type ?? info.InterfaceType);
                m_typedSets[name] = set;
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

        internal List<CoreObject> Links(string relationName)
        {
            // Links are kept under the relation's name, whether it is given by its name or its full name.
            IRelationInfo relation = m_type.GetRelation(relationName);
            if (relation != null) { relationName = relation.Name; }
            List<CoreObject> list;
            if (!m_links.TryGetValue(relationName, out list))
            {
                list = new List<CoreObject>();
                m_links.Add(relationName, list);
            }
            return list;
        }

        private string RelationName(RelationId relationId) { return m_context.MetaSystem.RelationName(relationId); }

        private IEnumerable<ICoreObject> Linked(string relationName)
        {
            if (relationName == "Children" || relationName == m_type.ChildrenRelation)
            {
                return m_context.Objects.Where(o => o.GetParent() == this);
            }
            if (relationName == "Target") { var target = GetTarget(); return target == null ? new ICoreObject[0] : new[] { target }; }
            if (relationName == "Environment") { return m_context.EnvironmentRootObject == null ? new ICoreObject[0] : new[] { m_context.EnvironmentRootObject }; }
            if (relationName == HmiHostTypes.ExpandoReferencesInverse)
            {
                return m_context.Objects.Cast<CoreObject>().Where(o => o != this && o.Attributes.Names.Any(n => n != "Parent" && n != "Target" && o.Attributes.Get(n) == this));
            }
            IRelationInfo relation = m_type.GetRelation(relationName);
            if (relation != null && relation.TargetType != null && (relation.Role & RelationRole.OwnerChildren) != 0)
            {
                // A composition holds the children of its target type, and what was linked into it.
                return m_context.Objects.Where(o => o.GetParent() == this && o.IsTypeOf(relation.TargetType)).Concat(Links(relationName).Where(o => !o.IsDeleted)).Distinct();
            }
            return Links(relationName).Where(o => !o.IsDeleted);
        }

        public ICoreObjectCollection GetLinkedObjects(string relationName) { return GetLinkedObjects(relationName, GetLinkedObjectsFlags.None); }

        public ICoreObjectCollection GetLinkedObjects(string relationName, GetLinkedObjectsFlags flags)
        {
            if (m_type.GetRelation(relationName) == null) { throw new ArgumentException("Type " + m_type.FullName + " has no relation " + relationName); }
            return new StoreLinkCollection(m_context, this, relationName, () => Linked(relationName));
        }

        public ICoreObjectCollection GetLinkedObjects(RelationId relationId) { return GetLinkedObjects(RelationName(relationId)); }

        public ICoreObjectCollection GetLinkedObjects(RelationId relationId, GetLinkedObjectsFlags flags) { return GetLinkedObjects(RelationName(relationId), flags); }

        public ICoreObjectCollection GetLinkedObjects(RelationId relationId, IObjectTypeInfo restrictionTypeInfo, GetLinkedObjectsFlags flags)
        {
            string relationName = RelationName(relationId);
            if (m_type.GetRelation(relationName) == null) { throw new ArgumentException("Type " + m_type.FullName + " has no relation " + relationName); }
            return new StoreLinkCollection(m_context, this, relationName, () => Linked(relationName).Where(o => restrictionTypeInfo == null || o.IsTypeOf(restrictionTypeInfo)));
        }

        public ICoreObjectCollection TryGetLinkedObjects(string relationName, GetLinkedObjectsFlags flags)
        {
            return m_type.GetRelation(relationName) == null ? null : new StoreLinkCollection(m_context, this, relationName, () => Linked(relationName));
        }

        public ICoreObjectCollection TryGetLinkedObjects(string relationName, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags)
        {
            if (m_type.GetRelation(relationName) == null) { return null; }
            return new StoreLinkCollection(m_context, this, relationName, () => Linked(relationName).Where(o => restrictionTypeInfos == null || restrictionTypeInfos.Any(o.IsTypeOf)));
        }

        public ICoreObjectCollection TryGetLinkedObjects(RelationId relationId, IObjectTypeInfo[] restrictionTypeInfos, GetLinkedObjectsFlags flags)
        {
            return TryGetLinkedObjects(RelationName(relationId), restrictionTypeInfos, flags);
        }

        public ICoreObject GetLinkedObject(string relationName) { return GetLinkedObject(relationName, GetLinkedObjectsFlags.None); }

        public ICoreObject GetLinkedObject(RelationId relationId) { return GetLinkedObject(RelationName(relationId), GetLinkedObjectsFlags.None); }

        public ICoreObject GetLinkedObject(string relationName, GetLinkedObjectsFlags flags)
        {
            if (m_type.GetRelation(relationName) == null) { throw new ArgumentException("Type " + m_type.FullName + " has no relation " + relationName); }
            return Linked(relationName).FirstOrDefault();
        }

        public ICoreObject GetLinkedObject(RelationId relationId, GetLinkedObjectsFlags flags) { return GetLinkedObject(RelationName(relationId), flags); }

        /// <summary>Links the target; gives its position in the relation.</summary>
        public int AddLink(string relationName, ICoreObject target)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            ChangeLink(relationName, (CoreObject)target, true);
            return Links(relationName).IndexOf((CoreObject)target);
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
            relationName = relation.Name;
            var args = new LinkChangingEventArgs(this, relation, target, add);
            foreach (ILinkChangingHook hook in Hooks<ILinkChangingHook>()) { hook.OnLinkChanging(this, args); }
            List<CoreObject> links = Links(relationName);
            if (add) { if (!links.Contains(target)) { links.Add(target); } } else { links.Remove(target); }
            var collectionArgs = new CoreObjectCollectionEventArgs(target, add ? CollectionEventReason.ObjectAdded : CollectionEventReason.ObjectRemoved);
            StoreCollection.OnStoreChanged(m_context, this, relationName, collectionArgs);
            m_context.RaiseManagerEvent(this, add ? (Action<CoreObjectManagerEvents>)(e => e.RaiseLinkCreated(new CoreObjectEventArgs(this))) : e => e.RaiseLinkDeleted(new CoreObjectEventArgs(this)));
            var notifications = m_context.GetService(typeof(INotificationService)) as NotificationService;
            if (notifications != null)
            {
                var changes = new ModelChanges();
                changes.Add(Id, null, relationName, target);
                notifications.Notify(this, add ? ModelChangeTypes.LinkChanged : ModelChangeTypes.LinkDeleted, changes);
            }
        }

        public ICoreObjectCollection BackReferences()
        {
            return new StoreCollection(m_context, null, null, null, () => m_context.Objects.Cast<CoreObject>().Where(o => o.m_links.Values.Any(l => l.Contains(this))));
        }

        public ICoreObjectCollection ForwardReferences(BackReferenceParams parameters)
        {
            return new StoreCollection(m_context, null, null, null, () => m_links.Values.SelectMany(l => l).Where(o => !o.IsDeleted).Distinct());
        }

        public bool IsTypeOf(Type type) { return type != null && m_type.IsTypeOf(type.FullName); }

        public bool IsTypeOf(IObjectTypeInfo typeInfo) { return typeInfo != null && m_type.IsTypeOf(typeInfo.FullName); }

        public bool IsTypeOf(string typeFullName) { return typeFullName != null && m_type.IsTypeOf(typeFullName); }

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
            m_context.Remove(this);
            IsDeleted = true;
            var parent = GetParent() as CoreObject;
            if (parent != null) { StoreCollection.OnStoreChanged(m_context, parent, "Children", new CoreObjectCollectionEventArgs(this, CollectionEventReason.ObjectRemoved)); }
            StoreCollection.OnStoreChanged(m_context, null, null, new CoreObjectCollectionEventArgs(this, CollectionEventReason.ObjectRemoved));
            foreach (IDeleteHook hook in Hooks<IDeleteHook>()) { hook.OnDelete(this, deleteContext); }
            IsDeleting = false;
            RecordUndo(false);
        }

        /// <summary>Everything is in memory: the cluster is the object and what it owns.</summary>
        public ICoreCluster LoadCluster(LoadParams loadParams)
        {
            return new CoreCluster(new ICoreObject[] { this }.Concat(m_context.Objects.Where(o => o != this && o.GetClusterOwner() == this)).ToArray());
        }

        public ICoreCluster LoadExtendedCluster(LoadParams loadParams, IObjectTypeInfo[] extendedObjectTypes)
        {
            return new CoreCluster(LoadCluster(loadParams).Objects.Where(o => o == this || extendedObjectTypes == null || extendedObjectTypes.Any(o.IsTypeOf)).ToArray());
        }

        /// <summary>A copy of this object (attributes, links, children) below a new parent.</summary>
        internal CoreObject CopyTo(CoreObject newParent)
        {
            var copyContext = new CopyContext(newParent, this);
            foreach (var hook in Hooks<ICanCopyHook>())
            {
                if (!hook.OnCanCopy(Siemens.Automation.ObjectFrame.Meta.Action.Copy, this, newParent, copyContext)) { throw new InvalidOperationException("Object " + Id + " may not be copied."); }
            }
            CoreObject copy = m_context.Create(m_type, null, null, IsTRef, null, true);
            foreach (string name in Attributes.Names.Where(n => n != "Parent").ToList()) { copy.Attributes.Set(name, Attributes.Get(name)); }
            foreach (var link in m_links) { copy.Links(link.Key).AddRange(link.Value); }
            copy.SetParent(newParent);
            foreach (CoreObject child in m_context.Objects.Cast<CoreObject>().Where(o => o.GetParent() == this).ToList()) { child.CopyTo(copy); }
            foreach (var hook in Hooks<ICopyHook>()) { hook.OnCopy(Siemens.Automation.ObjectFrame.Meta.Action.Copy, this, copy, copyContext); }
            return copy;
        }

        /// <summary>The meta info of an attribute set of this object's type, by its full name.</summary>
        private IAttributeSetInfo AttributeSetInfoOf(string attributeSet)
        {
            // An attribute stored without a set name (name, parent, comment ...) is one of the core attributes.
            attributeSet = attributeSet ?? typeof(ICoreAttributes).FullName;
            return m_type.AttributeSets.FirstOrDefault(set => set.FullName == attributeSet) ?? m_context.Meta.GetAttributeSet(attributeSet);
        }

        /// <summary>Called by the attribute store before and after a value changes.</summary>
        internal void OnAttributeChanging(string attributeSet, string name, object oldValue, object newValue)
        {
            var args = new ObjectChangingEventArgs(this, AttributeSetInfoOf(attributeSet), name, oldValue, newValue);
            foreach (IObjectChangingHook hook in Hooks<IObjectChangingHook>()) { hook.OnObjectChanging(this, args); }
        }

        internal void OnAttributeChanged(string attributeSet, string name, object oldValue, object newValue)
        {
            if (IsCreating) { return; }
            var args = new ObjectChangedEventArgs(this, AttributeSetInfoOf(attributeSet), name, oldValue, newValue);
            foreach (IObjectChangedHook hook in Hooks<IObjectChangedHook>()) { hook.OnObjectChanged(this, args); }
            foreach (IEventNotification hook in Hooks<IEventNotification>()) { hook.OnChangedEvent(this, args); }
            var handler = ObjectChangedEvent;
            if (handler != null) { handler(this, args); }
            m_context.RaiseManagerEvent(this, e => e.RaiseChanged(args));
        }

        public override string ToString() { return m_type.FullName + " " + Id; }
    }

    /// <summary>A text object: its texts are kept as a CoreTextAttribute in the store.</summary>
    internal class CoreTextObject : CoreObject, ICoreText, ICoreTextDataAccess
    {
        internal CoreTextObject(CoreContext context, ObjectTypeInfo type) : base(context, type, false) { }

        private CoreTextAttribute Value
        {
            get
            {
                var value = Attributes.Get("Text") as CoreTextAttribute;
                if (value == null)
                {
                    // A text starts with the default texts it was created with.
                    value = new CoreTextAttribute { DefaultText = Attributes.Get("DefaultText") as string, DefaultFormattedText = Attributes.Get("FormattedDefaultText") as string };
                    Attributes.Set("Text", value);
                }
                return value;
            }
        }

        public ICoreObject Category { get { return Attributes.Get("Category") as ICoreObject; } set { Attributes.Set("Category", value); } }
        public string Text { get { return Value.DefaultText; } set { Value.DefaultText = value; OnAttributeChanged("ICoreText", "Text", null, value); } }
        public string FormattedDefaultText { get { return Value.DefaultFormattedText; } set { Value.DefaultFormattedText = value; OnAttributeChanged("ICoreText", "FormattedDefaultText", null, value); } }
        public string this[System.Globalization.CultureInfo culture] { get { return Value[culture]; } set { Value[culture] = value; OnAttributeChanged("ICoreText", "Text", null, value); } }
        public IEnumerable<System.Globalization.CultureInfo> GetAllCultures() { return Value.GetAllCultures(); }
        public System.Globalization.CultureInfo DefaultCulture { get { return Value.DefaultCulture; } }
        string ICoreTextDataAccess.DefaultText { get { return Value.DefaultText; } }
        public string GetFormattedText(System.Globalization.CultureInfo culture) { return Value.GetFormattedText(culture); }
        public void SetFormattedText(System.Globalization.CultureInfo culture, string formattedText) { Value.SetFormattedText(culture, formattedText); OnAttributeChanged("ICoreText", "FormattedText", null, formattedText); }
    }

    /// <summary>A textual reference: an object that stands for one of its type that is named but not yet found.</summary>
    public interface ITextualReference
    {
        IObjectTypeInfo SubstituteObjectType { get; }
        string SubstituteObjectSubType { get; }
    }

    internal class TextualReference : ITextualReference
    {
        private readonly CoreObject m_tref;
        public TextualReference(CoreObject tref) { m_tref = tref; }
        public IObjectTypeInfo SubstituteObjectType { get { return m_tref.GetObjectType(); } }
        public string SubstituteObjectSubType { get { return m_tref.Attributes.Get("Subtype") as string; } }
    }

    internal class CopyContext : ICopyContext
    {
        private readonly ICoreObject m_source;
        public CopyContext(ICoreObject targetParent, ICoreObject source) { TargetParent = targetParent; m_source = source; }
        public ICoreObject TargetParent { get; private set; }
        public bool IsSourceObject(ICoreObject coreObject) { return coreObject == m_source; }
    }

    internal class DeleteContext : IDeleteContext
    {
        public DeleteContext(ICoreObject root) { RootObject = root; }
        public ICoreObject RootObject { get; private set; }
        // This store has no user interface, so no delete comes from a UI update command.
        public bool IsCalledFromUpdateUICommand() { return false; }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The host type of the object that holds the prototypes of a project.</summary>
    public static class PrototypeHolder
    {
        public const string FullName = "Siemens.Automation.ObjectFrame.PrototypeHolder";

        /// <summary>The id the meta system gives the type (ids follow from type names).</summary>
        public static readonly int TypeId = Meta.MetaSystem.TypeIdOf(FullName);
    }

    /// <summary>The host type of the targets (devices) of a project, and its relation to their text categories.</summary>
    public static class CoreTarget
    {
        public const string FullName = "Siemens.Automation.ObjectFrame.CoreTarget";
        public static readonly int TypeId = Meta.MetaSystem.TypeIdOf(FullName);
        public static readonly RelationId TextCategories = Meta.MetaSystem.RelationIdOf(FullName + ".TextCategories");
    }

    /// <summary>The host type of the data containers of a project, and its relation to their categories.</summary>
    public static class CoreDataContainer
    {
        public const string FullName = "Siemens.Automation.ObjectFrame.CoreDataContainer";
        public static readonly int TypeId = Meta.MetaSystem.TypeIdOf(FullName);
        public static readonly RelationId Categories = Meta.MetaSystem.RelationIdOf(FullName + ".Categories");
    }

    /// <summary>The host type that holds prototype holders, and its relation to them.</summary>
    public static class PrototypeHolderContainer
    {
        /// <summary>The relation from a container to its prototype holders.</summary>
        public const string PrototypeHolder = "PrototypeHolder";
    }
}
