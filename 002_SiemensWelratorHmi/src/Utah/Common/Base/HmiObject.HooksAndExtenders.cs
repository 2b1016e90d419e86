/*
 * Gives the abstract HMI base object its default behaviour for object-frame hooks, property
 * containers, browsing, open links, reset and delta-online-load consent. Almost every explicit
 * interface member forwards to a protected virtual Do* method, so subclasses change behaviour by
 * overriding that method rather than the interface. The defaults do nothing, allow the operation,
 * return null, or pass their input through unchanged. The forwarder and extender property
 * containers share one lazily built adapter cache, adapterlist, and the "Comment" name is routed
 * to dedicated adapter and text-category code. Create and delete consent runs through the device
 * proxy and delta online load services before any user prompt.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.AlarmServices.Interfaces;
using Siemens.Automation.SearchReplace.BL;
using Siemens.Welrator.Hmi.BL.Common;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Common.GlobalSearch;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Welrator.Hmi.Utah.Globalization;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Action = Siemens.Automation.ObjectFrame.Meta.Action;

public abstract partial class HmiObject : IDeviceProvider,
                                  IHmiObject,
                                  IHmiBusinessLogicObject,
                                  IHmiObjectNavigation,
                                  IHmiObjectContainer,
                                  IHmiObjectCopySupport,
                                  IHmiObjectState,
                                  IHmiObjectEvents,
                                  IHmiObjectEventsHook,
                                  IAdditionalFilter,
                                  IPropertyAccess,
                                  IPropertyValid,
                                  IInitData,
                                  IPropertyAccessRaw,
                                  IHmiObjectResources,
                                  IHmiObjectManagerResources,
                                  IHmiBaseInfo,
                                  IHmiObjectInfo,
                                  IHmiObjectGeneratorSettings,
                                  IHmiObjectParentNotification,
                                  IBusinessLogicObject,
                                  IExtendedServiceProvider,
                                  IHmiOpenLinkSupport,
                                  ICommonReset,
                                  IInitializeHook,
                                  ICoreHook,
                                  ICanCopyHook,
                                  ICopyHook,
                                  ICanDeleteHook,
                                  IDeletingHook,
                                  IDeleteHook,
                                  ICanMoveHook,
                                  IMovingHook,
                                  IMoveHook,
                                  IFlushHook,
                                  ILinkChangingHook,
                                  IObjectChangingHook,
                                  IObjectChangedHook,
                                  ICanInsertHook,
                                  IInsertHook,
                                  IRelinkTextualReferenceHook,
                                  ICoreDynamic,
                                  IPropertyContainerForwarder,
                                  IPropertyContainerExtender,
                                  IBrowsableExtender,
                                  Automation.DataExchange.IOpenLinkSupport,
                                  System.IServiceProvider,
                                  IEventNotification,
                                  IBusinessLogicNotification,
                                  IRebuildCache,
                                  IExpandoKeyCachingController
{
    #region INTERFACES

    #region IMoveHook

    // Explicit implementation, so the hook is reachable only through IMoveHook while subclasses
    // customise it by overriding DoMove.
    void IMoveHook.OnMove(Action action, ICoreObject moveObject, ICopyContext copyContext)
    {
        this.DoMove(action, moveObject, copyContext);
    }

    // Default move handling is a no-op; overrides receive the same action, moved object and copy
    // context unchanged.
    protected virtual void DoMove(Action action, ICoreObject moveObject, ICopyContext copyContext)
    {
    }

    #endregion

    #region IMovingHook

    // Forwards the moving notification to the overridable DoMoving without any filtering.
    void IMovingHook.OnMoving(Action action, ICoreObject moveObject, ICopyContext copyContext)
    {
        this.DoMoving(action, moveObject, copyContext);
    }

    protected virtual void DoMoving(Action action, ICoreObject moveObject, ICopyContext copyContext)
    {
    }

    #endregion

    #region IObjectChangedHook

    // The single-argument overload wraps its event in a one-element array, so both overloads reach
    // the same DoObjectChanged and overrides only handle the array form.
    void IObjectChangedHook.OnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs eventArg)
    {
        this.DoObjectChanged(changedObject, new Automation.ObjectFrame.Events.ObjectChangedEventArgs[] { eventArg });
    }

    void IObjectChangedHook.OnObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs[] eventArgs)
    {
        this.DoObjectChanged(changedObject, eventArgs);
    }

    // Default ignores change notifications; overrides must cope with arrays of any length,
    // including one element from the single-event overload.
    protected virtual void DoObjectChanged(ICoreObject changedObject, Automation.ObjectFrame.Events.ObjectChangedEventArgs[] eventArgs)
    {
    }

    #endregion

    #region IObjectChangingHook

    // As with the changed hook, the single event becomes a one-element array so DoObjectChanging
    // is the only override point.
    void IObjectChangingHook.OnObjectChanging(ICoreObject changingObject, ObjectChangingEventArgs eventArg)
    {
        this.DoObjectChanging(changingObject, new ObjectChangingEventArgs[] { eventArg });
    }

    void IObjectChangingHook.OnObjectChanging(ICoreObject changingObject, ObjectChangingEventArgs[] eventArgs)
    {
        this.DoObjectChanging(changingObject, eventArgs);
    }

    protected virtual void DoObjectChanging(ICoreObject changingObject, ObjectChangingEventArgs[] eventArgs)
    {
    }

    #endregion

    #region IInsertHook

    // Insertion checks go through DoCanInsert; because its default returns true, an object accepts
    // every insertion unless a subclass vetoes it.
    bool ICanInsertHook.OnCanInsert(Action action, ICoreObject objectToInsert, ICoreObject targetParent, ICopyContext copyContext)
    {
        return this.DoCanInsert(action, objectToInsert, targetParent, copyContext);
    }

    protected virtual bool DoCanInsert(Action action, ICoreObject objectToInsert, ICoreObject targetParent, ICopyContext copyContext)
    {
        return true;
    }

    // Performs no work itself; any reaction to an insertion belongs in an override of DoInsert.
    void IInsertHook.OnInsert(Action action, ICoreObject objectToInsert, ICoreObject targetParent, ICopyContext copyContext)
    {
        this.DoInsert(action, objectToInsert, targetParent, copyContext);
    }

    protected virtual void DoInsert(Action action, ICoreObject objectToInsert, ICoreObject targetParent, ICopyContext copyContext)
    {
    }

    #endregion

    #region IRelinkTextualReferenceHook

    // Both tref and linkedObject must be non-null or ArgumentNullException is thrown;
    // closingObject is passed on without a check. The change notification below is sent before
    // DoRelinkTextualReference runs, so it goes out whatever that override later returns.
    bool IRelinkTextualReferenceHook.OnRelinkTextualReference(ICoreObject tref, ICoreObject closingObject, ICoreObject linkedObject, RelationId linkingRelationId)
    {
        if (tref == null)
        {
            throw new ArgumentNullException(nameof(tref));
        }
        if (linkedObject == null)
        {
            throw new ArgumentNullException(nameof(linkedObject));
        }
        // The manager maps the relation id to an HMI property name; a null or empty result means
        // no property is tied to this relation, and the notification is skipped.
        string relinkTextualReferenceProperty = ((HmiObjectManager)m_Manager).GetRelinkTextualReferenceProperty(linkingRelationId);
        if (!string.IsNullOrEmpty(relinkTextualReferenceProperty) && !this.IsDeleted)
        {
            // The service is looked up by its full type name; the 'as' cast yields null when it is
            // missing or of another type, and the null-conditional call then skips the
            // notification instead of throwing.
            IChangeHookService changeHookService = ((IHmiServiceProvider)Context).GetService("Siemens.Welrator.Hmi.Utah.Common.Services.IChangeHookService") as IChangeHookService;
            changeHookService?.OnObjectLinkChanged(linkedObject, AffectedCategories.All, relinkTextualReferenceProperty, Device);
        }
        return this.DoRelinkTextualReference(tref, closingObject, linkedObject, linkingRelationId);
    }

    // Default relinking result is true; overrides may return false to report that the relink was
    // not handled.
    protected virtual bool DoRelinkTextualReference(ICoreObject tref, ICoreObject closingObject, ICoreObject linkedObject, RelationId linkingRelationId)
    {
        return true;
    }

    #endregion

    #region IDynamicExtension Members

    [IsXmlAttribute]
    [TypeConverter(typeof(DynamicsToXmlStringConverter))]
    public virtual IGenericAttributeSet DynamicAttributes
    {
        get
        {
            if (this.dynamicAttributes == null)
            {
                // Step 1: Get the attribute set from this Object
                this.dynamicAttributes = this.m_CoreObject.GetAttributeSet(typeof(IDynamicAttributes), false) as IGenericAttributeSet;
                // Step 2: Check if it is not NULL
                if (this.dynamicAttributes != null)
                {
                    // Step 3: Wrap the attribute set to marshall changes of the underlying expando object
                    // Marshalling means that all changes are caught, transformed and a change notification event is fired.
                    this.dynamicAttributes = new ExpandoAttributeSetWrapper(this.dynamicAttributes, this);
                }
            }
            return this.dynamicAttributes;
        }
    }

    // Same lazy lookup and wrapping as DynamicAttributes, but for the link attribute set and
    // cached in its own field, so the two sets never share a wrapper.
    public virtual IGenericAttributeSet DynamicLinkAttributes
    {
        get
        {
            if (this.dynamicLinkAttributes == null)
            {
                // Step 1: Get the attribute set from this Object
                this.dynamicLinkAttributes = this.m_CoreObject.GetAttributeSet(typeof(IDynamicLinkAttributes), false) as IGenericAttributeSet;
                // Step 2: Check if it is not NULL
                if (this.dynamicLinkAttributes != null)
                {
                    // Step 3: Wrap the attribute set to marshall changes of the underlying expando object
                    // Marshalling means that all changes are caught, transformed and a change notification event is fired.
                    this.dynamicLinkAttributes = new ExpandoAttributeSetWrapper(this.dynamicLinkAttributes, this);
                }
            }
            return this.dynamicLinkAttributes;
        }
    }

    #endregion

    #region IDynamicChangedNotification Members

    // The event is raised only when events are not suspended, the event container exists and at
    // least one listener is registered; otherwise the args are dropped, not queued for later.
    public void OnDynamicChanged(HmiDynamicChangedEventArgs args)
    {
        if (!this.EventsSuspended() && (m_Events != null) && m_Events.HasListeners("DynamicChangedEvent"))
        {
            m_Events.InvokeDynamicChangedEvent(this, args);
        }
    }

    #endregion

    #region IEstablishedMethods Members

    // Public entry point that delegates to DoValidateReference, so subclasses change reference
    // validation by overriding that method, not this one.
    public bool ValidateReference(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
    {
        return this.DoValidateReference(propertyName, valueToValidate, out invalidReason, reason);
    }

    // Lets external callers raise this object's change notification through OnObjectChanged with
    // the given category, property name and old value.
    public void FireOnObjectChanged(AffectedCategories affectedCategory, string propertyName, object oldValue,
                                    Automation.ObjectFrame.Events.CoreObjectEventArgs coreArgs)
    {
        this.OnObjectChanged(affectedCategory, propertyName, oldValue, coreArgs);
    }

    #endregion

    #region IExpandoKeyCachingController Members

    /// <summary>
    /// Returns true, iff the underlying manager supports dynamics.
    /// </summary>
    [NotScan]
    public bool SupportsDynamics
    {
        get
        {
            // With no manager this is false without asking; otherwise the manager decides per
            // object, and the cast requires the manager to be an HmiObjectManager.
            return (this.m_Manager != null) && ((HmiObjectManager)m_Manager).SupportsDynamics(this);
        }
    }

    /// <summary>
    /// Access to the cache of the dynamics.
    /// </summary>
    public IDictionary Dynamics
    {
        get
        {
            // Returns null when no dynamic service is available; otherwise the service supplies
            // the dynamics dictionary for this object on each read.
            return this.DynamicService != null ? this.DynamicService.GetDynamics(this) : null;
        }
    }

    #endregion

    #region IPropertyContainerForwarder Members

    // Forwarder listeners are kept in objectChanged, separate from the extender's
    // extendedObjectChanged, so each container raises only its own subscribers.
    event EventHandler IPropertyContainerForwarder.ObjectChanged
    {
        add
        {
            objectChanged += value;
        }
        remove
        {
            objectChanged -= value;
        }
    }

    IList<string> IPropertyContainerForwarder.Properties
    {
        get
        {
            return this.DoGetForwardedPropertyNames();
        }
    }

    IPropertyAdapter IPropertyContainerForwarder.this[string name]
    {
        get
        {
            return this.DoGetForwardedPropertyAdapter(name);
        }
    }

    // Builds a new list on every call and keeps only names that the manager maps to a core
    // attribute, adding the attribute's full name. For example, if only "Name" of ["Name", "Foo"]
    // maps, the result holds just that attribute's full name. A null name list gives null, not an
    // empty list.
    protected virtual IList<string> DoGetForwardedPropertyNames()
    {
        IList<string> propertyNames = this.DoGetPropertyNames();
        IList<string> all = null;
        if (propertyNames != null)
        {
            all = new List<string>();
            foreach (string name in propertyNames)
            {
                HmiAttributeInfo ai;
                if (Manager.MapToCoreAttribute(name, out ai))
                {
                    all.Add(ai.FullName);
                }
            }
        }
        return all;
    }

    // Adapters are cached in adapterlist, which GetAdapter shares, so a name used by both
    // containers resolves to the same adapter instance.
    protected virtual IPropertyAdapter DoGetForwardedPropertyAdapter(string name)
    {
        IPropertyAdapter adapter = null;
        if ((InstanceProxy == null) && this.IsCoreNameProperty(name))
        {
            return null;
        }

        // On a cache miss an adapter is created only for names in the forwarded property list;
        // unknown names return null and are not cached, so they are checked again on each call.
        if ((adapterlist == null) || !adapterlist.TryGetValue(name, out adapter))
        {
            if (((IPropertyContainerForwarder)this).Properties.Contains(name))
            {
                if (adapterlist == null)
                {
                    adapterlist = new Dictionary<string, IPropertyAdapter>();
                }
                if (name != null)
                {
                    // Only the text after the last dot names the .NET property, e.g. "A.B.Text"
                    // gives "Text"; a name without a dot is used whole.
                    int lastPointIdx = name.LastIndexOf('.');
                    string propertyName = (-1 < lastPointIdx) ? name.Substring(lastPointIdx + 1) : name;
                    PropertyDescriptor property = TypeDescriptor.GetProperties(this)[propertyName];
                    // A custom adapter registered for the property descriptor wins; otherwise a
                    // generic PropertyAccessAdapter reads and writes the property by its short
                    // name.
                    adapter = HmiObjectConstants.GetCustomPropertyAdapter(this, property);
                    if (adapter == null)
                    {
                        adapter = new PropertyAccessAdapter(this, propertyName);
                    }
                    // The cache key is the full qualified name, while the adapter itself works on
                    // the short name.
                    adapterlist.Add(name, adapter);
                }
            }
        }
        return adapter;
    }

    private bool IsCoreNameProperty(string name)
    {
        return (name != "Siemens.Automation.ObjectFrame.ICoreAttributes.Name");
    }

    #endregion

    #region IPropertyContainerExtender Members

    /// <summary>
    /// Returns the property container adapter for the property with property name <paramref name="name"/>.
    /// </summary>
    IPropertyAdapter IPropertyContainerExtender.this[string name]
    {
        get
        {
            // A null name throws. "Comment" goes straight to GetAdapter and bypasses the virtual
            // DoGetExtendedPropertyAdapter, so overrides cannot replace the comment adapter.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name.Equals("Comment"))
            {
                return GetAdapter("Comment");
            }
            return this.DoGetExtendedPropertyAdapter(name);
        }
    }
    /// <summary>
    /// Returns the list of provided property names.
    /// </summary>
    IList<string> IPropertyContainerExtender.Properties
    {
        get
        {
            return this.DoGetExtendedPropertyNames();
        }
    }
    // Extender listeners are stored in extendedObjectChanged, independent of the forwarder event.
    event EventHandler IPropertyContainerExtender.ObjectChanged
    {
        add
        {
            this.extendedObjectChanged += value;
        }
        remove
        {
            this.extendedObjectChanged -= value;
        }
    }
    /// <summary>
    /// Strips a leading "HmiObject." from <paramref name="name"/> and returns the adapter for that property,
    /// or <c>null</c> if this object does not provide it.
    /// </summary>
    protected virtual IPropertyAdapter DoGetExtendedPropertyAdapter(string name)
    {
        if (name == null)
        {
            throw new ArgumentNullException("name");
        }
        // Because the prefix is removed before the lookup, "HmiObject.Text" and "Text" share one
        // cache entry and one adapter.
        if (name.StartsWith("HmiObject."))
        {
            name = name.Substring("HmiObject.".Length);
        }
        return GetAdapter(name);
    }

    // Returns null without caching while there is no instance proxy. Otherwise an adapter is
    // created, with a custom adapter preferred and PropertyAccessAdapter as fallback, only for
    // names listed by DoGetExtendedPropertyNames, and it is cached under the unqualified name.
    private IPropertyAdapter GetAdapter(string name)
    {
        IPropertyAdapter adapter = null;
        if (this.InstanceProxy == null)
        {
            return adapter;
        }
        if ((adapterlist == null) || !adapterlist.TryGetValue(name, out adapter))
        {
            // The name list is queried again on every cache miss, so a name added to the list
            // later becomes resolvable, while an adapter already cached stays cached.
            if (this.DoGetExtendedPropertyNames().Contains(name))
            {
                if (adapterlist == null)
                {
                    adapterlist = new Dictionary<string, IPropertyAdapter>();
                }
                PropertyDescriptor property = TypeDescriptor.GetProperties(this)[name];
                adapter = HmiObjectConstants.GetCustomPropertyAdapter(this, property);
                if (adapter == null)
                {
                    adapter = new PropertyAccessAdapter(this, name);
                }
                adapterlist.Add(name, adapter);
            }
        }
        return adapter;
    }
    /// <summary>
    /// Calls <see cref="DoGetPropertyNames"/>.
    /// </summary>
    protected virtual IList<string> DoGetExtendedPropertyNames()
    {
        return this.DoGetPropertyNames();
    }
    /// <summary>
    /// Returns the property container adapter for the property with name <paramref name="propertyName"/>.
    /// If no <see cref="IPropertyContainer"/> service is available, <c>null</c> is returned.
    /// </summary>
    public virtual IPropertyAdapter GetCoreObjectPropertyAdapter(string propertyName)
    {
        // No caching here: the property container service is looked up on every call, and a null
        // result from it means the core object exposes no such container.
        IPropertyContainer propertyContainer = this.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
        if (propertyContainer != null)
        {
            return propertyContainer[propertyName];
        }
        return null;
    }

    #endregion

    #region IBrowsableExtender Members

    IBrowsableCollection IBrowsableExtender.GetRelatedObjects(
          string relationName,
          IBrowsingFilter filter,
          IBrowsingSorter sorter,
          string[] preloadAttributes,
          BrowsableCollectionBehavior collectionBehavior)
    {
        // The ordinal comparison is case-sensitive, so only the exact relation name "Comment" gets
        // the comment collection; "comment" falls through to DoGetRelatedObjects.
        if (string.CompareOrdinal("Comment", relationName) == 0)
        {
            return this.DoGetRelatedComment(collectionBehavior);
        }
        return this.DoGetRelatedObjects(relationName, filter, sorter, preloadAttributes, collectionBehavior);
    }
    /// <summary>
    /// Returns the comment text category wrapped in a transparent text proxy as a singleton collection.
    /// </summary>
    /// <param name="collectionBehavior">The collection behaviour which should be used.</param>
    /// <returns>The comments browsable collection.</returns>
    protected virtual IBrowsableCollection DoGetRelatedComment(BrowsableCollectionBehavior collectionBehavior)
    {
        // The category is resolved from this fixed name through the text category service, using
        // the manager's core context, the object's name service and its core object.
        const string categoryName = @"HMICommentTC";

        ICoreObject textCategory = HmiTextCategoryService.GetCategory(categoryName, Manager.Context.PeCoreContext, this.PeNameService, this.CoreObject);
        // The proxy ties the "Comment" attribute of the core attribute set to the resolved text
        // category, so browsing shows the comment as text of that category.
        IBrowsable categoryBrowsable = new TransparentTextProxy(new TTPRelationInfo("Comment", false), (IGenericAttributeSet)this.CoreAttributes, "Comment", textCategory);
        IBrowsableCollection result = new BrowsableCollection((ICollection)new IBrowsable[] { categoryBrowsable }, collectionBehavior);
        return result;
    }
    /// <summary>
    /// Returns <c>null</c> if the property <paramref name="propertyName"/> cannot be read. Otherwise returns a singleton collection
    /// holding a transparent text proxy for the referenced text object, or for the default text category if no object is referenced.
    /// </summary>
    public virtual IBrowsableCollection GetRelatedTextObject(string propertyName, BrowsableCollectionBehavior collectionBehavior)
    {
        PropertyResults propertysResult;

        // The property value is expected to be an HmiObjectHandle; any other type becomes null
        // through the 'as' cast and is then treated like an empty reference.
        HmiObjectHandle referencedObject = ((IPropertyAccess)this).GetProperty(propertyName, out propertysResult) as HmiObjectHandle;
        // A failed read gives null rather than an empty collection, so callers can tell "cannot
        // read" apart from "no text object".
        if (propertysResult != PropertyResults.Successfull)
        {
            return null;
        }
        IBrowsable textCategoryBrowsable;
        if (HmiObjectHandle.IsNullOrEmpty(referencedObject))
        {
            // Get from default built-in category
            string categoryName = HmiTextCategoryService.GetCategoryNameFromHmiObject(this, propertyName);
            IBrowsable defaultCoreCategory = (IBrowsable)((System.IServiceProvider)HmiTextCategoryService.GetCategory(categoryName, Manager.Context.PeCoreContext, this.PeNameService, this.CoreObject)).GetService(typeof(IBrowsable));
            // The text relation name comes from configuration keyed by property name and this core
            // object's type id; together with the category name it is captured by the factory
            // below.
            string textRelationName = TextDataAccessConfiguration.GetRelationNameByPropertyName(propertyName, CoreObject.GetObjectType().Id);
            // With no referenced text object the proxy wraps this object's own browsable and the
            // default category, and carries a factory that creates text data on this core object
            // under that relation and category, with an empty string argument.
            textCategoryBrowsable = new TransparentTextProxy(new TTPRelationInfo(propertyName, false), ((System.IServiceProvider)this.CoreObject).GetService(typeof(IBrowsable)) as IBrowsable, defaultCoreCategory,
                  args => (IBrowsable)HmiTextDataFactory.Create(this.CoreObject, textRelationName, string.Empty, categoryName, args));
        }
        else
        {
            // Get from instance category
            textCategoryBrowsable = new TransparentTextProxy(new TTPRelationInfo(propertyName, false), (IBrowsable)referencedObject.CoreObject);
        }

        // Both branches return a collection holding exactly one proxy.
        IBrowsableCollection result = new BrowsableCollection((ICollection)new IBrowsable[] { textCategoryBrowsable }, collectionBehavior);
        return result;
    }

    /// <summary>
    /// Called by <see cref="IBrowsableExtender.GetRelatedObjects"/> for all relations except the comment.
    /// The default implementation returns <c>null</c>.
    /// </summary>
    protected virtual IBrowsableCollection DoGetRelatedObjects(
          string relationName,
          IBrowsingFilter filter,
          IBrowsingSorter sorter,
          string[] preloadAttributes,
          BrowsableCollectionBehavior collectionBehavior)
    {
        // Default for every relation except "Comment": null, meaning this object adds no related
        // objects.
        return null;
    }

    #endregion

    #region IHmiBusinessLogicObject Members

    // Public entry point for cache clearing; the real work is left to DoClearCaches.
    public void ClearCaches()
    {
        this.DoClearCaches();
    }

    // The default clears nothing, including the adapterlist cache and the wrapped dynamic
    // attribute sets kept in this class.
    protected virtual void DoClearCaches()
    {
    }

    // A null context throws. A delete started from the UI update command is allowed without
    // asking; any other delete asks as a DeleteObject event.
    protected internal bool GetUserDeleteConsent(IDeleteContext deleteContext)
    {
        if (deleteContext == null)
        {
            throw new ArgumentNullException("deleteContext");
        }
        global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents eventType;

        if (deleteContext.IsCalledFromUpdateUICommand())
        {
            return true;
        }
        else
        {
            eventType = global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents.DeleteObject;
        }

        return this.GetUserConsent(eventType);
    }

    // A null context throws. A copy with no target parent needs no consent and returns true;
    // otherwise consent is asked as an AddObject event.
    protected internal bool GetUserCreateConsent(ICopyContext copyContext)
    {
        if (copyContext == null)
        {
            throw new ArgumentNullException("copyContext");
        }

        ICoreObject targetParent = copyContext.TargetParent;
        if (targetParent == null)
        {
            return true;
        }
        const global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents eventType =
              global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents.AddObject;
        return this.GetUserConsent(eventType);
    }

    protected internal bool GetUserConsent(global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents eventType)
    {
        // The user is asked only when the device proxy service reports that this event is relevant
        // to delta online load for this object's HMI type; otherwise the operation goes ahead. The
        // object's Target and Name are passed on.
        if (this.DeviceProxyService.IsDeltaOnlineLoadRelevant(this.HmiType, this, eventType))
        {
            return this.GetUserConsent(this.Target, this.Name, eventType);
        }
        return true;
    }

    public bool GetUserConsent(ICoreObject target, string objectToCheck,
                               global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents eventType)
    {
        // A null target means there is nothing to load online, so consent is granted; the same
        // holds when no delta online load service is available.
        if (target == null)
        {
            return true;
        }
        if (this.DeltaOnlineLoadService != null)
        {
            DeltaOnlineLoadOnEventType loadType = DeltaOnlineLoadOnEventType.NoEvent;
            // Only DeleteObject and AddObject are mapped; any other event type is passed on as
            // NoEvent.
            switch (eventType)
            {
                case global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents.DeleteObject:
                    loadType = DeltaOnlineLoadOnEventType.OnDeleteObject;
                    break;
                case global::Siemens.Welrator.Hmi.Utah.Device.DeltaOnlineEvents.AddObject:
                    loadType = DeltaOnlineLoadOnEventType.OnAddObject;
                    break;
            }
            // The object name is passed twice, in the second and fifth argument positions, and the
            // reference text is null.
            DeltaOnlineLoadParameters loadParameter =
                  new DeltaOnlineLoadParameters(target, loadType, objectToCheck, null/*refText*/, objectToCheck);
            // The service state for the target is set to Normal before consent is requested.
            this.DeltaOnlineLoadService.ServiceState(target, DeltaOnlineStatus.Normal);
            Automation.Basics.MultiLanguageString modalText = null;
            // The modal text returned by reference is not used further here.
            DeltaOnlineLoadUserResponse result = this.DeltaOnlineLoadService.GetUserConsent(loadParameter, ref modalText);
            // Both Ok and NotAnswered count as consent; every other response refuses the
            // operation.
            return (DeltaOnlineLoadUserResponse.Ok == result) || (DeltaOnlineLoadUserResponse.NotAnswered == result);
        }

        return true;
    }

    #endregion

    #region IHmiOpenLinkSupport Members

    bool IHmiOpenLinkSupport.GetOpenLink(string relation, IBrowsable destination, out string openLink)
    {
        return this.DoGetOpenLink(relation, destination, out openLink);
    }

    // Default: no open link exists; openLink is set to an empty string and false is returned.
    protected virtual bool DoGetOpenLink(string relation, IBrowsable destination, out string openLink)
    {
        openLink = string.Empty;
        return false;
    }

    IEnumerable<KeyValuePair<string, IBrowsable>> IHmiOpenLinkSupport.ResolveOpenLinks(IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
    {
        return this.DoResolveOpenLinks(relationToOpenLink);
    }

    // Default returns null, meaning no relations are resolved.
    protected virtual IEnumerable<KeyValuePair<string, IBrowsable>> DoResolveOpenLinks(IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
    {
        return null;
    }

    IBrowsable IHmiOpenLinkSupport.ResolveOpenLink(string relation, string openLink)
    {
        return this.DoResolveOpenLink(relation, openLink);
    }

    // Default returns null, meaning the link could not be resolved.
    protected virtual IBrowsable DoResolveOpenLink(string relation, string openLink)
    {
        return null;
    }

    PropertyDescriptor IHmiOpenLinkSupport.GetPropertyDescriptor(string name)
    {
        return this.DoGetPropertyDescriptor(name);
    }

    // Falls back to this object's own IPropertyAccess descriptor lookup.
    protected virtual PropertyDescriptor DoGetPropertyDescriptor(string name)
    {
        return ((IPropertyAccess)this).GetPropertyDescriptor(name);
    }

    string IHmiOpenLinkSupport.GetHmiPropertyForBrowsableRelation(string relation)
    {
        return this.DoGetHmiPropertyForBrowsableRelation(relation);
    }

    // Default maps a browsable relation to an HMI property of the same name.
    protected virtual string DoGetHmiPropertyForBrowsableRelation(string relation)
    {
        return relation;
    }

    object IHmiOpenLinkSupport.GetProperty(string propertyName, out PropertyResults propertyResult)
    {
        // The open-link path reads properties through this object's own IPropertyAccess
        // implementation, so it sees the same results and status codes as direct property access.
        return ((IPropertyAccess)this).GetProperty(propertyName, out propertyResult);
    }

    PropertyResults IHmiOpenLinkSupport.SetProperty(string propertyName, object propertyValue)
    {
        return ((IPropertyAccess)this).SetProperty(propertyName, propertyValue);
    }

    bool IHmiOpenLinkSupport.CanWrite(string propertyName, object valueToValidate, bool noUserInteraction, out HmiMultiLanguageString invalidReason, ValidationScenario validationScenario)
    {
        // Write checks use this object's own IPropertyValid implementation, forwarding every
        // argument unchanged.
        return ((IPropertyValid)this).CanWrite(propertyName, valueToValidate, noUserInteraction, out invalidReason, validationScenario);
    }

    IEnumerable<KeyValuePair<string, string>> IHmiOpenLinkSupport.SortOpenLinks(IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
    {
        return this.DoSortOpenLinks(relationToOpenLink);
    }

    // Default keeps the incoming order of relation and link pairs.
    protected virtual IEnumerable<KeyValuePair<string, string>> DoSortOpenLinks(IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
    {
        return relationToOpenLink;
    }
    #endregion

    #region IOpenLinkSupport Members

    string Automation.DataExchange.IOpenLinkSupport.GetOpenLink(IBrowsable source, string relation, IBrowsable destination)
    {
        // Passes this object, not the source argument, as the link source to the open link
        // service.
        return this.HmiOpenLinkService.GetOpenLink(this, relation, destination);
    }

    IEnumerable<KeyValuePair<string, IBrowsable>> Automation.DataExchange.IOpenLinkSupport.ResolveOpenLink(IBrowsable source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
    {
        return this.HmiOpenLinkService.ResolveOpenLinks(this, relationToOpenLink);
    }

    protected IHmiOpenLinkService HmiOpenLinkService
    {
        get
        {
            // The service is fetched from the context once and cached; if it is missing the field
            // stays null and the lookup is repeated on the next read.
            if (this.m_HmiOpenLinkService == null)
            {
                this.m_HmiOpenLinkService = this.Context.GetService(typeof(IHmiOpenLinkService)) as IHmiOpenLinkService;
            }
            return this.m_HmiOpenLinkService;
        }
    }
    #endregion

    #region ICommonReset Members

    public void Reset(IDictionary<string, object> initializer)
    {
        // The comment is cleared before DoReset runs, so an override can set a new comment; when
        // the comment is not writable it keeps its value.
        if (this.IsCommentWritable)
        {
            this.Comment = string.Empty;
        }
        this.DoReset(initializer);
    }
    /// <summary>
    /// Checks whether the <see cref="Comment"/> property is writable.
    /// </summary>
    protected bool IsCommentWritable
    {
        get
        {
            // Writability comes from the metadata of the core attribute set, not from this object;
            // if the set or its "Comment" attribute is not found, the comment counts as not
            // writable.
            IAttributeSetInfo metaCoreAttributes = this.CoreObject.Context.Meta.GetAttributeSet("Siemens.Automation.ObjectFrame.ICoreAttributes");
            if (metaCoreAttributes != null)
            {
                IAttributeInfo metaIsComment = metaCoreAttributes.Attributes["Comment"];
                if (metaIsComment != null)
                {
                    return metaIsComment.IsWritable;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Resets this object into a clean state. This is default implementation which does nothing. So in case this method is not overridden 
    /// and the related <see cref="Comment"/> property is writable, only the comment is reset.
    /// </summary>
    /// <param name="initializer">Optional dictionary of initializers, <c>null</c> if no initializer.</param>
    protected virtual void DoReset(IDictionary<string, object> initializer)
    {
    }

    #endregion

    #region IGlobalSearchAndReplaceBlEnrichment members

    // Default supplies no aggregated documents for search and replace.
    protected internal virtual IEnumerable<Siemens.Automation.SearchReplace.BL.IDocument> DoGetAggregatedDocuments
          (IAggregatedBrowsableProvider aggregatedBrowsableProvider)
    {
        return null;
    }

    // Default has no document for the aggregated browsable: document is null and false is
    // returned.
    protected internal virtual bool DoGetAggregatedDocument(
          IAggregatedBrowsableProvider aggregatedBrowsableProvider,
          IAggregatedBrowsable aggregatedBrowsable,
          out Siemens.Automation.SearchReplace.BL.IDocument document)
    {
        document = null;
        return false;
    }

    // Default supplies no display name: browsableName is null and false is returned.
    protected internal virtual bool DoGetAggregatedBrowsableName(IAggregatedBrowsable aggregatedBrowsable, out Siemens.Automation.Basics.Multilingual.MultilingualText browsableName)
    {
        browsableName = null;
        return false;
    }

    #endregion

    #endregion
}
