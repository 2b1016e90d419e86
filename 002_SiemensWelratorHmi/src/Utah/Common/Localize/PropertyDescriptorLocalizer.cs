/*
 * Wraps a type's property and event descriptors so their display name, category and description
 * come from resource strings, falling back to the wrapped descriptor's own text. Lookups walk the
 * localized type's inheritance chain upward and stop at the first type whose full name begins with
 * System. Results are cached per object type in static tables shared by every instance, and those
 * tables are emptied whenever the current UI culture's LCID changes. The wrappers also let callers
 * add or remove attributes at runtime, raising an event on each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using Siemens.Welrator.Hmi.Utah.Common.Constants;

namespace Siemens.Welrator.Hmi.Utah.Common.Localize
{
    /// <summary>
    /// Resolves resource strings for one object type and hands out localizable descriptor wrappers
    /// that call back into it, so the wrappers' text follows whatever type was passed to the
    /// constructor.
    /// </summary>
    public class PropertyDescriptorLocalizer
    {
        /// <summary>
        /// Type whose inheritance chain is searched for resources and which keys its cache table in
        /// s_ValueTables; for an interface BaseType is null, so GetString returns an empty string
        /// after checking only the type itself.
        /// </summary>
        private readonly Type s_ObjectType;
        private IServiceProvider m_propertyOwner;
        public PropertyDescriptorLocalizer(Type objectType, IServiceProvider propertyOwner = null)
        {
            s_ObjectType = objectType;
            m_propertyOwner = propertyOwner;
        }

        /// <summary>
        /// Returns the localized text for key, or an empty string when no type in the chain has it.
        /// Example: for a type Derived : Base whose base is a type in a System namespace, key is
        /// looked up in Derived's resources, then Base's; on reaching the System type an empty
        /// string is cached and returned. Because that empty string is non-null, later calls with
        /// the same key return it from the cache without another search until the UI culture
        /// changes.
        /// </summary>
        public string GetString(string key)
        {
            // Must run before the cache is read, otherwise text resolved under a previous UI
            // culture would be returned.
            CheckLanguage();

            Dictionary<string, string> valueTable;
            // A missing or null table entry is replaced by a fresh table, so every later step can
            // write to it.
            if (!s_ValueTables.TryGetValue(s_ObjectType, out valueTable) || valueTable == null)
            {
                valueTable = new Dictionary<string, string>();
                s_ValueTables[s_ObjectType] = valueTable;
            }

            string valueString;
            // Hits include cached misses stored as an empty string, which end the lookup here.
            if (valueTable.TryGetValue(key, out valueString) && valueString != null)
            {
                return valueString;
            }

            Type searchType = s_ObjectType;
            while (searchType != typeof(object))
            {
                // The prefix test matches every namespace beginning with System; reaching such a
                // type ends the search and caches the miss.
                if (searchType != null && searchType.FullName.StartsWith("System"))
                {
                    valueTable[key] = string.Empty;
                    return string.Empty;
                }
                if (searchType != null)
                {
                    // Resource managers are created once per searched type and reused by all
                    // localizer instances; they survive culture changes because ResourceManager
                    // picks the current UI culture on each lookup.
                    SafeResourceManager manager;
                    if (!s_Managers.TryGetValue(searchType, out manager) || manager == null)
                    {
                        manager = new SafeResourceManager(searchType);
                        s_Managers[searchType] = manager;
                    }
                    // Null means this type's resources lack the key or the type has no resources
                    // at all, so the search moves on to the base type.
                    valueString = manager.GetString(key);
                    if (valueString != null)
                    {
                        valueTable[key] = valueString;

                        return valueString;
                    }
                    searchType = searchType.BaseType;
                }
                // A null base type ends the walk without caching, so such misses are searched
                // again on every call.
                if (searchType == null)
                {
                    return string.Empty;
                }
            }
            // Reached when the walk climbs to object, for example for a class deriving directly
            // from object whose resources lack the key; the miss is cached.
            valueTable[key] = string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// Method to return MultiLingualString. This is required as needed while propagating the 
        /// property of user control from custom screen to view, so that that language will not get affected 
        /// when user switches to other tabs.
        /// </summary>
        /// <param name="key">Key to search type in the base type</param>
        /// <returns>HmiMultilingualString object if found else returns null</returns>
        public Common.Base.HmiMultiLanguageString GetMultilingualString(string key)
        {
            // Iterates the hierarchy of the object type (is used as key to find the type)
            Type searchType = s_ObjectType;
            while (searchType != typeof(object))
            {
                // Unlike GetString, this walk neither calls CheckLanguage nor touches the value
                // tables, and a miss yields null instead of an empty string; the System prefix
                // stops it the same way.
                if (searchType != null && searchType.FullName.StartsWith("System"))
                {
                    return null;
                }

                if (searchType != null)
                {
                    SafeResourceManager manager;
                    if (!s_Managers.TryGetValue(searchType, out manager) || manager == null)
                    {
                        manager = new SafeResourceManager(searchType);
                        s_Managers[searchType] = manager;
                    }

                    // Only the existence of the key under the current UI culture is tested; the
                    // text itself is not kept, because the returned object is built from the key
                    // and the type that owns it.
                    if (manager.GetString(key) != null)
                    {
                        // The first type in the chain, starting at the localized type, whose
                        // resources contain the key is passed on, so a derived type's entry
                        // shadows its base's.
                        return new Common.Base.HmiMultiLanguageString(key, searchType);
                    }
                }

                // The null guard lets a null starting type reach the null return below instead of
                // throwing.
                searchType = searchType != null ? searchType.BaseType : searchType;

                if (searchType == null)
                {
                    return null;
                }
            }
            return null;
        }

        public string TypeDisplayName
        {
            get
            {
                // Uses the short type name, so a type named Foo looks up Foo.DisplayName
                // regardless of namespace.
                return GetString(s_ObjectType.Name + ".DisplayName");
            }
        }

        private static void CheckLanguage()
        {
            // s_Lcid starts at -1, so the first call always records the culture; later calls clear
            // the caches only when the LCID differs.
            if (s_Lcid != CultureInfo.CurrentUICulture.LCID)
            {
                s_Lcid = CultureInfo.CurrentUICulture.LCID;
                // Each table is cleared as well as removed from the map; the resource managers in
                // s_Managers are kept.
                foreach (Dictionary<string, string> dictionary in s_ValueTables.Values)
                {
                    dictionary.Clear();
                }
                s_ValueTables.Clear();
            }
        }

        /// <summary>
        /// Builds a collection in which each descriptor from fromBase is wrapped for localization;
        /// descriptors that are already wrappers are reused as they are, so repeated filtering
        /// never nests wrappers, and null entries are skipped.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties(PropertyDescriptorCollection fromBase, Type type, Attribute[] attributes)
        {
            if (fromBase == null)
            {
                throw new ArgumentNullException("fromBase");
            }
            int count = fromBase.Count;
            LocalizablePropertyDescriptor[] descriptors = new LocalizablePropertyDescriptor[count];
            int index = 0;
            for (int i = 0; i < count; i++)
            {
                PropertyDescriptor descriptor = fromBase[i];
                if (descriptor != null)
                {
                    LocalizablePropertyDescriptor localizable = descriptor as LocalizablePropertyDescriptor;
                    if (localizable != null)
                    {
                        descriptors[index++] = localizable;
                    }
                    else
                    {
                        // Null attributes make the wrapper start from a copy of the wrapped
                        // descriptor's attributes.
                        descriptors[index++] = new LocalizablePropertyDescriptor(this, descriptor, null);
                    }
                }
            }
            return new PropertyDescriptorCollection(descriptors);
        }

        /// <summary>
        /// Same wrapping as GetProperties, applied to events.
        /// </summary>
        public virtual EventDescriptorCollection GetEvents(EventDescriptorCollection fromBase, Type type, Attribute[] attributes)
        {
            if (fromBase == null)
            {
                throw new ArgumentNullException("fromBase");
            }
            int count = fromBase.Count;
            LocalizableEventDescriptor[] descriptors = new LocalizableEventDescriptor[count];
            int index = 0;
            for (int i = 0; i < count; i++)
            {
                EventDescriptor descriptor = fromBase[i];
                if (descriptor != null)
                {
                    LocalizableEventDescriptor localizable = descriptor as LocalizableEventDescriptor;
                    if (localizable != null)
                    {
                        descriptors[index++] = localizable;
                    }
                    else
                    {
                        descriptors[index++] = new LocalizableEventDescriptor(this, descriptor, null);
                    }
                }
            }
            return new EventDescriptorCollection(descriptors);
        }

        /// <summary>
        /// Replaces each value in props that is not yet a localizable wrapper with one built around
        /// it, keeping the same key.
        /// </summary>
        public virtual void FilterProperties(IDictionary props)
        {
            if (props == null)
            {
                throw new ArgumentNullException("props");
            }
            // Keys are copied first because assigning through the indexer while enumerating Keys
            // invalidates the enumerator of standard dictionaries.
            object[] keys = new object[props.Keys.Count];
            props.Keys.CopyTo(keys, 0);
            foreach (object key in keys)
            {
                PropertyDescriptor descriptor = props[key] as PropertyDescriptor;
                if (!(descriptor is LocalizablePropertyDescriptor))
                {
                    props[key] = new LocalizablePropertyDescriptor(this, descriptor, null);
                }
            }
        }

        /// <summary>
        /// Event counterpart of FilterProperties, with the same key snapshot taken before the
        /// values are replaced.
        /// </summary>
        public virtual void FilterEvents(IDictionary events)
        {
            if (events == null)
            {
                throw new ArgumentNullException("events");
            }
            object[] keys = new object[events.Keys.Count];
            events.Keys.CopyTo(keys, 0);
            foreach (object key in keys)
            {
                EventDescriptor descriptor = events[key] as EventDescriptor;
                if (!(descriptor is LocalizableEventDescriptor))
                {
                    events[key] = new LocalizableEventDescriptor(this, descriptor, null);
                }
            }
        }

        /// <summary>
        /// One resource manager per searched type, shared by all instances.
        /// </summary>
        private static readonly IDictionary<Type, SafeResourceManager> s_Managers = new Dictionary<Type, SafeResourceManager>();
        /// <summary>
        /// Per object type, a map from key to resolved text in which misses are stored as empty
        /// strings; CheckLanguage clears it wholesale.
        /// </summary>
        private static readonly IDictionary<Type, Dictionary<string, string>> s_ValueTables = new Dictionary<Type, Dictionary<string, string>>();
        /// <summary>
        /// -1 is not a real LCID, so the first CheckLanguage call always takes the current culture.
        /// </summary>
        private static int s_Lcid = -1;

        #region SafeResourceManager

        /// <summary>
        /// A ResourceManager built from a type locates the resources named after that type in its
        /// assembly; this subclass turns a missing resource set into null results instead of
        /// repeated exceptions.
        /// </summary>
        private class SafeResourceManager : ResourceManager
        {
            private bool m_resourcesLoaded;
            private bool m_missingManifestExceptionWasThrown;

            public SafeResourceManager(Type t)
                : base(t)
            {
            }

            /// <summary>
            /// The first call probes with GetObject and the finally block marks the probe done
            /// whatever happens, including a successful return. If that probe throws
            /// MissingManifestResourceException, the flag makes this call and every later one
            /// return null without touching resources again. Example: for a type with no resources,
            /// the first call catches the exception and falls through to return null; the second
            /// call skips straight to the null return. Other exceptions propagate but still end the
            /// probing phase.
            /// </summary>
            public override string GetString(string key)
            {
                if (key == null)
                {
                    return null;
                }
                Object resource = null;

                if (!m_resourcesLoaded)
                {
                    try
                    {
                        resource = GetObject(key);
                        // Non-string resources are returned as their ToString text.
                        return (resource == null ? null : resource.ToString());
                    }
                    catch (MissingManifestResourceException)
                    {
                        m_missingManifestExceptionWasThrown = true;
                    }
                    finally
                    {
                        m_resourcesLoaded = true;
                    }
                }

                if (!m_missingManifestExceptionWasThrown)
                {
                    resource = GetObject(key);
                }

                return resource == null ? null : resource.ToString();
            }
        }
        #endregion

        #region LocalizablePropertyDescriptor


        /// <summary>
        /// Forwards value, reset and change-notification calls to the wrapped descriptor but
        /// localizes DisplayName, Category and Description and keeps its own attribute array, which
        /// IDynamicAttributeAssignment can change at runtime.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "'LocalizablePropertyDescriptor' has no finalizer in wincore")]
        protected class LocalizablePropertyDescriptor : PropertyDescriptor, IDynamicAttributeAssignment
        {
            private PropertyDescriptor propertyDescriptor;
            private PropertyDescriptorLocalizer localizer;

            /// <summary>
            /// Explicit attributes win; with none given, the descriptor's attributes are copied
            /// into a new array so later edits to the wrapper's array leave the source untouched.
            /// Both null yields null.
            /// </summary>
            internal static Attribute[] InitializeAttributes(Attribute[] attributes, MemberDescriptor descriptor)
            {
                if (attributes == null && descriptor != null)
                {
                    attributes = new Attribute[descriptor.Attributes.Count];
                    descriptor.Attributes.CopyTo(attributes, 0);
                }
                return attributes;
            }

            /// <summary>
            /// propertyDescriptor must not be null because its Name is read in the base call.
            /// </summary>
            internal LocalizablePropertyDescriptor(
                PropertyDescriptorLocalizer localizer,
                PropertyDescriptor propertyDescriptor,
                Attribute[] attributes
            )
                : base(propertyDescriptor.Name, InitializeAttributes(attributes, propertyDescriptor))
            {
                this.localizer = localizer;
                this.propertyDescriptor = propertyDescriptor;
            }

            public override object GetValue(object component)
            {
                return propertyDescriptor.GetValue(component);
            }

            /// <summary>
            /// A null for an HmiObjectHandle property becomes HmiObjectHandle.Empty; other nulls
            /// pass through. A value of an unassignable type is converted when the wrapped
            /// converter accepts its type and is otherwise handed over unchanged. Example: a string
            /// given to a decimal property goes through the converter with the current culture, so
            /// the text the control holds parses with that culture's decimal separator.
            /// </summary>
            public override void SetValue(object c, object v)
            {
                if (v == null)
                {
                    if (propertyDescriptor.PropertyType == typeof(Common.Base.HmiObjectHandle))
                    {
                        v = Common.Base.HmiObjectHandle.Empty;
                    }
                }
                else if (!propertyDescriptor.PropertyType.IsAssignableFrom(v.GetType()))
                {
                    //this is a workaround to get a context for the converter
                    LocalizeTypeDescriptorContext context = new LocalizeTypeDescriptorContext(c, this);
                    if (propertyDescriptor.Converter != null && propertyDescriptor.Converter.CanConvertFrom(context, v.GetType()))
                    {
                        // Convert with the current culture, since some controls hold formatted strings for decimal values
                        v = propertyDescriptor.Converter.ConvertFrom(context, CultureInfo.CurrentCulture, v);
                    }
                }
                // The inner descriptor performs the set; the wrapper then raises ValueChanged for
                // the component.
                propertyDescriptor.SetValue(c, v);
                OnValueChanged(c, EventArgs.Empty);
            }

            public override string Category
            {
                get
                {
                    var category = propertyDescriptor.Category;
                    // Every UTAH_ occurrence is removed before the key is built: UTAH_Appearance
                    // looks up Appearance_Category and, when that resolves to empty, shows
                    // Appearance.
                    category = category.Replace("UTAH_", "");
                    var locKey = category + "_Category";
                    var loc = LocalizeString(locKey);
                    if (String.IsNullOrEmpty(loc))
                    {
                        loc = category;
                    }

                    return loc;
                }
            }

            public override string Description
            {
                get
                {
                    // Keyed by property name, not display name: Width looks up Width_Description
                    // and falls back to the wrapped description.
                    var descrKey = propertyDescriptor.Name;
                    descrKey += "_Description";
                    var loc = LocalizeString(descrKey);
                    if (String.IsNullOrEmpty(loc))
                    {
                        loc = propertyDescriptor.Description;
                    }
                    return loc;
                }
            }

            public override string DisplayName
            {
                get
                {
                    // Keyed by the wrapped display name, so a display name attribute changes the
                    // key: Width looks up Width_Name and falls back to Width.
                    var displayNameKey = propertyDescriptor.DisplayName;
                    var propertyNameKey = displayNameKey + "_Name";
                    var loc = LocalizeString(propertyNameKey);
                    if (String.IsNullOrEmpty(loc))
                    {
                        loc = displayNameKey;
                    }

                    return loc;
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                return propertyDescriptor.ShouldSerializeValue(component);
            }

            public override void ResetValue(object component)
            {
                propertyDescriptor.ResetValue(component);
            }

            public override bool IsReadOnly
            {
                get
                {
                    // Decided only from the wrapper's attribute array, so ReadOnly attributes
                    // added or removed through IDynamicAttributeAssignment take effect; without
                    // one the property reports writable even if the wrapped descriptor is
                    // read-only.
                    ReadOnlyAttribute attr = Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;

                    if (attr != null)
                    {
                        if (attr.IsReadOnly == true)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            public override Type PropertyType
            {
                get { return propertyDescriptor.PropertyType; }
            }

            public override Type ComponentType
            {
                get { return propertyDescriptor.ComponentType; }
            }

            public override bool CanResetValue(object o)
            {
                return propertyDescriptor.CanResetValue(o);
            }

            public override void AddValueChanged(object component, EventHandler h)
            {
                propertyDescriptor.AddValueChanged(component, h);
            }

            public override void RemoveValueChanged(object component, EventHandler h)
            {
                propertyDescriptor.RemoveValueChanged(component, h);
            }

            [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Events will be removed in dispose")]
            public event AttributeChangedEventHandler AttributeChanged;

            /// <summary>
            /// added is true for every AddAttribute call, including ReadOnly(false), which removes
            /// entries, and false for RemoveAttribute.
            /// </summary>
            private void OnAttributeChanged(Attribute att, bool added)
            {
                if (AttributeChanged != null)
                {
                    AttributeChanged(this, new AttributeChangedEventArgs(att, added));
                }
            }

            private string LocalizeString(string name)
            {
                string res;
                // A wrapped descriptor that implements the extended interface and supplies a
                // localizer takes over entirely, even when that localizer returns empty; otherwise
                // this instance's localizer answers.
                Common.Base.IExtendedPropertyDescriptorLocalizer props = propertyDescriptor as Common.Base.IExtendedPropertyDescriptorLocalizer;
                if (props != null)
                {
                    var locProvider = props.GetPropertyDescriptorLocalizer();
                    if (locProvider != null)
                    {
                        return locProvider.GetString(name);
                    }
                    res = localizer.GetString(name);
                }
                else
                {
                    res = localizer.GetString(name);
                }
                return res;
            }

            #region IDynamicAttributeAssignment implementation

            /// <summary>
            /// ReadOnly(false) is not stored: it strips every entry whose exact type is
            /// ReadOnlyAttribute, so IsReadOnly becomes false, and the event fires even if none was
            /// present. Any other attribute replaces the first entry of the same exact type or is
            /// appended. Example: [Browsable(true), ReadOnly(true)] plus ReadOnly(false) gives
            /// [Browsable(true)]; adding ReadOnly(true) then appends it.
            /// </summary>
            void IDynamicAttributeAssignment.AddAttribute(Attribute att)
            {
                if (att == null)
                {
                    throw new ArgumentNullException("att");
                }
                Attribute[] attributes = AttributeArray;
                int length = attributes.Length;

                Type attType = att.GetType();
                ReadOnlyAttribute readOnlyAttribute = att as ReadOnlyAttribute;
                if (readOnlyAttribute != null && readOnlyAttribute.IsReadOnly == false)
                {
                    List<Attribute> roaCollectorForReplacement = new List<Attribute>();
                    for (int i = 0; i < length; i++)
                    {
                        if (attributes[i].GetType() != typeof(ReadOnlyAttribute))
                        {
                            roaCollectorForReplacement.Add(attributes[i]);
                        }
                    }

                    if (roaCollectorForReplacement.Count < length)
                    {
                        Attribute[] delRoaAttributes = new Attribute[roaCollectorForReplacement.Count];
                        roaCollectorForReplacement.CopyTo(delRoaAttributes);
                        AttributeArray = delRoaAttributes;
                    }
                    OnAttributeChanged(att, true);
                }
                else
                {

                    for (int i = 0; i < length; i++)
                    {
                        if (attributes[i].GetType() == attType)
                        {
                            attributes[i] = att;
                            // The change is published by assigning a new array through
                            // AttributeArray rather than relying on the in-place edit alone.
                            Attribute[] attributes1 = new Attribute[length];
                            attributes.CopyTo(attributes1, 0);
                            AttributeArray = attributes1;
                            OnAttributeChanged(att, true);
                            return;
                        }
                    }
                    Attribute[] result = new Attribute[length + 1];
                    attributes.CopyTo(result, 0);
                    result[length] = att;
                    AttributeArray = result;
                    OnAttributeChanged(att, true);
                }
            }

            /// <summary>
            /// Drops every entry that Equals att, which for attributes compares type and field
            /// values; the array and event are only updated when something was removed.
            /// </summary>
            void IDynamicAttributeAssignment.RemoveAttribute(Attribute att)
            {
                Attribute[] attributes = AttributeArray;
                int length = attributes.Length;
                List<Attribute> collector = new List<Attribute>();
                for (int i = 0; i < length; i++)
                {
                    if (!attributes[i].Equals(att))
                    {
                        collector.Add(attributes[i]);
                    }
                }
                if (collector.Count < length)
                {
                    Attribute[] result = new Attribute[collector.Count];
                    collector.CopyTo(result);
                    AttributeArray = result;
                    OnAttributeChanged(att, false);
                }
            }

            #endregion IDynamicAttributeAssignment implementation

            /// <summary>
            /// Minimal context handing the component and wrapper to the converter; Container and
            /// GetService reach the component's site when it is a sited IComponent and return null
            /// otherwise, and change notifications are accepted without effect.
            /// </summary>
            private class LocalizeTypeDescriptorContext : ITypeDescriptorContext
            {
                public LocalizeTypeDescriptorContext(object o, PropertyDescriptor propertyDescriptor)
                {
                    s_Instance = o;
                    s_PropertyDescriptor = propertyDescriptor;
                }

                public void OnComponentChanged()
                {
                }

                public bool OnComponentChanging()
                {
                    return true;
                }

                public IContainer Container
                {
                    get
                    {
                        IComponent c = s_Instance as IComponent;
                        if (c != null && c.Site != null)
                        {
                            return c.Site.Container;
                        }
                        return null;
                    }
                }

                public object Instance
                {
                    get { return s_Instance; }
                }

                public PropertyDescriptor PropertyDescriptor
                {
                    get { return s_PropertyDescriptor; }
                }

                public object GetService(Type serviceType)
                {
                    IComponent c = s_Instance as IComponent;
                    if (c != null && c.Site != null)
                    {
                        return c.Site.GetService(serviceType);
                    }
                    return null;
                }

                private readonly object s_Instance;
                private readonly PropertyDescriptor s_PropertyDescriptor;
            };
        }
        #endregion

        #region LocalizableEventDescriptor

        /// <summary>
        /// Event counterpart of the property wrapper: forwards handler and type queries to the
        /// wrapped descriptor and localizes its texts, always through the owning localizer.
        /// </summary>
        protected class LocalizableEventDescriptor : EventDescriptor, IDynamicAttributeAssignment
        {
            internal LocalizableEventDescriptor(
                PropertyDescriptorLocalizer localizer,
                EventDescriptor eventDescriptor,
                Attribute[] attributes)
                : base(eventDescriptor.Name, LocalizablePropertyDescriptor.InitializeAttributes(attributes, eventDescriptor))
            {
                s_Localizer = localizer;
                s_EventDescriptor = eventDescriptor;
            }

            public override string DisplayName
            {
                get
                {
                    // Keyed by the wrapped display name: Click looks up Click_EventName and falls
                    // back to Click.
                    var resKey = s_EventDescriptor.DisplayName;
                    var evtNameKey = resKey + "_EventName";
                    var loc = s_Localizer.GetString(evtNameKey);
                    if (String.IsNullOrEmpty(loc))
                    {
                        loc = resKey;
                    }

                    return loc;
                }
            }

            public override string Category
            {
                get
                {
                    // Keyed by the category text itself with _EventCategory appended; an empty
                    // result falls back to the wrapped category.
                    var catKey = s_EventDescriptor.Category;
                    catKey += "_EventCategory";
                    var loc = s_Localizer.GetString(catKey);
                    if (String.IsNullOrEmpty(loc))
                    {
                        loc = s_EventDescriptor.Category;
                    }

                    return loc;
                }
            }

            public override string Description
            {
                get
                {
                    // The key is the wrapped description text plus _EventDescription, not the
                    // event name, so rewording that text changes the key.
                    var descrKey = s_EventDescriptor.Description;
                    descrKey += "_EventDescription";
                    var loc = s_Localizer.GetString(descrKey);
                    if (String.IsNullOrEmpty(loc))
                    {
                        loc = s_EventDescriptor.Description;
                    }

                    return loc;
                }
            }

            public override Type EventType
            {
                get { return s_EventDescriptor.EventType; }
            }

            public override bool IsMulticast
            {
                get { return s_EventDescriptor.IsMulticast; }
            }

            public override void AddEventHandler(object component, Delegate value)
            {
                s_EventDescriptor.AddEventHandler(component, value);
            }

            public override void RemoveEventHandler(object component, Delegate value)
            {
                s_EventDescriptor.RemoveEventHandler(component, value);
            }

            public override Type ComponentType
            {
                get { return s_EventDescriptor.ComponentType; }
            }

            [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Events will be removed in dispose")]
            public event AttributeChangedEventHandler AttributeChanged;

            private void OnAttributeChanged(Attribute att, bool added)
            {
                if (AttributeChanged != null)
                {
                    AttributeChanged(this, new AttributeChangedEventArgs(att, added));
                }
            }

            #region IDynamicAttributeAssignment implementation

            /// <summary>
            /// Unlike the property wrapper there is no ReadOnly special case: an attribute of the
            /// same exact type is replaced in place, otherwise it is appended, and the event fires
            /// either way.
            /// </summary>
            void IDynamicAttributeAssignment.AddAttribute(Attribute att)
            {
                if (att == null)
                {
                    throw new ArgumentNullException("att");
                }
                Type attType = att.GetType();
                Attribute[] attributes = AttributeArray;
                int length = attributes.Length;
                for (int i = 0; i < length; i++)
                {
                    if (attributes[i].GetType() == attType)
                    {
                        attributes[i] = att;
                        Attribute[] attributes1 = new Attribute[length];
                        attributes.CopyTo(attributes1, 0);
                        AttributeArray = attributes1;
                        OnAttributeChanged(att, true);
                        return;
                    }
                }
                Attribute[] result = new Attribute[length + 1];
                attributes.CopyTo(result, 0);
                result[length] = att;
                AttributeArray = result;
                OnAttributeChanged(att, true);
            }

            /// <summary>
            /// Removes all entries equal to att and raises the event only if the array shrank.
            /// </summary>
            void IDynamicAttributeAssignment.RemoveAttribute(Attribute att)
            {
                Attribute[] attributes = AttributeArray;
                int length = attributes.Length;
                List<Attribute> collector = new List<Attribute>();
                for (int i = 0; i < length; i++)
                {
                    if (!attributes[i].Equals(att))
                    {
                        collector.Add(attributes[i]);
                    }
                }
                if (collector.Count < length)
                {
                    Attribute[] result = new Attribute[collector.Count];
                    collector.CopyTo(result);
                    AttributeArray = result;
                    OnAttributeChanged(att, false);
                }
            }

            #endregion IDynamicAttributeAssignment implementation

            private readonly EventDescriptor s_EventDescriptor;
            private readonly PropertyDescriptorLocalizer s_Localizer;
        }
        #endregion
    }
}
