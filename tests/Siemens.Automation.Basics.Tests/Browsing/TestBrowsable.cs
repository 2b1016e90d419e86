/*
 * Builds a test browsable whose attributes, Name included, are entries of one dictionary, read
 * through its property container and changed through Set. Every change goes through Set, which
 * raises ObjectChangedEvent with the old value, so collections and common adapters that listen see
 * it. The browsable also serves as its own type info, with an optional base type, which is how
 * type tests reach a base type name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.Basics.Tests.Browsing
{
    /// <summary>
    /// Test helper: a browsable whose attributes live in a dictionary, readable through its
    /// property container; setting one raises ObjectChangedEvent as a host object would.
    /// </summary>
    internal sealed class TestBrowsable : IBrowsable, IServiceProvider, IPropertyContainer, IBrowsableEvents, IBrowsableTypeInfo
    {
        /// <summary>
        /// Whether a key exists decides whether the attribute exists: the indexer, the property
        /// list and attribute checks all read the keys.
        /// </summary>
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        private readonly string m_TypeName;
        private readonly TestBrowsable m_BaseType;

        /// <summary>
        /// Size is stored only when given, so a browsable without Size really lacks the attribute
        /// instead of holding null.
        /// </summary>
        public TestBrowsable(string name, object size = null, string typeName = "Item", TestBrowsable baseType = null)
        {
            m_Values["Name"] = name;
            if (size != null) m_Values["Size"] = size;
            m_TypeName = typeName;
            m_BaseType = baseType;
        }

        /// <summary>
        /// Raised even when the value is unchanged; for an attribute not yet present the old value
        /// passed is null.
        /// </summary>
        public void Set(string attribute, object value)
        {
            m_Values.TryGetValue(attribute, out var old);
            m_Values[attribute] = value;
            ObjectChangedEvent?.Invoke(this, new BrowsableChangedEventArgs(this, attribute, old));
        }

        /// <summary>
        /// The cast assumes Name is a string; the container tests compare elements by this text.
        /// </summary>
        public override string ToString() => (string)m_Values["Name"];

        public bool IsLink => false;
        public bool IsDeleted => false;
        public bool SupportsMultiRelationQuery => false;
        public IBrowsableTypeInfo GetBrowsableType() => this;
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter,
            string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior) => new BrowsableCollection();

        /// <summary>
        /// Returns itself for every interface it implements, so a collection asking its elements
        /// for IPropertyContainer gets the browsable.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        /// <summary>
        /// An absent attribute yields no adapter at all, not one holding null.
        /// </summary>
        public IPropertyAdapter this[string name] => m_Values.ContainsKey(name) ? new Adapter(this, name) : null;
        public IList<string> Properties => new List<string>(m_Values.Keys);
        /// <summary>
        /// Only ObjectChangedEvent is raised; subscriptions to this event are ignored.
        /// </summary>
        public event EventHandler ObjectChanged { add { } remove { } }

        public event BrowsableChangedEventHandler ObjectChangedEvent;
        public event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent { add { } remove { } }

        string IBrowsableTypeInfo.TypeName => m_TypeName;
        /// <summary>
        /// A single level of base types: the base type's own base type, if set, is reached by
        /// asking it in turn.
        /// </summary>
        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes() => m_BaseType == null ? new IBrowsableTypeInfo[0] : new IBrowsableTypeInfo[] { m_BaseType };
        string IBrowsableTypeInfo.GetNameOfNameAttribute() => "Name";
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural) => new MultiLanguageString(m_TypeName);
        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName) => new MultiLanguageString(attributeName);
        ImageResource IBrowsableTypeInfo.GetIcon() => null;

        /// <summary>
        /// A live view of one attribute: each read goes to the owner's dictionary and each write
        /// through the owner's Set, so the change event fires. It is created only for a present
        /// key, and keys are never removed, so the read finds its key.
        /// </summary>
        private sealed class Adapter : IPropertyAdapter
        {
            private readonly TestBrowsable m_Owner;
            private readonly string m_Name;

            public Adapter(TestBrowsable owner, string name) { m_Owner = owner; m_Name = name; }

            public object PropertyValue { get => m_Owner.m_Values[m_Name]; set => m_Owner.Set(m_Name, value); }
            public void SetValueWithoutCommand(object value) => m_Owner.Set(m_Name, value);
            public TypeConverter TypeConverter => null;
            public object TypeEditor => null;
            public bool ReadOnly => false;
            public bool Browsable => true;
            public bool Enable => true;
            public string PropertyName => m_Name;
            public object PropertyOwner => m_Owner;
            /// <summary>
            /// Follows the current value, falling back to object when the value is null.
            /// </summary>
            public Type PropertyType => PropertyValue?.GetType() ?? typeof(object);
            /// <summary>
            /// Changes are reported only through the owner's ObjectChangedEvent; this event ignores
            /// subscribers.
            /// </summary>
            public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged { add { } remove { } }
            public object GetService(Type serviceType) => null;
        }
    }
}
