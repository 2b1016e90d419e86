// Stand-in for the host object model's browsing of its objects (Siemens.Automation.ObjectFrame with the generic
// browser): a core object is a browsable (IBrowsable) whose property container (IPropertyContainer) holds its
// attributes, by the full name of their attribute set and attribute ("Set.Attribute") or by the attribute's own
// name, read from and written to the store; its related objects are the objects linked through the named relations.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject : IBrowsable, IPropertyContainer
    {
        private EventHandler m_containerChanged;

        bool IBrowsable.IsLink { get { return false; } }

        IBrowsableTypeInfo IBrowsable.GetBrowsableType() { return new CoreBrowsableType(m_type); }

        bool IBrowsable.SupportsMultiRelationQuery { get { return false; } }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            IEnumerable<ICoreObject> related = relationNames.Where(n => m_type.GetRelation(n) != null || n == "Children").SelectMany(Linked);
            if (collectionBehavior == BrowsableCollectionBehavior.FilterDoubled) { related = related.Distinct(); }
            IBrowsable[] browsables = related.OfType<IBrowsable>().Where(b => filter == null || filter.MatchesFilter(b)).ToArray();
            return new BrowsableCollection(browsables, sorter, null, collectionBehavior);
        }

        IPropertyAdapter IPropertyContainer.this[string name]
        {
            get
            {
                int dot = name.LastIndexOf('.');
                AttributeSetInfo set = dot < 0
                    ? m_type.AttributeSets.Cast<AttributeSetInfo>().FirstOrDefault(s => !s.IsOpen && s.AttributeNames.Contains(name))
                    : m_type.FindAttributeSet(name.Substring(0, dot));
                string attribute = dot < 0 ? name : name.Substring(dot + 1);
                if (set == null || (!set.IsOpen && !set.AttributeNames.Contains(attribute))) { return null; }
                return new CoreAttributeAdapter(this, set.FullName, attribute, name);
            }
        }

        IList<string> IPropertyContainer.Properties
        {
            get { return m_type.AttributeSets.Cast<AttributeSetInfo>().SelectMany(s => s.AttributeNames.Select(a => s.FullName + "." + a)).ToList(); }
        }

        event EventHandler IPropertyContainer.ObjectChanged
        {
            add
            {
                if (m_containerChanged == null) { ObjectChangedEvent += OnContainerObjectChanged; }
                m_containerChanged += value;
            }
            remove
            {
                m_containerChanged -= value;
                if (m_containerChanged == null) { ObjectChangedEvent -= OnContainerObjectChanged; }
            }
        }

        private void OnContainerObjectChanged(object sender, ObjectChangedEventArgs args)
        {
            EventHandler handler = m_containerChanged;
            if (handler != null) { handler(this, EventArgs.Empty); }
        }

        /// <summary>The type of a core object as a browsable type.</summary>
        private sealed class CoreBrowsableType : IBrowsableTypeInfo
        {
            private readonly IObjectTypeInfo m_type;
            public CoreBrowsableType(IObjectTypeInfo type) { m_type = type; }
            public string TypeName { get { return m_type.FullName; } }
            public IBrowsableTypeInfo[] GetBaseTypes() { return m_type.BaseType == null ? new IBrowsableTypeInfo[0] : new IBrowsableTypeInfo[] { new CoreBrowsableType(m_type.BaseType) }; }
            public string GetNameOfNameAttribute() { return "Name"; }
            public MultiLanguageString GetLocalizedTypeName(bool plural) { return new MultiLanguageString(m_type.Name); }
            public MultiLanguageString GetLocalizedAttributeName(string attributeName) { return new MultiLanguageString(attributeName); }
            public ImageResource GetIcon() { return null; }
        }

        /// <summary>One attribute of a core object: reads and writes the store's value.</summary>
        private sealed class CoreAttributeAdapter : IPropertyAdapter
        {
            private readonly CoreObject m_owner;
            private readonly string m_set;
            private readonly string m_attribute;

            public CoreAttributeAdapter(CoreObject owner, string set, string attribute, string name)
            {
                m_owner = owner;
                m_set = set;
                m_attribute = attribute;
                PropertyName = name;
            }

            private IGenericAttributeSet Set { get { return (IGenericAttributeSet)m_owner.GetAttributeSet(m_set, true); } }

            public object PropertyValue
            {
                get { return Set.GetAttribute(m_attribute); }
                set { SetValueWithoutCommand(value); }
            }

            public void SetValueWithoutCommand(object value)
            {
                Set.SetAttribute(m_attribute, value);
                EventHandler<PropertyAdapterUpdateEventArgs> handler = PropertyChanged;
                if (handler != null) { handler(this, new PropertyAdapterUpdateEventArgs(PropertyChangedReason.ContentChanged)); }
            }

            public TypeConverter TypeConverter { get { return TypeDescriptor.GetConverter(PropertyType); } }
            public object TypeEditor { get { return null; } }
            public bool ReadOnly { get { return m_owner.IsDeleted; } }
            public bool Browsable { get { return true; } }
            public bool Enable { get { return !m_owner.IsDeleted; } }
            public string PropertyName { get; private set; }
            public object PropertyOwner { get { return m_owner; } }
            public Type PropertyType { get { object value = PropertyValue; return value == null ? typeof(object) : value.GetType(); } }
            public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
            public object GetService(Type serviceType) { return serviceType.IsInstanceOfType(this) ? this : null; }
        }
    }
}
