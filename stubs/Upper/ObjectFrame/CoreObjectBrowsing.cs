// Part of the stand-in for the host object model (Siemens.Automation.ObjectFrame): a core object is a
// browsable of the generic browser. Its browsable type is its object type; its related objects are the
// objects it links under the relations asked for, filtered and sorted as asked. The plant-link navigation
// flags read the links as the store keeps them (the store has no plant-link objects apart from them).
// Its property container (IPropertyContainer) holds its attributes, by the full name of their attribute set
// and attribute ("Set.Attribute") or by the attribute's own name, read from and written to the store; each
// attribute's adapter validates a value against the attribute's type and constraints.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>Which objects a navigation over links reaches.</summary>
    [Flags]
    public enum NavigationFlags
    {
        None = 0,
        AllPlantLinkObjects = 1
    }

    public partial class CoreObject : IBrowsable, IPropertyContainer
    {
        private EventHandler m_containerChanged;

        /// <summary>The store keeps objects, no link objects.</summary>
        public bool IsLink { get { return false; } }

        /// <summary>Several relations are read in one query.</summary>
        public bool SupportsMultiRelationQuery { get { return true; } }

        public IBrowsableTypeInfo GetBrowsableType() { return new BrowsableTypeInfo(m_type); }

        /// <summary>The objects linked under the relations (unknown relations throw, as GetLinkedObjects does), in the relations' order or the sorter's.</summary>
        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null) { throw new ArgumentNullException("relationNames"); }
            // A relation is asked for by its name or its full name; the store keeps links under its name.
            IEnumerable<IBrowsable> linked = relationNames.Select(name => m_type.GetRelation(name) == null ? name : m_type.GetRelation(name).Name)
                .SelectMany(name => GetLinkedObjects(name).Cast<IBrowsable>());
            if (collectionBehavior == BrowsableCollectionBehavior.FilterDoubled) { linked = linked.Distinct(); }
            List<IBrowsable> related = linked.Where(b => filter == null || filter.MatchesFilter(b)).ToList();
            if (sorter != null) { related.Sort(sorter.Compare); }
            return new BrowsableCollection(related, sorter, filter, collectionBehavior);
        }

        public ICoreObject GetLinkedObject(string relationName, NavigationFlags flags) { return GetLinkedObject(relationName); }

        public ICoreObjectCollection GetLinkedObjects(string relationName, NavigationFlags flags) { return GetLinkedObjects(relationName); }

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

        /// <summary>An object type as the generic browser sees it.</summary>
        private sealed class BrowsableTypeInfo : IBrowsableTypeInfo
        {
            private readonly ObjectTypeInfo m_typeInfo;

            public BrowsableTypeInfo(ObjectTypeInfo typeInfo) { m_typeInfo = typeInfo; }

            public string TypeName { get { return m_typeInfo.FullName; } }

            public IBrowsableTypeInfo[] GetBaseTypes()
            {
                return m_typeInfo.BaseType == null ? new IBrowsableTypeInfo[0] : new IBrowsableTypeInfo[] { new BrowsableTypeInfo(m_typeInfo.BaseType) };
            }

            /// <summary>The core attribute that holds an object's name.</summary>
            public string GetNameOfNameAttribute() { return "Name"; }

            public MultiLanguageString GetLocalizedTypeName(bool plural) { return new MultiLanguageString(m_typeInfo.Name); }

            public MultiLanguageString GetLocalizedAttributeName(string attributeName) { return new MultiLanguageString(attributeName); }

            /// <summary>The store has no icons (missing art).</summary>
            public ImageResource GetIcon() { return null; }
        }

        /// <summary>One attribute of a core object: reads and writes the store's value, and validates a value against the attribute.</summary>
        private sealed class CoreAttributeAdapter : IPropertyAdapter, IPropertyValidateValue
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

            /// <summary>
            /// A value is valid when the attribute's type takes it and it keeps the attribute's constraints (Min and Max
            /// of a number, MaxLength and Pattern of a text); else errorInfo gets the reason.
            /// </summary>
            public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
            {
                string reason = Refusal(inputValue, new AttributeInfo(m_owner.m_type.FindAttributeSet(m_set), m_attribute));
                if (reason != null && errorInfo != null)
                {
                    errorInfo.ErrorState = ErrorState.Error;
                    errorInfo.ErrorDescription = reason;
                }
                return reason == null;
            }

            private static string Refusal(object value, IAttributeInfo attribute)
            {
                if (value == null ? attribute.Type.IsValueType : !attribute.Type.IsInstanceOfType(value)) { return "The value is no " + attribute.Type.Name + "."; }
                string text = value as string;
                bool number = value is IConvertible && text == null && !(value is bool);
                foreach (IConstraintInfo constraint in attribute.Constraints)
                {
                    switch (constraint.ConstraintType)
                    {
                        case ConstraintType.Min:
                            if (number && Convert.ToDouble(value, CultureInfo.InvariantCulture) < double.Parse(constraint.Value, CultureInfo.InvariantCulture)) { return "The value is less than " + constraint.Value + "."; }
                            break;
                        case ConstraintType.Max:
                            if (number && Convert.ToDouble(value, CultureInfo.InvariantCulture) > double.Parse(constraint.Value, CultureInfo.InvariantCulture)) { return "The value is greater than " + constraint.Value + "."; }
                            break;
                        case ConstraintType.MaxLength:
                            if (text != null && text.Length > int.Parse(constraint.Value, CultureInfo.InvariantCulture)) { return "The text is longer than " + constraint.Value + " characters."; }
                            break;
                        case ConstraintType.Pattern:
                            if (text != null && !Regex.IsMatch(text, "^(?:" + constraint.Value + ")$")) { return "The text does not have the form " + constraint.Value + "."; }
                            break;
                    }
                }
                return null;
            }
        }
    }
}
