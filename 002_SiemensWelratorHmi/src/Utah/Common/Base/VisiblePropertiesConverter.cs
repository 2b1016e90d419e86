/*
 * Converts property values that refer to HMI objects between names and object handles, filters
 * which properties a property grid shows, and gives a base class for business-logic objects that
 * stand in for an HMI object. UITextImageListTypeConverter turns a referenced object into its name
 * for display. It turns a typed name back into an object by searching the object managers for the
 * applicable types, or by creating a textual reference. VisiblePropertiesConverter keeps only the
 * properties named by a VisiblePropertiesAttribute on the edited object.
 * BusinessLogicManagedObject writes its own common object id and serves services for itself,
 * passing most open-link and property calls to its associated HMI object.
 * ApplicableTypePropertyDescriptor and NodePoolInfoContainer lazily build and cache per-property
 * type attributes and per-type display names and icons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Session;

/// <summary>
///  Converter that displays the properties of interests.
/// </summary>
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	///<summary>
	/// Converter for UITextImageListTypeConverter
	///</summary>
    public class UITextImageListTypeConverter : HmiObjectHandleTypeConverter
    {
		/// <summary>
		/// Shared by DoConvertFrom and DoConvertFromString and written only by _SetUtahContext;
		/// when a call's context is not a service provider, the value from an earlier call stays in
		/// place.
		/// </summary>
		private IContext utahContext;

        /// <summary>
        /// String is always accepted so the grid can show the referenced object's name; other
        /// targets follow the base converter.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            IHmiObject obj = null;
            // Only a conversion to string reads the referenced object and gives its name. Every
            // other destination, including HmiObjectHandle, goes to the base converter.
            if (destinationType == typeof(string))
            {
                // The null check applies only to string conversion, because the name is read from
                // the component behind the context, not from the passed value.
                if (context == null)
                {
                    throw new ArgumentNullException("context");
                }
                // The object is found by a chain: the edited instance must be a Component, its
                // Site an IUtahSite, the site's HmiObject an IPropertyTable, and the table entry
                // under this property's name an IHmiObject.
                Component component = context.Instance as Component;
                if (component != null)
                {
                    IUtahSite site = component.Site as IUtahSite;
                    if ((site != null) && site.HmiObject is IPropertyTable)
                    {
                        string name = context.PropertyDescriptor.Name;
                        if (((IPropertyTable)site.HmiObject)[name] is IHmiObject)
                        {
                            obj = (IHmiObject)((IPropertyTable)site.HmiObject)[name];
                        }
                    }
                }
                if (obj != null)
                {
                    return obj.Name;
                }
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            // Reached when any step of the chain fails, e.g. the instance is not a Component or
            // the property holds no IHmiObject, so the grid shows "<None>".
            return "<None>";
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Accepts both a handle and a typed name, matching the two branches in DoConvertFrom.
            if (sourceType == typeof(HmiObjectHandle) || sourceType == typeof(string))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// A handle is resolved directly when a context exists; anything else goes through
        /// DoConvertFromString, and a non-empty handle from there is turned into its object.
        /// invalidReason is always null here.
        /// </summary>
        protected override object DoConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value, out HmiMultiLanguageString invalidReason)
        {
            invalidReason = null;
            // Must run before the handle test, which depends on the context being known.
            this._SetUtahContext(context);

            if (value is HmiObjectHandle)
            {
                HmiObjectHandle oldHandle = (HmiObjectHandle)value;
                // With no context, a handle falls through to DoConvertFromString, which returns
                // HmiObjectHandle.Empty for any non-string value.
                if (utahContext != null)
                {
                    return oldHandle.GetHmiObject();
                }
            }

            object convertedObject = DoConvertFromString(context, culture, value);

            // Empty handles are returned as they are; without a context the raw handle is returned
            // instead of the object.
            if (convertedObject is HmiObjectHandle &&
                (HmiObjectHandle)convertedObject != HmiObjectHandle.Empty &&
                utahContext != null)
            {
                convertedObject = ((HmiObjectHandle)convertedObject).GetHmiObject();
            }

            return convertedObject;
        }


        /// <summary>
        /// Returns a handle for a name: Empty for non-strings, blank names, the undefined marker,
        /// or no match. Otherwise it returns the first match from the managers of the applicable
        /// types, or failing that a textual reference under the container.
        /// </summary>
        private object DoConvertFromString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string referencedObjectName = value as string;
                // A whitespace-only name such as "  " trims to "" and counts as no reference.
                if (string.IsNullOrEmpty(referencedObjectName) || string.IsNullOrEmpty(referencedObjectName.Trim()))
                {
                    return HmiObjectHandle.Empty;
                }

                // The comparison with the undefined marker is exact and case-sensitive, so it must
                // be typed as shown.
                string undefinedStr = this.GetUndefinedString(context, culture);
                if (!string.IsNullOrEmpty(undefinedStr))
                {
                    if (referencedObjectName == undefinedStr)
                    {
                        return HmiObjectHandle.Empty;
                    }
                }
                string container;
                // container is an out value and is used only later, as the fallback when no
                // manager yields a match.
                IList<Type> applicableTypes = GetApplicableTypes(context, out container);
                // Without applicable types no search or textual reference is tried and the result
                // is Empty.
                if (applicableTypes != null && applicableTypes.Count > 0)
                {
                    _SetUtahContext(context);
                    if (utahContext != null)
                    {
                        IManagerHost host = utahContext.GetService(typeof(IManagerHost)) as IManagerHost;
                        if (host != null)
                        {
                            // If the edited object has a Device, matches are limited to objects on
                            // that same device; otherwise the first object with the name is taken.
                            IHmiObject parentDevice = null;
                            IHmiObject modelObject = null;
                            if (context != null)
                            {
                                modelObject = this.HmiObjectFromObject(context.Instance);
                                if (modelObject != null)
                                {
                                    parentDevice = modelObject.Device;
                                }
                            }
                            // One selector, sorted by name ascending, is reused for every type;
                            // types are tried in list order and the first hit wins.
                            MemberSelector selector = new MemberSelector(new NameFilter(referencedObjectName), "Name ASC");
                            foreach (Type hmiType in applicableTypes)
                            {
                                IHmiObjectManagerDataAccess dataAccess = host[hmiType] as IHmiObjectManagerDataAccess;
                                if (dataAccess != null)
                                {
                                    if (parentDevice == null)
                                    {
                                        // Without a device filter, only the first element of the
                                        // sorted core collection is used and turned into a handle.
                                        using (ICoreObjectCollection objects = dataAccess.GetCoreObjectCollection(selector))
                                        {
                                            if (objects != null &&
                                                objects.Count > 0)
                                            {
                                                return HmiObjectConstants.GetHandleFromCoreObject(objects[0]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        using (IHmiObjectCollection objects = dataAccess.GetHmiObjectCollection(selector, false))
                                        {
                                            if (objects != null)
                                            {
                                                // Objects are walked in order; null entries and
                                                // objects without a device are skipped. For example,
                                                // if the editor sits on device D1 and the matches
                                                // are on D2 then D1, the second one is returned.
                                                for (int i = 0; i < objects.Count; i++)
                                                {
                                                    IHmiObject hmiObject = objects[i];
                                                    if (hmiObject != null)
                                                    {
                                                        IHmiObject hmiDevice = hmiObject.Device;
                                                        if (hmiDevice != null)
                                                        {
                                                            if (parentDevice.Handle == hmiDevice.Handle)
                                                            {
                                                                return hmiObject.Handle;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }

                            // Reached only when no type gave a match; a textual reference needs
                            // both a container manager and the edited model object.
                            if (container != null)
                            {
                                IHmiObjects container1 = host[container];
                                if (container1 != null)
                                {
                                    if (modelObject != null)
                                    {
                                        // The reference is created under the nearest parent of the
                                        // edited object in that container; a null result maps to
                                        // Empty.
                                        HmiObjectHandle parent = container1.GetNearestParent(modelObject, (string)null);
                                        IHmiObject textualReference = container1.CreateTextualReference(parent, referencedObjectName, null);
                                        if (textualReference == null)
                                        {
                                            return HmiObjectHandle.Empty;
                                        }
                                        else
                                        {
                                            return textualReference.Handle;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Covers a missing context, host or model object after the type search failed.
                    return HmiObjectHandle.Empty;
                }
            }
            return HmiObjectHandle.Empty;
        }

        /// <summary>
        /// Tries, in order: the object itself as IHmiObject, the HmiObject of an IUtahSite, the
        /// site's IHmiObject service, and the object's own IHmiObject service; null input gives
        /// null.
        /// </summary>
        private IHmiObject HmiObjectFromObject(object sourceObject)
        {
            IHmiObject hmiObject = null;
            if (sourceObject != null)
            {
                hmiObject = sourceObject as IHmiObject;
                if (hmiObject == null)
                {
                    IComponent componentSource = sourceObject as IComponent;
                    if (componentSource != null && componentSource.Site != null)
                    {
                        IUtahSite siteHmiObject = componentSource.Site as IUtahSite;
                        if (siteHmiObject != null && siteHmiObject.HmiObject != null)
                        {
                            hmiObject = siteHmiObject.HmiObject;
                        }
                        // Also used when the site is an IUtahSite whose HmiObject is null, since
                        // every component site is an ISite.
                        if (hmiObject == null)
                        {
                            ISite caSite = componentSource.Site as ISite;
                            if (caSite != null)
                            {
                                hmiObject = caSite.GetService(typeof(IHmiObject)) as IHmiObject;
                            }
                        }
                    }
                    // Runs whether or not the component path was tried, so a non-component service
                    // provider is also handled.
                    if (hmiObject == null)
                    {
                        IServiceProvider serviceProviderSource = sourceObject as IServiceProvider;
                        if (serviceProviderSource != null)
                        {
                            hmiObject = serviceProviderSource.GetService(typeof(IHmiObject)) as IHmiObject;
                        }
                    }
                }
            }
            return hmiObject;
        }

        private void _SetUtahContext(ITypeDescriptorContext context)
        {
            // Only a context that is also an IServiceProvider can supply IContext; a provider
            // without the service sets the field to null.
            IServiceProvider providerContext = context as IServiceProvider;
            if (providerContext != null)
            {
                utahContext = providerContext.GetService(typeof(IContext)) as IContext;
            }
        }

    }


    // Attribute that specifies a list of <c>Browsable</c> properties for a class
    public class VisiblePropertiesAttribute : Attribute
    {
        /// <summary>
        /// Property names kept by VisiblePropertiesConverter; the array passed in is stored as it
        /// is.
        /// </summary>
        string[] propNames;
        public VisiblePropertiesAttribute(string[] propNames){
        	this.propNames = propNames;
	}

        // returns list of property names that should be shown in the property grid.
        public string[] GetPropertyNames()
        {
            // Returns the stored array itself, so changes by a caller affect later lookups.
            return propNames;
        }

    }

	// Converter that displays the properties of interests.
    public class VisiblePropertiesConverter : ExpandableObjectConverter
    {
        public VisiblePropertiesConverter() : base() { }

        public override PropertyDescriptorCollection
          GetProperties(ITypeDescriptorContext context, object o, Attribute[] atts)
        {
            // Starts from the full base list and copies the matching descriptors into a new
            // collection.
            PropertyDescriptorCollection pdc = base.GetProperties(context, o, atts);
            PropertyDescriptorCollection tempPdc = new PropertyDescriptorCollection(new PropertyDescriptor[0]);

            // Get the names of the property values to display,
            // as specified by the VisiblePropertiesAttribute instance.
            string[] propNames = ((VisiblePropertiesAttribute)TypeDescriptor.GetAttributes(o)[typeof(VisiblePropertiesAttribute)]).GetPropertyNames();

            // Return the collection of properties.
            System.Collections.IEnumerator ie = pdc.GetEnumerator();
            // Every base descriptor is checked against every listed name, so results keep the base
            // collection's order, not the attribute's order; matching is case-sensitive.
            while (ie.MoveNext())
            {
                for (int i = 0; i < propNames.GetLength(0); i++)
                {
                    if (((PropertyDescriptor)ie.Current).Name == propNames[i])
                    {
                        tempPdc.Add((PropertyDescriptor)ie.Current);
                    }

                }
            }

            // Names with no matching property are ignored; an empty name array yields an empty
            // collection.
            return tempPdc;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Always true so the grid lets the value be expanded.
            return true;
        }
    }
}

/// <summary>
///  Business logical managed object
/// </summary>
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Describes the generic UTAH dotnet BLMO base class implementing the IBusinessLogicManagedObject interface
	/// </summary>
    public class BusinessLogicManagedObject : IServiceProvider, IBusinessLogicManagedObject, Siemens.Automation.Basics.Browsing.IBrowsable, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport, Siemens.Automation.DataExchange.IOpenLinkSupport, IHmiOpenLinkSupport
    {
        /// <summary>
        /// Written first in the common object id.
        /// </summary>
        private readonly Int16 m_TypeID;
		  // associated navigation model object (NaviMO)  
        private readonly Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject m_AssociatedHmiObject;
        /// <summary>
        /// Logical parent returned by WriteId; the constructors only accept an
        /// IBusinessLogicManagedObject or an IHmiObject here.
        /// </summary>
        private readonly Object m_Parent;
        /// <summary>
        /// Bits that say which optional parts follow the type id in the common object id.
        /// </summary>
        private ParameterFlags m_ParameterFlags ;
        private readonly int m_OptionalIndex ;
        private readonly String m_OptionalString ;
        private Siemens.Automation.Basics.DataBinding.IPropertyContainer m_PropertyContainer;
        private Siemens.Welrator.Hmi.Utah.Common.IHmiOpenLinkService m_HmiOpenLinkService;

        protected virtual bool IsDynamicsBLMO
        {
            get { return false; }
        }

        /// <summary>
        /// Leaves every field at its default, including a null parent, which WriteId rejects.
        /// </summary>
        private BusinessLogicManagedObject() { }

        /// <summary>
        /// The associated object doubles as the parent; no optional parts are set.
        /// </summary>
        public BusinessLogicManagedObject(Int16 blmoTypeId, Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject associatedHmiObject)
        {
            if (associatedHmiObject == null)
            {
                throw new ArgumentNullException("associatedHmiObject");
            }

            this.m_TypeID = blmoTypeId;

            this.m_Parent = this.m_AssociatedHmiObject = associatedHmiObject;
        }


        /// <summary>
        /// Sets the Index flag for any index, negative ones included, unlike the full constructor.
        /// </summary>
        public BusinessLogicManagedObject(Int16 blmoTypeId, Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject associatedHmiObject, int index)
        {
            if (associatedHmiObject == null)
            {
                throw new ArgumentNullException("associatedHmiObject");
            }

            this.m_TypeID = blmoTypeId;
            this.m_Parent = this.m_AssociatedHmiObject = associatedHmiObject;

            this.m_ParameterFlags |= ParameterFlags.Index;
            this.m_OptionalIndex = index;
        }


        /// <summary>
        /// Parent may differ from the associated object, e.g. another business-logic object nested
        /// under it.
        /// </summary>
        public BusinessLogicManagedObject(Int16 blmoTypeId, Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject associatedHmiObject, Object parent, int optionalIndex, String optionalString, bool extendedState)
        {
            if (associatedHmiObject == null)
            {
                throw new ArgumentNullException("associatedHmiObject");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

	    if (!(parent is IBusinessLogicManagedObject)
            && !(parent is Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject))
            {
                throw new ArgumentException("Parent of BLMO has to be of type IBusinessLogicManagedObject or IHmiObject");
            }

	    this.m_TypeID = blmoTypeId;
	    this.m_AssociatedHmiObject = associatedHmiObject;
            this.m_Parent = parent;

	    // A negative index means no index; zero is a valid index and is written.
	    if (optionalIndex >= 0)
            {
	      this.m_ParameterFlags |= ParameterFlags.Index;
	      this.m_OptionalIndex = optionalIndex;
	    }

            // Any non-null string, even an empty one, sets the String flag and is written.
            if (optionalString != null)
            {
	      this.m_ParameterFlags |= ParameterFlags.String;
	      this.m_OptionalString = optionalString;
	    }

            // Only sets the flag; the extended data comes from DoWriteExtendedCommonObjectIdState
            // when the id is written.
            if (extendedState)
            {
	        this.m_ParameterFlags |= ParameterFlags.ExtendedState;
            }
        }

        /// <summary>
        /// Asks the associated object, if it is a service provider, for its
        /// IWorkingContextProvider; otherwise returns null.
        /// </summary>
        protected virtual Object DoGetWorkingContextProvider()
        {
            IServiceProvider spProvider = this.m_AssociatedHmiObject as IServiceProvider;
            if (spProvider != null)
            {
                Siemens.Automation.Basics.IWorkingContextProvider wcpProvider = spProvider.GetService(typeof(Siemens.Automation.Basics.IWorkingContextProvider)) as Siemens.Automation.Basics.IWorkingContextProvider;
                if (wcpProvider != null)
                {
                    return wcpProvider;
                }
            }
            return null;
        }

        /// <summary>
        /// Layout: Int16 type id, one flags byte, then an Int32 index if Index is set, a string if
        /// String is set, and extended state if ExtendedState is set. For type 7 with index 2, that
        /// is 7, the flags byte, then 2.
        /// </summary>
        private void WriteCommonObjectId(Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdWriter writer)
        {
            if (format == Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat.None)
            {
                throw new ArgumentException("CommonObjectIdFormat.None", "format");
            }

            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteInt16(this.m_TypeID);

            // The DynamicsBLMO bit is added to the stored flags, so it stays set for later writes.
            if (IsDynamicsBLMO)
            {
                this.m_ParameterFlags |= ParameterFlags.DynamicsBLMO;
            }

            // The flags are cast to Byte and written as one byte.
            writer.WriteByte((Byte)this.m_ParameterFlags);

            if ((this.m_ParameterFlags & ParameterFlags.Index) != 0)
            {
                writer.WriteInt32(this.m_OptionalIndex);
            }

            if ((this.m_ParameterFlags & ParameterFlags.String) != 0)
            {
                writer.WriteString(this.m_OptionalString);
            }

            if ((this.m_ParameterFlags & ParameterFlags.ExtendedState) != 0)
            {
	        this.DoWriteExtendedCommonObjectIdState(format, writer);
	    }
        }

        /// <summary>
        /// Default writes nothing; an override must write exactly what
        /// DoInitialzeFromExtendedCommonObjectIdState reads back.
        /// </summary>
        protected virtual void DoWriteExtendedCommonObjectIdState(Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdWriter writer)
        {

        }

        /// <summary>
        /// Default reads nothing; it is paired with DoWriteExtendedCommonObjectIdState.
        /// </summary>
        protected virtual void DoInitialzeFromExtendedCommonObjectIdState(Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdReader reader)
        {

        }

        /// <summary>
        /// Returns true if the property has a DefaultValueAttribute and sets isDefaultValue from
        /// comparing it with the current value; without the attribute it returns false and
        /// isDefaultValue stays false.
        /// </summary>
        protected virtual bool DoGetIsDefaultValue(System.Reflection.PropertyInfo propertyInfo, out bool isDefaultValue)
        {
            isDefaultValue = false;

            if (propertyInfo == null)
            {
                throw new ArgumentNullException("propertyInfo");
            }

            foreach (System.ComponentModel.DefaultValueAttribute defaultValueAttribute in propertyInfo.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true))
            {
                object propertyValue = propertyInfo.GetValue(this, null);
                // Equals compares the boxed values, so a short property holding 0 against
                // DefaultValue(0), an int, is not the default. Null matches only a null default.
                isDefaultValue = (propertyValue != null) ? propertyValue.Equals(defaultValueAttribute.Value) : defaultValueAttribute.Value == null;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Built on first use from the associated object's context command processor and kept for
        /// the object's lifetime.
        /// </summary>
        protected Siemens.Automation.Basics.DataBinding.IPropertyContainer PropertyContainer
        {
            get
            {
                if (this.m_PropertyContainer == null)
                {
                    var commandProcessor = this.HmiParent.Context.CommandProcessor;
                    this.m_PropertyContainer = new GenericPropertyContainer(new ReflectionBasedPropertyAdapterFactory(this, commandProcessor));
                }
                return this.m_PropertyContainer;
            }
        }

        /// <summary>
        /// Internal entry point to the overridable check.
        /// </summary>
        internal bool GetIsDefaultValue(System.Reflection.PropertyInfo propertyInfo, out bool isDefaultValue)
        {
            return this.DoGetIsDefaultValue(propertyInfo, out isDefaultValue);
        }

        public virtual Siemens.Automation.Basics.Browsing.IBrowsableTypeInfo GetBrowsableType()
        {
            // Uses the runtime type, so each subclass reports its own type name.
            return new EsScripting.BrowsableTypeInfo(this.GetType().ToString());
        }

        public virtual Siemens.Automation.Basics.Browsing.IBrowsableCollection GetRelatedObjects(string[] relationNames, Siemens.Automation.Basics.Browsing.IBrowsingFilter filter, Siemens.Automation.Basics.Browsing.IBrowsingSorter sorter, string[] preloadAttributes, Siemens.Automation.Basics.Browsing.BrowsableCollectionBehavior collectionBehavior)
        {
            // No relations are browsable by default.
            return null;
        }

        public virtual bool IsLink { get { return false; } }

        public virtual bool SupportsMultiRelationQuery { get { return false; } }

        public virtual bool IsDeleted { get { return false; } }

        /// <summary>
        /// Maps the supported service types to this object, the working context provider or the
        /// property container; any other type gives null.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (typeof(Siemens.Automation.Basics.Browsing.IBrowsable) == serviceType)
            {
                return this;
            }
            else if (typeof(IBusinessLogicManagedObject) == serviceType)
            {
                return this;
            }
            else if (typeof(Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport) == serviceType)
            {
                return this;
            }
            else if (typeof(Siemens.Automation.Basics.IWorkingContextProvider) == serviceType)
            {
                return this.DoGetWorkingContextProvider();
            }
            else if (typeof(Siemens.Automation.Basics.DataBinding.IPropertyContainer) == serviceType)
            {
                return this.PropertyContainer;
            }
            else if (typeof(IHmiOpenLinkSupport) == serviceType)
            {
                return this;
            }
            else if (typeof(Siemens.Automation.DataExchange.IOpenLinkSupport) == serviceType)
            {
                return this;
            }

            return null;
        }

        public virtual void Delete()
        {
            // Always throws, in line with IsUndeletable returning true.
            throw new NotSupportedException();
        }

        public virtual bool IsUndeletable { get { return true; } }

        public virtual bool AddLink(string relationName, object targetObject, object sourceObject)
        {
            return false;
        }

        public virtual bool RemoveLink(string relationName, object targetObject, object sourceObject)
        {
            return false;
        }

        /// <summary>
        /// This is the associated object, not m_Parent; with the full constructor the two can
        /// differ.
        /// </summary>
        public virtual IHmiObject HmiParent { get { return this.m_AssociatedHmiObject; } }

        /// <summary>
        /// Public entry to the extended-state reader hook.
        /// </summary>
        public void InitialzeFromExtendedCommonObjectIdState(Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdReader reader)
        {
            this.DoInitialzeFromExtendedCommonObjectIdState(format, reader);
        }

        string Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport.ResolverDlcId
        {
            get
            {
                // Fixed id of the service that resolves ids written here.
                return "Siemens.Welrator.Hmi.Utah.Common.Services.HmiCommonObjectIdService";
            }
        }

        /// <summary>
        /// Writes this object's part of the id and returns its parent, so the caller continues the
        /// id with the parent's part.
        /// </summary>
        object Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdSupport.WriteId(object commonObject, Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Siemens.Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdWriter writer)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException("commonObject");
            }

            if (format == Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat.None)
            {
                throw new ArgumentException("CommonObjectIdFormat.None", "format");
            }

            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // All public constructors set a parent, so this fails only for an object built without
            // one.
            if (this.m_Parent == null)
            {
                throw new InvalidOperationException("Requesting a common object id from a BLMO requires a valid logical parent");
            }

            this.WriteCommonObjectId(format, writer);

            return this.m_Parent;
        }

        bool IHmiOpenLinkSupport.GetOpenLink(string relation, Siemens.Automation.Basics.Browsing.IBrowsable destination, out string openLink)
        {
            return DoGetOpenLink(relation, destination, out openLink);
        }

        /// <summary>
        /// By default forwards to the associated object, which must implement IHmiOpenLinkSupport.
        /// </summary>
        protected virtual bool DoGetOpenLink(string relation, Siemens.Automation.Basics.Browsing.IBrowsable destination, out string openLink)
        {
            return ((IHmiOpenLinkSupport)(object)this.HmiParent).GetOpenLink(relation, destination, out openLink);
        }

        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, Siemens.Automation.Basics.Browsing.IBrowsable>> IHmiOpenLinkSupport.ResolveOpenLinks(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> relationToOpenLink)
        {
            return this.DoResolveOpenLinks(relationToOpenLink);
        }

        protected virtual System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, Siemens.Automation.Basics.Browsing.IBrowsable>> DoResolveOpenLinks(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> relationToOpenLink)
        {
            return ((IHmiOpenLinkSupport)(object)this.HmiParent).ResolveOpenLinks(relationToOpenLink);
        }

        Siemens.Automation.Basics.Browsing.IBrowsable IHmiOpenLinkSupport.ResolveOpenLink(string relation, string openLink)
        {
            return this.DoResolveOpenLink(relation, openLink);
        }

        protected virtual Siemens.Automation.Basics.Browsing.IBrowsable DoResolveOpenLink(string relation, string openLink)
        {
            return ((IHmiOpenLinkSupport)(object)this.HmiParent).ResolveOpenLink(relation, openLink);
        }

        System.ComponentModel.PropertyDescriptor IHmiOpenLinkSupport.GetPropertyDescriptor(string name)
        {
            return this.DoGetPropertyDescriptor(name);
        }

        /// <summary>
        /// Looks up this object's own properties first. Failing that, it takes the associated
        /// object's descriptor and wraps it so it can be used against this object.
        /// </summary>
        protected virtual System.ComponentModel.PropertyDescriptor DoGetPropertyDescriptor(string name)
        {
            System.ComponentModel.PropertyDescriptor pd = TypeDescriptor.GetProperties(this)[name];
            if (pd != null)
            {
                return pd;
            }

            pd = ((IHmiOpenLinkSupport)(object)this.HmiParent).GetPropertyDescriptor(name);
            if (pd == null)
            {
                return null;
            }

            // The delegate maps a component to its HmiParent and throws ArgumentException for
            // anything that is not an IBusinessLogicManagedObject, including null.
            return new BLMOPropertyDescriptor(this.HmiParent.GetType(), pd, component =>
            {
                var blmo = component as IBusinessLogicManagedObject;
                if (blmo == null)
                {
                    throw new ArgumentException(string.Format("Expected component of type 'IBusinessLogicManagedObject' but found '{0}'", component != null ? component.GetType().Name : "<null>"));
                }

                return blmo.HmiParent;
            });
        }

        string IHmiOpenLinkSupport.GetHmiPropertyForBrowsableRelation(string relation)
        {
            return this.DoGetHmiPropertyForBrowsableRelation(relation);
        }

        protected virtual string DoGetHmiPropertyForBrowsableRelation(string relation)
        {
            return ((IHmiOpenLinkSupport)(object)this.HmiParent).GetHmiPropertyForBrowsableRelation(relation);
        }

        object IHmiOpenLinkSupport.GetProperty(string propertyName, out Utah.Common.Base.PropertyResults propertyResult)
        {
            return this.DoGetProperty(propertyName, out propertyResult);
        }

        protected virtual object DoGetProperty(string propertyName, out Utah.Common.Base.PropertyResults propertyResult)
        {
            // Uses DoGetPropertyDescriptor, so properties of the associated object are reachable
            // through this object.
            System.ComponentModel.PropertyDescriptor pd = this.DoGetPropertyDescriptor(propertyName);
            if (pd == null)
            {
                propertyResult = Utah.Common.Base.PropertyResults.PropertyNotExist;
                return null;
            }

            // Successfull is the value's spelling in PropertyResults.
            propertyResult = Utah.Common.Base.PropertyResults.Successfull;
            return pd.GetValue(this);
        }

        Utah.Common.Base.PropertyResults IHmiOpenLinkSupport.SetProperty(string propertyName, object propertyValue)
        {
            return this.DoSetProperty(propertyName, propertyValue);
        }

        protected virtual Utah.Common.Base.PropertyResults DoSetProperty(string propertyName, object propertyValue)
        {
            // A missing property yields PropertyNotExist without writing anything.
            System.ComponentModel.PropertyDescriptor pd = this.DoGetPropertyDescriptor(propertyName);
            if (pd == null)
            {
                return Utah.Common.Base.PropertyResults.PropertyNotExist;
            }

            pd.SetValue(this, propertyValue);
            return Utah.Common.Base.PropertyResults.Successfull;
        }

        bool IHmiOpenLinkSupport.CanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, Utah.Common.Base.ValidationScenario validationScenario)
        {
            return this.DoCanWrite(propertyName, valueToValidate, noUserInteraction, out invalidReason, validationScenario);
        }

        /// <summary>
        /// Validation is always decided by the associated object.
        /// </summary>
        protected virtual bool DoCanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, Utah.Common.Base.ValidationScenario validationScenario)
        {
            return ((IHmiOpenLinkSupport)(object)this.HmiParent).CanWrite(propertyName, valueToValidate, noUserInteraction, out invalidReason, validationScenario);
        }

        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> IHmiOpenLinkSupport.SortOpenLinks(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> relationToOpenLink)
        {
            return this.DoSortOpenLinks(relationToOpenLink);
        }

        protected virtual System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> DoSortOpenLinks(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> relationToOpenLink)
        {
            return ((IHmiOpenLinkSupport)(object)this.HmiParent).SortOpenLinks(relationToOpenLink);
        }

        string Automation.DataExchange.IOpenLinkSupport.GetOpenLink(Automation.Basics.Browsing.IBrowsable source, string relation, Automation.Basics.Browsing.IBrowsable destination)
        {
            // The source argument is ignored; this object is always passed as the source.
            return this.HmiOpenLinkService.GetOpenLink(this, relation, destination);
        }

        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, Automation.Basics.Browsing.IBrowsable>> Automation.DataExchange.IOpenLinkSupport.ResolveOpenLink(Automation.Basics.Browsing.IBrowsable source, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> relationToOpenLink)
        {
            return this.HmiOpenLinkService.ResolveOpenLinks(this, relationToOpenLink);
        }

        /// <summary>
        /// Fetched from the associated object's context on first use; a null result is not kept, so
        /// the lookup is retried next time.
        /// </summary>
        private IHmiOpenLinkService HmiOpenLinkService
        {
            get
            {
                if (this.m_HmiOpenLinkService == null)
                {
                    m_HmiOpenLinkService = this.HmiParent.Context.GetService(typeof(IHmiOpenLinkService)) as IHmiOpenLinkService;
                }

                return this.m_HmiOpenLinkService;
            }
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Represents an internal class defining a descriptor for an applicable type.
    /// </summary>
    internal sealed class ApplicableTypePropertyDescriptor
    {
        /// <summary>
        /// Descriptor whose component type and name drive the attribute lookup.
        /// </summary>
        private readonly PropertyDescriptor s_PropertyDescriptor = null;
        private List<ApplicableType> m_applicableTypeAttributes = new List<ApplicableType>();
        private IList<string> m_applicableTypeNames = new List<string>();
        private readonly IList<ApplicableTypeInfo> s_ApplicableTypeTypes = new List<ApplicableTypeInfo>();

        internal ApplicableTypePropertyDescriptor(PropertyDescriptor descriptor)
        {
            if (descriptor == null)
            {
                throw new ArgumentNullException("descriptor");
            }
            s_PropertyDescriptor = descriptor;
        }

        /// <summary>
        /// Filled when empty and sorted by ApplicableTypesHandler.CompareApplicableTypes; a
        /// property with no attributes is searched again on every access.
        /// </summary>
        internal IList<ApplicableType> ApplicableTypeAttributes
        {
            get
            {
                if (m_applicableTypeAttributes.Count < 1)
                {
                    m_applicableTypeAttributes = new List<ApplicableType>();

                    // Reflection is tried first, including inherited attributes, via the component
                    // type's property of the same name.
                    System.Reflection.PropertyInfo propertyInfo = s_PropertyDescriptor.ComponentType.GetProperty(s_PropertyDescriptor.Name);
                    if (propertyInfo != null)
                    {
                        object[] tempAttributes = propertyInfo.GetCustomAttributes(typeof(ApplicableType), true);
                        ApplicableType[] applicableTypes = tempAttributes as ApplicableType[];
                        if (applicableTypes != null)
                        {
                            m_applicableTypeAttributes = new List<ApplicableType>(applicableTypes);
                        }
                    }

                    // Falls back to the descriptor's own attributes, which can include ones added
                    // at runtime.
                    if (m_applicableTypeAttributes.Count < 1)
                    {
                        foreach (Attribute attribute in s_PropertyDescriptor.Attributes)
                        {
                            ApplicableType attr = attribute as ApplicableType;
                            if (attr != null)
                            {
                                m_applicableTypeAttributes.Add(attr);
                            }
                        }
                    }

                    m_applicableTypeAttributes.Sort(ApplicableTypesHandler.CompareApplicableTypes);
                }
                // Wrapped read-only so callers cannot change the cached list.
                return new System.Collections.ObjectModel.ReadOnlyCollection<ApplicableType>(m_applicableTypeAttributes);
            }
        }

        internal IList<string> ApplicableTypeNames
        {
            get
            {
                // Filled in the same order as ApplicableTypeAttributes, and rebuilt while empty.
                if (m_applicableTypeNames.Count < 1)
                {
                    m_applicableTypeNames = new List<string>();
                    foreach (ApplicableType attrs in ApplicableTypeAttributes)
                    {
                        m_applicableTypeNames.Add(attrs.TypeName);
                    }
                }
                return new System.Collections.ObjectModel.ReadOnlyCollection<string>(m_applicableTypeNames);
            }
        }


        internal IList<ApplicableTypeInfo> ApplicableTypeTypes
        {
            get
            {
                // Filled once, as the list itself is readonly; null attributes are skipped.
                if (s_ApplicableTypeTypes.Count < 1)
                {
                    foreach (ApplicableType attrs in ApplicableTypeAttributes)
                    {
                        if (attrs != null)
                        {
                            if (attrs.Type != null)
                            {
                                s_ApplicableTypeTypes.Add(new ApplicableTypeInfo(attrs.Type, true));
                            }
                            else
                            {
                                // An attribute without a Type still adds an entry, built from an
                                // empty name.
                                s_ApplicableTypeTypes.Add(new ApplicableTypeInfo(string.Empty));
                            }
                        }
                    }
                }
                return new System.Collections.ObjectModel.ReadOnlyCollection<ApplicableTypeInfo>(s_ApplicableTypeTypes);
            }
        }
    }
}

///<summary>
///  Represents nodepool
///</summary>
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Caches NodePoolInfo entries per type and subtype key, filling each entry on first request.
	/// </summary>
	internal class NodePoolInfoContainer : INodePoolInfoContainer
    {
        internal NodePoolInfoContainer()
        {
        }

        /// <summary>
        /// Key is the type's full name, optionally followed by "." and the subtype name.
        /// </summary>
        private readonly System.Collections.Generic.IDictionary<string, NodePoolInfo> s_CachedNodePoolInfos = new System.Collections.Generic.Dictionary<string, NodePoolInfo>();

        public NodePoolInfo GetNodePoolInfo(Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject modelObject)
        {
            if (modelObject == null)
            {
                throw new System.ArgumentNullException("modelObject");
            }

            // Uses the model object's type and subtype name, so subtypes get their own entry.
            return GetNodePoolInfo(modelObject.HmiType, modelObject.SubType.Name);
        }

        public NodePoolInfo GetNodePoolInfo(System.Type hmiType)
        {
            return GetNodePoolInfo(hmiType, null);
        }

        public NodePoolInfo GetNodePoolInfo(string hmiTypeName)
        {
            return GetNodePoolInfo(hmiTypeName, null);
        }

        public Siemens.Welrator.Hmi.Utah.Common.Base.NodePoolInfo GetNodePoolInfo(string hmiTypeName, string subTypeName)
        {
            // A null or empty type name throws ArgumentNullException before resolving.
            if (string.IsNullOrEmpty(hmiTypeName))
            {
                throw new System.ArgumentNullException("hmiTypeName");
            }
            return GetNodePoolInfo(TypeResolver.Resolve(hmiTypeName), subTypeName);
        }

        /// <summary>
        /// For type A.B.Screen with subtype Popup the key is "A.B.Screen.Popup". A subtype equal to
        /// "A.B.Screen", or null, gives "A.B.Screen".
        /// </summary>
        private Siemens.Welrator.Hmi.Utah.Common.Base.NodePoolInfo GetNodePoolInfo(System.Type hmiType, string subTypeName)
        {
            if (null == hmiType)
            {
                throw new System.ArgumentNullException("hmiType");
            }
            string cacheString = hmiType.FullName;
            if (false == string.IsNullOrEmpty(subTypeName) && subTypeName != cacheString)
            {
                cacheString = cacheString + "." + subTypeName;
            }
            if (this.s_CachedNodePoolInfos.ContainsKey(cacheString))
            {
                return this.s_CachedNodePoolInfos[cacheString];
            }
            // The entry is built once per key and reused by later calls.
            this.s_CachedNodePoolInfos[cacheString] = CreateInstanceNodeEntry(hmiType, subTypeName);
            return this.s_CachedNodePoolInfos[cacheString];
        }

        /// <summary>
        /// Returns an empty NodePoolInfo when the type has no manager information. Otherwise it
        /// reads the default name, icon and create bitmap from the resource container named by
        /// PECoreObjectType, or from the type's own resources.
        /// </summary>
        private NodePoolInfo CreateInstanceNodeEntry(System.Type hmiType, string subTypeName)
        {
            NodePoolInfo newNode = new NodePoolInfo();

            System.Collections.Generic.IDictionary<string, object> managerInfo = Siemens.Welrator.Hmi.Utah.Project.InfoPool.Instance.GetManagerInformation(hmiType.FullName);
            if (managerInfo != null)
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.Load("Siemens.Welrator.Hmi.Global");
                string resourceContainer = null;

                object resourceContainerObject;
                if (managerInfo.TryGetValue("PECoreObjectType", out resourceContainerObject))
                {
                    resourceContainer = resourceContainerObject as string;
                }
                newNode.HmiTypeName = hmiType.Name;
                if (!string.IsNullOrEmpty(resourceContainer))
                {
                    System.Resources.ResourceManager resource = new System.Resources.ResourceManager(resourceContainer, assembly);
                    // The tag uses the subtype name when given, e.g. "$this.Popup", then
                    // ".SingularName" and ".Icon" are appended.
                    string tag = string.IsNullOrEmpty(subTypeName) ? "$this." + hmiType.Name : "$this." + subTypeName;

                    newNode.DefaultName = resource.GetObject(tag + ".SingularName") as string;

                    newNode.HmiTypeIcon = resource.GetObject(tag + ".Icon") as System.Drawing.Icon;

                    // If no type-specific name exists, both name and icon are replaced by the
                    // container's generic entries.
                    if (string.IsNullOrEmpty(newNode.DefaultName))
                    {
                        newNode.DefaultName = resource.GetObject("$this.SingularName") as string;
                        newNode.HmiTypeIcon = resource.GetObject("$this.Icon") as System.Drawing.Icon;
                    }

                    newNode.HmiCreateTypeBitmap = resource.GetObject("ICO_HMI_CreateType") as System.Drawing.Bitmap;
                }
                else
                {
                    // Without a container, resources come from the type's own resources, and only
                    // the generic name and icon are read.
                    System.Resources.ResourceManager resource = new System.Resources.ResourceManager(hmiType);
                    newNode.DefaultName = resource.GetObject("$this.SingularName") as string;

                    newNode.HmiTypeIcon = resource.GetObject("$this.Icon") as System.Drawing.Icon;
                }
            }

            return newNode;
        }
    }
}
