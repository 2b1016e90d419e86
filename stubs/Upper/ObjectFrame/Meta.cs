// Stand-in for the host object model's meta system (Siemens.Automation.ObjectFrame.Meta): object types,
// attribute sets, attributes, relations and constraints. Types are known only from what registers them
// (MetaSystem.RegisterObjectType / RegisterAttributeSet), and the host types the HMI asks for
// (HmiHostTypes); an unknown name has no type. An unset value-type attribute reads as its type's default
// (a bool as false); an attribute has the constraints registered with it (AttributeSetInfo.AddConstraint),
// and one it does not have is null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.ObjectFrame.Meta
{
    public enum Action { None, Copy, Move, Paste, Insert, Delete, Create, DragDrop, Merge, Read, Write }

    public enum DataType { Unknown, Bool, Byte, SByte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Double, Decimal, String, DateTime, Blob, Array, Enum, Guid, CoreText, CoreObject, Structure }

    [Flags]
    public enum RelationRole { None = 0, Referenced = 1, Referencing = 2, ComponentToParent = 4, Target = 8, SubObject = 16, OwnerChildren = 32, Parent = 64, ChildOrFile = 128 }

    public enum Cardinality { One, Many }

    public enum ConstraintType { None, Min, Max, MaxLength, Enumeration, Pattern }

    /// <summary>Who asks for an operation on a related object.</summary>
    public enum Scope { Requestor, Single, RelatedObject }

    /// <summary>What an operation does with a related object.</summary>
    public enum BehaviourOperation { Allowed, Denied, Copy, Deep, Reference, ObjectTypeDependent }

    public interface IOperationInfo
    {
        BehaviourOperation Operation { get; }
    }

    public interface IBehaviourInfo
    {
        IDictionary<Action, IOperationInfo> Operations { get; }
    }

    /// <summary>The operations a type or relation allows; unregistered ones are Allowed.</summary>
    public interface IBehaviourTypeInfo
    {
        IDictionary<Scope, IBehaviourInfo> Behaviours { get; }
        IOperationInfo GetOperation(Scope scope, Action action);
    }

    public class BehaviourTypeInfo : IBehaviourTypeInfo
    {
        private readonly Dictionary<Scope, IBehaviourInfo> m_behaviours = new Dictionary<Scope, IBehaviourInfo>();

        public BehaviourTypeInfo()
        {
            foreach (Scope scope in Enum.GetValues(typeof(Scope))) { m_behaviours[scope] = new BehaviourInfo(); }
        }

        public IDictionary<Scope, IBehaviourInfo> Behaviours { get { return m_behaviours; } }

        public void Set(Scope scope, Action action, BehaviourOperation operation) { ((BehaviourInfo)m_behaviours[scope]).Set(action, operation); }

        public IOperationInfo GetOperation(Scope scope, Action action) { return m_behaviours[scope].Operations[action]; }

        private class BehaviourInfo : IBehaviourInfo
        {
            private readonly Dictionary<Action, IOperationInfo> m_operations = new Dictionary<Action, IOperationInfo>();

            public BehaviourInfo()
            {
                foreach (Action action in Enum.GetValues(typeof(Action))) { m_operations[action] = new OperationInfo(BehaviourOperation.Allowed); }
            }

            public IDictionary<Action, IOperationInfo> Operations { get { return m_operations; } }

            public void Set(Action action, BehaviourOperation operation) { m_operations[action] = new OperationInfo(operation); }
        }

        private class OperationInfo : IOperationInfo
        {
            public OperationInfo(BehaviourOperation operation) { Operation = operation; }
            public BehaviourOperation Operation { get; private set; }
        }
    }

    /// <summary>Infos that collections find by name.</summary>
    public interface INamedInfo
    {
        string Name { get; }
        string FullName { get; }
    }

    /// <summary>A list of infos, also found by name or full name.</summary>
    public class InfoCollection<T> : List<T> where T : class, INamedInfo
    {
        public InfoCollection() { }
        public InfoCollection(IEnumerable<T> items) : base(items) { }

        public T this[string name] { get { int index = GetIndex(name); return index < 0 ? null : this[index]; } }

        public int GetIndex(string name) { return FindIndex(i => i.Name == name || i.FullName == name); }
    }

    public interface IAttributeSetInfoCollection : IEnumerable<IAttributeSetInfo>
    {
        int Count { get; }
        IAttributeSetInfo this[int index] { get; }
        IAttributeSetInfo this[string name] { get; }
    }

    internal class AttributeSetInfoCollection : InfoCollection<IAttributeSetInfo>, IAttributeSetInfoCollection
    {
        public AttributeSetInfoCollection(IEnumerable<IAttributeSetInfo> items) : base(items) { }
    }

    public interface IObjectTypeInfoCollection : IEnumerable<IObjectTypeInfo>
    {
        int Count { get; }
        IObjectTypeInfo this[int index] { get; }
    }

    internal class ObjectTypeInfoCollection : List<IObjectTypeInfo>, IObjectTypeInfoCollection
    {
        public ObjectTypeInfoCollection(IEnumerable<IObjectTypeInfo> items) : base(items) { }
    }

    /// <summary>The type of an attribute or structure element.</summary>
    public interface IDataTypeInfo
    {
        DataType Type { get; }
        bool IsStructure { get; }
        bool IsCoreObject { get; }
        object CustomDataType { get; }
        IObjectTypeInfo ObjectType { get; }
    }

    public class DataTypeInfo : IDataTypeInfo
    {
        public DataTypeInfo(DataType type) { Type = type; }
        public DataType Type { get; private set; }
        public bool IsStructure { get { return Type == DataType.Structure; } }
        public bool IsCoreObject { get { return Type == DataType.CoreObject || Type == DataType.CoreText; } }
        public object CustomDataType { get; set; }
        public IObjectTypeInfo ObjectType { get; set; }
    }

    public interface IElementInfo : INamedInfo
    {
        IDataTypeInfo DataType { get; }
        IConstraintInfoCollection Constraints { get; }
    }

    public interface IStructureInfo
    {
        InfoCollection<IElementInfo> Elements { get; }
    }

    /// <summary>Id of a relation in the meta system.</summary>
    [Serializable]
    public struct RelationId : IEquatable<RelationId>
    {
        private readonly int m_value;
        public RelationId(int value) { m_value = value; }
        public int Value { get { return m_value; } }
        public static readonly RelationId Null = new RelationId(0);
        /// <summary>Relation ids are numbers; the code passes them as ints too.</summary>
        public static implicit operator RelationId(int value) { return new RelationId(value); }
        public bool Equals(RelationId other) { return m_value == other.m_value; }
        public override bool Equals(object obj) { return obj is RelationId && Equals((RelationId)obj); }
        public override int GetHashCode() { return m_value; }
        public static bool operator ==(RelationId a, RelationId b) { return a.m_value == b.m_value; }
        public static bool operator !=(RelationId a, RelationId b) { return a.m_value != b.m_value; }
        public override string ToString() { return m_value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public interface IMetaInfo
    {
        IObjectTypeInfo GetObjectType(string fullName);
        IObjectTypeInfo GetObjectType(int typeId);
        IAttributeSetInfo GetAttributeSet(string fullName);
        IRelationInfo GetRelation(string fullName);
    }

    public interface IObjectTypeInfo : INamedInfo
    {
        int Id { get; }
        IObjectTypeInfo BaseType { get; }
        IObjectTypeInfoCollection DirectBaseTypes { get; }
        IAttributeSetInfoCollection AttributeSets { get; }
        InfoCollection<IRelationInfo> Relations { get; }
        IBehaviourTypeInfo BehaviourType { get; }
        IMetaInfo MetaInfo { get; }
        bool DefinesCluster { get; }
        bool IsTypeOf(IObjectTypeInfo other);
        bool IsTypeOf(string fullName);
        bool IsTypeOf(Type type);
        bool CanDeepLinkTo(IObjectTypeInfo target);
        IRelationInfo GetRelation(string name);
        IRelationInfo GetBestMatchingRelation(IObjectTypeInfo targetType, RelationRole role);
    }

    public interface IAttributeSetInfo : INamedInfo
    {
        bool IsExpando { get; }
        InfoCollection<IAttributeInfo> Attributes { get; }
    }

    public interface IAttributeInfo : INamedInfo
    {
        IDataTypeInfo DataType { get; }
        Type Type { get; }
        IAttributeSetInfo AttributeSet { get; }
        bool IsWritable { get; }
        object DefaultValue { get; }
        IConstraintInfoCollection Constraints { get; }
        IList<IRelationInfo> Relations { get; }
        IRelationInfo GetRelationTo(IObjectTypeInfo target);
    }

    public interface IRelationInfo : INamedInfo
    {
        RelationId Id { get; }
        IObjectTypeInfo TargetType { get; }
        IAttributeInfo Attribute { get; }
        IBehaviourTypeInfo BehaviourType { get; }
        bool IsDynamic { get; }
        bool IsAbstract { get; }
        IRelationInfo Inverse { get; }
        Cardinality Cardinality { get; }
        RelationRole Role { get; }
        bool IsParent { get; }
        bool IsDeep { get; }
    }

    public interface IConstraintInfo
    {
        string Name { get; }
        ConstraintType ConstraintType { get; }
        /// <summary>The constraint's value as the meta text gives it (a number for Min, Max and Length).</summary>
        string Value { get; }
    }

    public interface IConstraintInfoCollection : IEnumerable<IConstraintInfo>
    {
        IConstraintInfo this[string name] { get; }
        IConstraintInfo this[int index] { get; }
        int Count { get; }
        bool ContainsKey(string name);
        bool TryGetValue(string name, out IConstraintInfo constraint);
        int GetIndex(string name);
    }

    /// <summary>The types registered with one store.</summary>
    public class MetaSystem : IMetaInfo
    {
        private readonly Dictionary<string, ObjectTypeInfo> m_types = new Dictionary<string, ObjectTypeInfo>(StringComparer.Ordinal);
        private readonly Dictionary<string, AttributeSetInfo> m_sets = new Dictionary<string, AttributeSetInfo>(StringComparer.Ordinal);
        private readonly List<RelationInfo> m_relations = new List<RelationInfo>();

        public MetaSystem()
        {
            RegisterAttributeSet(typeof(ICoreAttributes));
            RegisterAttributeSet(typeof(IAdditionalAttributes).FullName, true);
            RegisterAttributeSet(typeof(ICoreExpandoAttributes).FullName, true);
            RegisterAttributeSet(typeof(IDynamicAttributes).FullName, true);
            RegisterAttributeSet(typeof(ICoreTextCategory));
            RegisterObjectType(CoreTextTypeName, null);
            TextualReferenceType = (ObjectTypeInfo)RegisterObjectType("Siemens.Automation.ObjectFrame.TextualReference", null);
            HmiHostTypes.Register(this);
        }

        internal ObjectTypeInfo TextualReferenceType { get; private set; }

        /// <summary>The type of text objects; objects of it (and derived types) are ICoreText.</summary>
        public const string CoreTextTypeName = "Siemens.Automation.ObjectFrame.CoreText";

        /// <summary>Registers an attribute set; an open set takes any attribute name.</summary>
        public IAttributeSetInfo RegisterAttributeSet(string fullName, bool isOpen, params string[] attributeNames)
        {
            var info = new AttributeSetInfo(fullName, isOpen, attributeNames) { MetaSystem = this };
            m_sets[fullName] = info;
            return info;
        }

        /// <summary>Registers an attribute set described by an interface: its properties are the attributes (those without a setter read-only).</summary>
        public IAttributeSetInfo RegisterAttributeSet(Type attributeSetInterface)
        {
            var info = (AttributeSetInfo)RegisterAttributeSet(attributeSetInterface.FullName, false, attributeSetInterface.GetProperties().Select(p => p.Name).ToArray());
            info.InterfaceType = attributeSetInterface;
            foreach (var property in attributeSetInterface.GetProperties().Where(p => !p.CanWrite)) { info.SetWritable(property.Name, false); }
            // An attribute of a value type reads its type's default (a bool false) before anything is stored, as the typed set reads it.
            foreach (var property in attributeSetInterface.GetProperties().Where(p => p.PropertyType.IsValueType)) { info.SetDefault(property.Name, Activator.CreateInstance(property.PropertyType)); }
            return info;
        }

        /// <summary>Registers an object type; it has the core, additional and expando sets and the given ones (the dynamic set only where given).</summary>
        public IObjectTypeInfo RegisterObjectType(string fullName, IObjectTypeInfo baseType, params string[] attributeSets)
        {
            var info = new ObjectTypeInfo(this, fullName, TypeIdOf(fullName), (ObjectTypeInfo)baseType);
            foreach (string set in new[] { typeof(ICoreAttributes).FullName, typeof(IAdditionalAttributes).FullName, typeof(ICoreExpandoAttributes).FullName }.Concat(attributeSets))
            {
                AttributeSetInfo setInfo;
                if (!m_sets.TryGetValue(set, out setInfo)) { throw new ArgumentException("Unknown attribute set " + set); }
                info.OwnSets.Add(setInfo);
            }
            m_types[fullName] = info;
            return info;
        }

        /// <summary>The id of a type: a stable hash of its full name, so it is known before the type is registered.</summary>
        public static int TypeIdOf(string fullName)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in fullName) { hash = (hash ^ c) * 16777619; }
                return (int)(hash & 0x7FFFFFFF);
            }
        }

        /// <summary>The id of a relation: a stable hash of its full name (type full name, '.', relation name), so it is known before the relation is registered.</summary>
        public static RelationId RelationIdOf(string fullName)
        {
            return new RelationId(TypeIdOf(fullName));
        }

        /// <summary>Registers a relation from one type to another.</summary>
        public IRelationInfo RegisterRelation(IObjectTypeInfo source, string name, IObjectTypeInfo target, Cardinality cardinality, RelationRole role)
        {
            var relation = new RelationInfo(RelationIdOf(source.FullName + "." + name), name, source.FullName + "." + name, target, cardinality, role);
            m_relations.Add(relation);
            ((ObjectTypeInfo)source).OwnRelations.Add(relation);
            return relation;
        }

        public IObjectTypeInfo GetObjectType(string fullName)
        {
            ObjectTypeInfo info;
            return fullName != null && m_types.TryGetValue(fullName, out info) ? info : null;
        }

        public IObjectTypeInfo GetObjectType(int typeId)
        {
            return m_types.Values.FirstOrDefault(t => t.Id == typeId);
        }

        public IAttributeSetInfo GetAttributeSet(string fullName)
        {
            AttributeSetInfo info;
            return fullName != null && m_sets.TryGetValue(fullName, out info) ? info : null;
        }

        public IRelationInfo GetRelation(string fullName)
        {
            return m_relations.FirstOrDefault(r => r.FullName == fullName || r.Name == fullName);
        }

        /// <summary>The relations registered with the store.</summary>
        internal IEnumerable<RelationInfo> Relations { get { return m_relations; } }

        internal string RelationName(RelationId id)
        {
            if (id == RelationInfo.Children.Id) { return RelationInfo.Children.Name; }
            if (id == CoreObject.Target) { return "Target"; }
            if (id == CoreObject.Environment) { return "Environment"; }
            if (id == CoreObject.VisiblePartInverse) { return "VisiblePartInverse"; }
            RelationInfo relation = m_relations.FirstOrDefault(r => r.Id == id);
            if (relation == null) { throw new ArgumentException("Unknown relation " + id); }
            return relation.Name;
        }
    }

    public class ObjectTypeInfo : IObjectTypeInfo
    {
        private readonly MetaSystem m_meta;

        internal ObjectTypeInfo(MetaSystem meta, string fullName, int id, ObjectTypeInfo baseType)
        {
            m_meta = meta;
            FullName = fullName;
            Id = id;
            BaseType = baseType;
        }

        internal List<AttributeSetInfo> OwnSets { get; } = new List<AttributeSetInfo>();
        private readonly List<string> m_ownBusinessLogicServiceIds = new List<string>();

        /// <summary>Declares the factory (by DLC service id) that makes a business logic object for each object of the type.</summary>
        public void AddBusinessLogic(string serviceId) { m_ownBusinessLogicServiceIds.Add(serviceId); }

        /// <summary>The business logic factories of the type and its base types.</summary>
        public IEnumerable<string> BusinessLogicServiceIds
        {
            get { return (BaseType == null ? Enumerable.Empty<string>() : BaseType.BusinessLogicServiceIds).Concat(m_ownBusinessLogicServiceIds).Distinct(); }
        }
        internal List<RelationInfo> OwnRelations { get; } = new List<RelationInfo>();

        public string FullName { get; private set; }
        public string Name { get { return FullName.Substring(FullName.LastIndexOf('.') + 1); } }
        public int Id { get; private set; }
        public ObjectTypeInfo BaseType { get; private set; }
        IObjectTypeInfo IObjectTypeInfo.BaseType { get { return BaseType; } }
        public IBehaviourTypeInfo BehaviourType { get; } = new BehaviourTypeInfo();
        public bool IsClusterOwner { get; set; }
        public bool DefinesCluster { get { return IsClusterOwner; } }
        public IMetaInfo MetaInfo { get { return m_meta; } }

        public IObjectTypeInfoCollection DirectBaseTypes { get { return new ObjectTypeInfoCollection(BaseType == null ? new IObjectTypeInfo[0] : new IObjectTypeInfo[] { BaseType }); } }
        public string ChildrenRelation { get; set; }

        public IAttributeSetInfoCollection AttributeSets
        {
            get { return new AttributeSetInfoCollection(OwnSets.Cast<IAttributeSetInfo>().Concat(BaseType == null ? Enumerable.Empty<IAttributeSetInfo>() : BaseType.AttributeSets).Distinct()); }
        }

        public InfoCollection<IRelationInfo> Relations
        {
            get { return new InfoCollection<IRelationInfo>(OwnRelations.Cast<IRelationInfo>().Concat(BaseType == null ? Enumerable.Empty<IRelationInfo>() : BaseType.Relations)); }
        }

        internal AttributeSetInfo FindAttributeSet(string fullName) { return AttributeSets.Cast<AttributeSetInfo>().FirstOrDefault(s => s.FullName == fullName); }

        public bool IsTypeOf(string fullName)
        {
            for (ObjectTypeInfo t = this; t != null; t = t.BaseType) { if (t.FullName == fullName) { return true; } }
            return false;
        }

        public bool IsTypeOf(IObjectTypeInfo other) { return other != null && IsTypeOf(other.FullName); }

        public bool IsTypeOf(Type type) { return type != null && IsTypeOf(type.FullName); }

        public bool CanDeepLinkTo(IObjectTypeInfo target)
        {
            return Relations.Any(r => r.IsDeep && target != null && target.IsTypeOf(r.TargetType));
        }

        public IRelationInfo GetRelation(string name)
        {
            if (name == "Children") { return RelationInfo.Children; }
            if (name == "Target") { return RelationInfo.Target; }
            if (name == "Environment") { return RelationInfo.Environment; }
            return Relations.FirstOrDefault(r => r.Name == name || r.FullName == name);
        }

        public IRelationInfo GetBestMatchingRelation(IObjectTypeInfo targetType, RelationRole role)
        {
            return Relations.Where(r => (r.Role & role) != 0 && targetType != null && targetType.IsTypeOf(r.TargetType))
                .OrderByDescending(r => Depth(r.TargetType)).FirstOrDefault();
        }

        private static int Depth(IObjectTypeInfo type)
        {
            int depth = 0;
            for (; type != null; type = type.BaseType) { depth++; }
            return depth;
        }

        public override string ToString() { return FullName; }
    }

    public class AttributeSetInfo : IAttributeSetInfo
    {
        public string Name { get { return FullName.Substring(FullName.LastIndexOf('.') + 1); } }
        private readonly Dictionary<string, object> m_defaults = new Dictionary<string, object>(StringComparer.Ordinal);
        private readonly HashSet<string> m_readOnly = new HashSet<string>(StringComparer.Ordinal);
        private readonly Dictionary<string, ConstraintInfoCollection> m_constraints = new Dictionary<string, ConstraintInfoCollection>(StringComparer.Ordinal);

        internal AttributeSetInfo(string fullName, bool isOpen, string[] attributeNames)
        {
            FullName = fullName;
            IsOpen = isOpen;
            AttributeNames = new List<string>(attributeNames ?? new string[0]);
        }

        public string FullName { get; private set; }
        public bool IsOpen { get; private set; }
        public bool IsExpando { get { return IsOpen; } }
        internal List<string> AttributeNames { get; private set; }
        internal Type InterfaceType { get; set; }
        internal MetaSystem MetaSystem { get; set; }

        public InfoCollection<IAttributeInfo> Attributes
        {
            get { return new InfoCollection<IAttributeInfo>(AttributeNames.Select(n => (IAttributeInfo)new AttributeInfo(this, n))); }
        }

        /// <summary>Registers whether an attribute may be written (all may, unless registered otherwise).</summary>
        public void SetWritable(string name, bool writable) { if (writable) { m_readOnly.Remove(name); } else { m_readOnly.Add(name); } }

        internal bool IsWritable(string name) { return !m_readOnly.Contains(name); }

        /// <summary>Sets the value an attribute reads before anything was stored.</summary>
        public void SetDefault(string name, object value) { m_defaults[name] = value; }

        internal object DefaultValue(string name)
        {
            object value;
            return m_defaults.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>Registers a constraint of an attribute under its name (e.g. "Max" of kind Max, value "100"; "Length" of kind MaxLength).</summary>
        public void AddConstraint(string name, string constraintName, ConstraintType constraintType, string value)
        {
            ConstraintInfoCollection constraints;
            if (!m_constraints.TryGetValue(name, out constraints)) { m_constraints[name] = constraints = new ConstraintInfoCollection(); }
            constraints[constraintName] = new ConstraintInfo(constraintName, constraintType, value);
        }

        internal ConstraintInfoCollection ConstraintsOf(string name)
        {
            ConstraintInfoCollection constraints;
            return m_constraints.TryGetValue(name, out constraints) ? constraints : new ConstraintInfoCollection();
        }
    }

    internal class AttributeInfo : IAttributeInfo
    {
        private readonly AttributeSetInfo m_set;

        public AttributeInfo(AttributeSetInfo set, string name)
        {
            m_set = set;
            Name = name;
        }

        public string Name { get; private set; }
        public string FullName { get { return m_set.FullName + "." + Name; } }
        /// <summary>The type of the interface's property where the set was registered from an interface, else that of the default value.</summary>
        public Type Type
        {
            get
            {
                var property = m_set.InterfaceType == null ? null : m_set.InterfaceType.GetProperty(Name);
                object value = m_set.DefaultValue(Name);
                return property != null ? property.PropertyType : (value == null ? typeof(object) : value.GetType());
            }
        }
        public IDataTypeInfo DataType { get { return new DataTypeInfo(DataTypeOf(Type)); } }
        public IAttributeSetInfo AttributeSet { get { return m_set; } }
        public bool IsWritable { get { return m_set.IsWritable(Name); } }
        public object DefaultValue { get { return m_set.DefaultValue(Name); } }
        public IConstraintInfoCollection Constraints { get { return m_set.ConstraintsOf(Name); } }

        /// <summary>The registered relations that hold their targets in this attribute (RelationInfo.Attribute).</summary>
        public IList<IRelationInfo> Relations
        {
            get { return m_set.MetaSystem == null ? new List<IRelationInfo>() : m_set.MetaSystem.Relations.Where(r => r.Attribute != null && r.Attribute.FullName == FullName).Cast<IRelationInfo>().ToList(); }
        }

        /// <summary>The relation of this attribute whose target type the given type is (or derives from).</summary>
        public IRelationInfo GetRelationTo(IObjectTypeInfo target) { return Relations.FirstOrDefault(r => target != null && target.IsTypeOf(r.TargetType)); }

        private static DataType DataTypeOf(Type type)
        {
            DataType dataType;
            return Enum.TryParse(type.Name, out dataType) ? dataType : (type == typeof(bool) ? Meta.DataType.Bool : Meta.DataType.Unknown);
        }
    }

    /// <summary>A constraint registered with an attribute (AttributeSetInfo.AddConstraint).</summary>
    internal class ConstraintInfo : IConstraintInfo
    {
        public ConstraintInfo(string name, ConstraintType constraintType, string value)
        {
            Name = name;
            ConstraintType = constraintType;
            Value = value;
        }

        public string Name { get; private set; }
        public ConstraintType ConstraintType { get; private set; }
        public string Value { get; private set; }
    }

    public class ConstraintInfoCollection : Dictionary<string, IConstraintInfo>, IConstraintInfoCollection
    {
        public int GetIndex(string name) { return Keys.ToList().IndexOf(name); }

        IEnumerator<IConstraintInfo> IEnumerable<IConstraintInfo>.GetEnumerator() { return Values.GetEnumerator(); }

        IConstraintInfo IConstraintInfoCollection.this[int index] { get { return Values.ElementAt(index); } }

        /// <summary>The constraint of that name; null where the attribute has none (as the other info collections answer).</summary>
        IConstraintInfo IConstraintInfoCollection.this[string name] { get { IConstraintInfo constraint; return TryGetValue(name, out constraint) ? constraint : null; } }
    }

    public class RelationInfo : IRelationInfo
    {
        internal static readonly RelationInfo Children = new RelationInfo(new RelationId(-1), "Children", "Children", null, Cardinality.Many, RelationRole.OwnerChildren);
        internal static readonly RelationInfo Target = new RelationInfo(CoreObject.Target, "Target", "Target", null, Cardinality.One, RelationRole.Target);
        internal static readonly RelationInfo Environment = new RelationInfo(CoreObject.Environment, "Environment", "Environment", null, Cardinality.One, RelationRole.Referencing);

        internal RelationInfo(RelationId id, string name, string fullName, IObjectTypeInfo target, Cardinality cardinality, RelationRole role)
        {
            Id = id;
            Name = name;
            FullName = fullName;
            TargetType = target;
            Cardinality = cardinality;
            Role = role;
        }

        public RelationId Id { get; private set; }
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public IObjectTypeInfo TargetType { get; private set; }
        public IRelationInfo Inverse { get; set; }
        public IAttributeInfo Attribute { get; set; }
        public IBehaviourTypeInfo BehaviourType { get; } = new BehaviourTypeInfo();
        public bool IsDynamic { get; set; }
        public bool IsAbstract { get; set; }
        public Cardinality Cardinality { get; private set; }
        public RelationRole Role { get; private set; }
        public bool IsParent { get { return (Role & RelationRole.Parent) != 0; } }
        public bool IsDeep { get; set; }
    }
}
