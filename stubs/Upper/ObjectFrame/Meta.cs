// Stand-in for the host object model's meta system (Siemens.Automation.ObjectFrame.Meta): object types,
// attribute sets, attributes, relations and constraints. Types are known only from what registers them
// (MetaSystem.RegisterObjectType / RegisterAttributeSet); an unknown name has no type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.ObjectFrame.Meta
{
    public enum Action { None, Copy, Move, Paste, Insert, Delete, Create, DragDrop }

    public enum DataType { Unknown, Bool, Int, UInt, Long, Double, String, DateTime, Blob, Array, Reference, Enum, Guid, Text }

    [Flags]
    public enum RelationRole { None = 0, Referenced = 1, Referencing = 2, ComponentToParent = 4, Target = 8, SubObject = 16, OwnerChildren = 32, Parent = 64 }

    public enum Cardinality { One, Many }

    public enum ConstraintType { None, Range, Length, Enumeration, Pattern, Custom }

    /// <summary>Id of a relation in the meta system.</summary>
    [Serializable]
    public struct RelationId : IEquatable<RelationId>
    {
        private readonly int m_value;
        public RelationId(int value) { m_value = value; }
        public int Value { get { return m_value; } }
        public static readonly RelationId Null = new RelationId(0);
        public bool Equals(RelationId other) { return m_value == other.m_value; }
        public override bool Equals(object obj) { return obj is RelationId && Equals((RelationId)obj); }
        public override int GetHashCode() { return m_value; }
        public static bool operator ==(RelationId a, RelationId b) { return a.m_value == b.m_value; }
        public static bool operator !=(RelationId a, RelationId b) { return a.m_value != b.m_value; }
        public override string ToString() { return m_value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public interface IMeta
    {
        IObjectTypeInfo GetObjectType(string fullName);
        IAttributeSetInfo GetAttributeSet(string fullName);
        IRelationInfo GetRelation(string fullName);
    }

    public interface IObjectTypeInfo
    {
        string FullName { get; }
        string Name { get; }
        int Id { get; }
        IObjectTypeInfo BaseType { get; }
        IList<IAttributeSetInfo> AttributeSets { get; }
        IList<IRelationInfo> Relations { get; }
        string BehaviourType { get; }
        bool IsTypeOf(IObjectTypeInfo other);
        bool CanDeepLinkTo(IObjectTypeInfo target);
        IRelationInfo GetRelation(string name);
        IRelationInfo GetBestMatchingRelation(IObjectTypeInfo targetType, RelationRole role);
    }

    public interface IAttributeSetInfo
    {
        string FullName { get; }
        bool IsExpando { get; }
        IList<IAttributeInfo> Attributes { get; }
    }

    public interface IAttributeInfo
    {
        string Name { get; }
        string FullName { get; }
        DataType DataType { get; }
        Type Type { get; }
        IConstraintInfoCollection Constraints { get; }
    }

    public interface IRelationInfo
    {
        RelationId Id { get; }
        string Name { get; }
        string FullName { get; }
        IObjectTypeInfo TargetType { get; }
        IRelationInfo Inverse { get; }
        Cardinality Cardinality { get; }
        RelationRole Role { get; }
        bool IsParent { get; }
        bool IsDeep { get; }
    }

    public interface IConstraintInfo
    {
        string Name { get; }
        ConstraintType Type { get; }
        object Value { get; }
    }

    public interface IConstraintInfoCollection : IEnumerable<KeyValuePair<string, IConstraintInfo>>
    {
        int Count { get; }
        bool ContainsKey(string name);
        bool TryGetValue(string name, out IConstraintInfo constraint);
    }

    /// <summary>The types registered with one store.</summary>
    public class MetaSystem : IMeta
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
            TextualReferenceType = (ObjectTypeInfo)RegisterObjectType("Siemens.Automation.ObjectFrame.TextualReference", null);
        }

        internal ObjectTypeInfo TextualReferenceType { get; private set; }

        /// <summary>Registers an attribute set; an open set takes any attribute name.</summary>
        public IAttributeSetInfo RegisterAttributeSet(string fullName, bool isOpen, params string[] attributeNames)
        {
            var info = new AttributeSetInfo(fullName, isOpen, attributeNames);
            m_sets[fullName] = info;
            return info;
        }

        /// <summary>Registers an attribute set described by an interface: its properties are the attributes.</summary>
        public IAttributeSetInfo RegisterAttributeSet(Type attributeSetInterface)
        {
            var info = (AttributeSetInfo)RegisterAttributeSet(attributeSetInterface.FullName, false, attributeSetInterface.GetProperties().Select(p => p.Name).ToArray());
            info.InterfaceType = attributeSetInterface;
            return info;
        }

        /// <summary>Registers an object type; it has the core, additional, expando and dynamic sets and the given ones.</summary>
        public IObjectTypeInfo RegisterObjectType(string fullName, IObjectTypeInfo baseType, params string[] attributeSets)
        {
            var info = new ObjectTypeInfo(this, fullName, m_types.Count + 1, (ObjectTypeInfo)baseType);
            foreach (string set in new[] { typeof(ICoreAttributes).FullName, typeof(IAdditionalAttributes).FullName, typeof(ICoreExpandoAttributes).FullName, typeof(IDynamicAttributes).FullName }.Concat(attributeSets))
            {
                AttributeSetInfo setInfo;
                if (!m_sets.TryGetValue(set, out setInfo)) { throw new ArgumentException("Unknown attribute set " + set); }
                info.OwnSets.Add(setInfo);
            }
            m_types[fullName] = info;
            return info;
        }

        /// <summary>Registers a relation from one type to another.</summary>
        public IRelationInfo RegisterRelation(IObjectTypeInfo source, string name, IObjectTypeInfo target, Cardinality cardinality, RelationRole role)
        {
            var relation = new RelationInfo(new RelationId(m_relations.Count + 1), name, source.FullName + "." + name, target, cardinality, role);
            m_relations.Add(relation);
            ((ObjectTypeInfo)source).OwnRelations.Add(relation);
            return relation;
        }

        public IObjectTypeInfo GetObjectType(string fullName)
        {
            ObjectTypeInfo info;
            return fullName != null && m_types.TryGetValue(fullName, out info) ? info : null;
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

        internal string RelationName(RelationId id)
        {
            if (id == RelationInfo.Children.Id) { return RelationInfo.Children.Name; }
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
        internal List<RelationInfo> OwnRelations { get; } = new List<RelationInfo>();

        public string FullName { get; private set; }
        public string Name { get { return FullName.Substring(FullName.LastIndexOf('.') + 1); } }
        public int Id { get; private set; }
        public ObjectTypeInfo BaseType { get; private set; }
        IObjectTypeInfo IObjectTypeInfo.BaseType { get { return BaseType; } }
        public string BehaviourType { get; set; }
        public bool IsClusterOwner { get; set; }
        public string ChildrenRelation { get; set; }

        public IList<IAttributeSetInfo> AttributeSets
        {
            get { return OwnSets.Cast<IAttributeSetInfo>().Concat(BaseType == null ? Enumerable.Empty<IAttributeSetInfo>() : BaseType.AttributeSets).Distinct().ToList(); }
        }

        public IList<IRelationInfo> Relations
        {
            get { return OwnRelations.Cast<IRelationInfo>().Concat(BaseType == null ? Enumerable.Empty<IRelationInfo>() : BaseType.Relations).ToList(); }
        }

        internal AttributeSetInfo FindAttributeSet(string fullName) { return AttributeSets.Cast<AttributeSetInfo>().FirstOrDefault(s => s.FullName == fullName); }

        internal bool IsTypeOf(string fullName)
        {
            for (ObjectTypeInfo t = this; t != null; t = t.BaseType) { if (t.FullName == fullName) { return true; } }
            return false;
        }

        public bool IsTypeOf(IObjectTypeInfo other) { return other != null && IsTypeOf(other.FullName); }

        public bool CanDeepLinkTo(IObjectTypeInfo target)
        {
            return Relations.Any(r => r.IsDeep && target != null && target.IsTypeOf(r.TargetType));
        }

        public IRelationInfo GetRelation(string name)
        {
            if (name == "Children") { return RelationInfo.Children; }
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
        private readonly Dictionary<string, object> m_defaults = new Dictionary<string, object>(StringComparer.Ordinal);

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

        public IList<IAttributeInfo> Attributes
        {
            get { return AttributeNames.Select(n => (IAttributeInfo)new AttributeInfo(this, n)).ToList(); }
        }

        /// <summary>Sets the value an attribute reads before anything was stored.</summary>
        public void SetDefault(string name, object value) { m_defaults[name] = value; }

        internal object DefaultValue(string name)
        {
            object value;
            return m_defaults.TryGetValue(name, out value) ? value : null;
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
        public DataType DataType { get { return DataType.Unknown; } }
        public Type Type { get { object value = m_set.DefaultValue(Name); return value == null ? typeof(object) : value.GetType(); } }
        public IConstraintInfoCollection Constraints { get { return new ConstraintInfoCollection(); } }
    }

    public class ConstraintInfoCollection : Dictionary<string, IConstraintInfo>, IConstraintInfoCollection
    {
    }

    public class RelationInfo : IRelationInfo
    {
        internal static readonly RelationInfo Children = new RelationInfo(new RelationId(-1), "Children", "Children", null, Cardinality.Many, RelationRole.OwnerChildren);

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
        public Cardinality Cardinality { get; private set; }
        public RelationRole Role { get; private set; }
        public bool IsParent { get { return (Role & RelationRole.Parent) != 0; } }
        public bool IsDeep { get; set; }
    }
}
