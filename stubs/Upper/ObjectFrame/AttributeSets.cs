// Stand-in for the host object model's attribute sets (Siemens.Automation.ObjectFrame): the generic
// attribute set, the core/additional/expando/dynamic attribute set interfaces, CoreBlob and CoreArray.
// Every set of an object reads and writes one store; a typed set interface is served by a proxy whose
// property getters and setters go to that store (and through it to the hooks and change events).
// A text is handed out as a copy: a change reaches the object only when it is set back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>An attribute set of an object.</summary>
    public interface IAttributeSet
    {
        ICoreObject CoreObject { get; }
        void ResetToDefaultValues();
    }

    public interface IGenericAttributeSet : IAttributeSet
    {
        int AttributeCount { get; }
        string[] Names { get; }
        ICollection Values { get; }
        object GetAttribute(int index);
        object GetAttribute(string name);
        void SetAttribute(int index, object value);
        void SetAttribute(string name, object value);
        IGenericAttributeSetEnumerator GetEnumerator();
    }

    /// <summary>Walks the attributes of a set: Key is the name, Value the value; each element is an AttributeSetEntry.</summary>
    public interface IGenericAttributeSetEnumerator : IDictionaryEnumerator
    {
    }

    /// <summary>One attribute of a set, as enumerating the set gives it.</summary>
    public class AttributeSetEntry
    {
        public AttributeSetEntry(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public interface ICoreAttributes : IAttributeSet
    {
        string Name { get; set; }
        CoreTextAttribute Comment { get; set; }
        string Author { get; set; }
        string Subtype { get; set; }
        ICoreObject Parent { get; set; }
        ICoreObject Target { get; set; }
        ICoreObject InstanceOf { get; set; }
        ICoreObject Environment { get; set; }
        bool IsConstant { get; set; }
        bool IsUndeletable { get; set; }
        bool IsInternal { get; set; }
        bool IsWriteLocked { get; set; }
        bool IsModified { get; set; }
        ProtectionMode Protection { get; set; }
        int Attributes { get; set; }
        bool IsShell { get; set; }
        DateTime CreationTime { get; set; }
        DateTime ModifiedTime { get; set; }
    }

    /// <summary>Free attributes an object may carry in addition to its type's.</summary>
    public interface IAdditionalAttributes : IAttributeSet
    {
    }

    public interface ICoreExpandoAttributes : IAttributeSet
    {
    }

    public interface IDynamicAttributes : IAttributeSet
    {
    }

    [Serializable]
    /// <summary>How the stream of a blob is opened: to read its bytes, or to write them anew.</summary>
    public enum BlobMode
    {
        Read,
        Write
    }

    public class CoreBlob
    {
        private byte[] m_data;
        public CoreBlob() : this(null) { }
        public CoreBlob(byte[] data) { m_data = (byte[])(data ?? new byte[0]).Clone(); }
        public System.IO.Stream GetStream() { return GetStream(BlobMode.Read); }
        /// <summary>A write stream replaces the blob's bytes with what was written when it is closed.</summary>
        public System.IO.Stream GetStream(BlobMode mode) { return mode == BlobMode.Write ? new WriteStream(this) : new System.IO.MemoryStream(m_data, false); }
        public byte[] Data { get { return (byte[])m_data.Clone(); } }
        public int Length { get { return m_data.Length; } }
        public byte[] ToArray() { return Data; }
        public override bool Equals(object obj) { var other = obj as CoreBlob; return other != null && other.m_data.SequenceEqual(m_data); }
        public override int GetHashCode() { return m_data.Length; }

        private sealed class WriteStream : System.IO.MemoryStream
        {
            private CoreBlob m_owner;
            public WriteStream(CoreBlob owner) { m_owner = owner; }
            protected override void Dispose(bool disposing)
            {
                if (disposing && m_owner != null) { m_owner.m_data = ToArray(); m_owner = null; }
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// An array attribute value; typed arrays derive from it, reach its elements through Items and give
    /// the typed indexer (with its setter) that their callers use (ListDataAccessor).
    /// </summary>
    [Serializable]
    public class CoreArray : IEnumerable
    {
        private readonly List<object> m_items;
        public CoreArray() { m_items = new List<object>(); }
        protected IList<object> Items { get { return m_items; } }
        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    /// <summary>The values of one object, by attribute name.</summary>
    internal class AttributeStore
    {
        private readonly CoreObject m_owner;
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.Ordinal);

        public AttributeStore(CoreObject owner) { m_owner = owner; }

        public bool Contains(string name) { return m_values.ContainsKey(name); }

        public IEnumerable<string> Names { get { return m_values.Keys; } }

        public object Get(string name)
        {
            object value;
            if (m_values.TryGetValue(name, out value)) { return value; }
            // Every object has its comment: a multilingual text, empty until a text is set in it.
            if (name == "Comment") { value = new CoreTextAttribute(); m_values.Add(name, value); }
            return value;
        }

        public void Set(string name, object value) { Set(null, name, value); }

        public void Set(string attributeSet, string name, object value)
        {
            object old = Get(name);
            if (Equals(old, value) && m_values.ContainsKey(name)) { return; }
            m_owner.OnAttributeChanging(attributeSet, name, old, value);
            m_values[name] = value;
            m_owner.RecordUndo(attributeSet, name, old);
            m_owner.OnAttributeChanged(attributeSet, name, old, value);
        }
    }

    /// <summary>A generic view on one attribute set of an object, also the target of typed proxies.</summary>
    public class GenericAttributeSet : IGenericAttributeSet
    {
        private readonly CoreObject m_owner;
        private readonly AttributeSetInfo m_info;

        internal GenericAttributeSet(CoreObject owner, AttributeSetInfo info)
        {
            m_owner = owner;
            m_info = info;
        }

        public ICoreObject CoreObject { get { return m_owner; } }

        /// <summary>Attributes declared by the set; an open set (expando, additional) lists what was stored in it.</summary>
        private string[] NameArray
        {
            get
            {
                if (m_info.IsOpen)
                {
                    string prefix = m_info.FullName + ".";
                    return m_owner.Attributes.Names.Where(n => n.StartsWith(prefix, StringComparison.Ordinal) && m_owner.Attributes.Get(n) != null).Select(n => n.Substring(prefix.Length)).ToArray();
                }
                return m_info.AttributeNames.ToArray();
            }
        }

        public string[] Names { get { return NameArray; } }

        public ICollection Values { get { return NameArray.Select(GetAttribute).ToArray(); } }

        public int AttributeCount { get { return NameArray.Length; } }

        private string Key(string name) { return m_info.IsOpen ? m_info.FullName + "." + name : name; }

        public object GetAttribute(int index) { return GetAttribute(NameArray[index]); }

        public object GetAttribute(string name)
        {
            if (name == null) { throw new ArgumentNullException("name"); }
            if (!m_info.IsOpen && !m_info.AttributeNames.Contains(name)) { throw new ArgumentException("Attribute set " + m_info.FullName + " has no attribute " + name); }
            object value = m_owner.Attributes.Get(Key(name));
            if (value == null && !m_owner.Attributes.Contains(Key(name))) { value = m_info.DefaultValue(name); }
            // A text is handed out as a copy: a change reaches the object (with its change event and undo) when it is set back.
            var text = value as CoreTextAttribute;
            return text != null ? text.Copy() : value;
        }

        public void SetAttribute(int index, object value) { SetAttribute(NameArray[index], value); }

        public void SetAttribute(string name, object value)
        {
            if (name == null) { throw new ArgumentNullException("name"); }
            if (!m_info.IsOpen && !m_info.AttributeNames.Contains(name)) { throw new ArgumentException("Attribute set " + m_info.FullName + " has no attribute " + name); }
            m_owner.Attributes.Set(m_info.FullName, Key(name), value);
        }

        /// <summary>Sets every attribute of the set back to its default (open sets are emptied).</summary>
        public void ResetToDefaultValues()
        {
            foreach (string name in NameArray) { SetAttribute(name, m_info.IsOpen ? null : m_info.DefaultValue(name)); }
        }

        public IGenericAttributeSetEnumerator GetEnumerator() { return new Enumerator(this); }

        private class Enumerator : IGenericAttributeSetEnumerator
        {
            private readonly GenericAttributeSet m_set;
            private readonly string[] m_names;
            private int m_index = -1;

            public Enumerator(GenericAttributeSet set) { m_set = set; m_names = set.NameArray; }

            public bool MoveNext() { return ++m_index < m_names.Length; }
            public void Reset() { m_index = -1; }
            public object Key { get { return m_names[m_index]; } }
            public object Value { get { return m_set.GetAttribute(m_names[m_index]); } }
            public DictionaryEntry Entry { get { return new DictionaryEntry(Key, Value); } }
            public object Current { get { return new AttributeSetEntry((string)Key, Value); } }
        }
    }

    /// <summary>Serves a typed attribute set interface from the generic set.</summary>
    internal static class AttributeSetProxy
    {
        private static readonly ProxyGenerator s_generator = new ProxyGenerator();

        public static object Create(CoreObject owner, AttributeSetInfo info, Type type)
        {
            var generic = new GenericAttributeSet(owner, info);
            if (type == null || !type.IsInterface || type == typeof(IGenericAttributeSet)) { return generic; }
            return s_generator.CreateInterfaceProxyWithTarget(typeof(IGenericAttributeSet), new[] { type }, generic, new PropertyInterceptor(generic));
        }

        private class PropertyInterceptor : IInterceptor
        {
            private readonly GenericAttributeSet m_set;
            public PropertyInterceptor(GenericAttributeSet set) { m_set = set; }

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.DeclaringType == typeof(IGenericAttributeSet) || invocation.Method.DeclaringType == typeof(IAttributeSet))
                {
                    invocation.Proceed();
                    return;
                }
                string method = invocation.Method.Name;
                if (method.StartsWith("get_", StringComparison.Ordinal))
                {
                    object value = m_set.GetAttribute(method.Substring(4));
                    Type returnType = invocation.Method.ReturnType;
                    invocation.ReturnValue = value ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null);
                }
                else if (method.StartsWith("set_", StringComparison.Ordinal))
                {
                    m_set.SetAttribute(method.Substring(4), invocation.Arguments[0]);
                }
                else
                {
                    throw new NotSupportedException("Attribute set method " + method);
                }
            }
        }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The attribute set that holds the dynamic links (tags, scripts) of an object.</summary>
    public interface IDynamicLinkAttributes : IAttributeSet
    {
    }
}
