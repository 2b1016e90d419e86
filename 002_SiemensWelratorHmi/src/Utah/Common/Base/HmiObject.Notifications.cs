using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using System.Reflection;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using System.Collections;
using Siemens.Welrator.Hmi.Utah.Device;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Common.Base.Library;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Dynamics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base {
    /// <summary>
    /// Defines base class for all hmi objects.
    /// </summary>
    abstract public partial class HmiObject : IDeviceProvider,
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
        Siemens.Automation.DataExchange.IOpenLinkSupport,
        System.IServiceProvider,
        IEventNotification,
        IBusinessLogicNotification,
        IRebuildCache,
        IExpandoKeyCachingController
    {

        #region Virtual methods to support hook behavior
        /// <summary>
        /// Override this function to provide modification of returned property values. The value of the property is
        /// passed through this method every time it is read (i.e. GetPropertyValue0).
        /// </summary>
        /// <param name="propertyName">Name of the property to read.</param>
        /// <param name="value">Value being read</param>
        /// <remarks>
        /// If you need to specifically know when access to property is being made, pass tryValue = true to all GetValue calls.
        /// In this case you need to bypass verification of proxy cached collection and need to discover if property is in base 
        /// cache also. In contrast, when value is real use (i.e. controls access) you should use the value w/o verification, that is, 
        /// tryValue = false, to check proxy cached collection first and if the value exists there, return it. If the proxy cache does not
        /// have the value, however, HmiObjectDataCache should return GetValue0 call. In this case you may override the result or you may
        /// try to filter it before returning to proxy cached collection.
        /// </remarks>
        /// <returns>Actual value read by one of the hmi object get property methods</returns>
        virtual protected object DoGetRealValue(string propertyName, object value)
        {
            return value;
        }

        virtual protected IHmiObjectMemberSelector DoAdditionalFilterEx(
            string propertyName, Type applicableType, IBrowsable filterScope = null)
            {
            return null;
        }

        virtual protected IDictionary<string, object> DoInitData(Type typeToCreate, string propertyName, string filter)
        {
            return null;
        }

        virtual public PropertyDescriptorCollection GetPropertyCollection(Attribute[] attributes)
        {
            return null;
        }

        virtual public string GetPropertyUserKey(Attribute[] attributes, PropertyDescriptorCollection proxyProperties)
        {
            return null;
        }

        /// <summary>
        /// Modifies the properties to display
        /// </summary>
        /// This function operates on proxy properties (device object model).  The 
        /// purpose of this function is to modify the visible properties of a given
        /// object.
        /// <param name="attributes">Attributes, used by property descriptor.</param>
        /// <param name="proxyProperties">Set of stadard proxy properties</param>
        /// <returns>New properties used to creat object proxy</returns>
        virtual public PropertyDescriptorCollection ModifyProperties(Attribute[] attributes, PropertyDescriptorCollection proxyProperties)
        {
            // The manager performs the actual property modification. The current scenario is
            // passed along, so set PropertyDescriptorScenario before the properties are requested.
            return ((HmiObjectManager)Manager).ModifyProperties(new PropertyDescriptorParameterObject(
                Device, GetType(), attributes, proxyProperties, m_PropertyDescriptorScenario));
        }

        /// <summary>
        /// Scenario if proxy properties are modified while displaying
        /// </summary>
        public PropertyDescriptorScenario PropertyDescriptorScenario
        {
            get { return m_PropertyDescriptorScenario; }
            set { m_PropertyDescriptorScenario = value; }
        }

        virtual public EventDescriptorCollection EventFilter(Attribute[] attributes, EventDescriptorCollection proxyEvents)
        {
            return proxyEvents;
        }

        /// <summary>
        /// Use this function to initilize fields and handle `new' object creation. The call is made 
        /// only once when new object is being inserted into the framework. It is not called when
        /// the object is created from serialized object data.
        /// </summary>
        virtual protected void DoCreate()
        {
        }

        /// <summary>
        /// Call after object created and before anything was applied to this instance (new, serialization, etc.)
        /// </summary>
        virtual protected void DoCreatePrototype()
        {
        }

        /// <summary>
        /// Call after object created by cloning another existing object.
        /// </summary>
        virtual protected void DoCreateClone()
        {
        }

        /// <summary>
        /// This function is called before the object is removed from the system 
        /// (i.e. HmiObjectManager.Remove was called). It is not called if object just became UnReferenced.
        /// </summary>
        virtual protected void DoDestroy()
        {
        }

        /// <summary>
        /// This method is called after object reference are updated. Note that at this point
        /// the source object will not have reference to this object (it was set to Empty or null). To 
        /// use the objects to which the source was referencing you may use either source's value (ex).
        /// </summary>
        virtual public void DoUpdateBackReferences(IHmiObject source, bool copyNonReusable)
        {
        }

        /// <summary>
        /// Call to perform custom object loading.
        /// </summary>
        virtual public void DoAddValidProperties(IDictionary validList)
        {
        }

        /// <summary>
        /// This method is called while fields are duplicated (cloned). In addition to regular clone (as default implementation)
        /// you can also override the behavior of copy & paste (paste runs again in regular cloning (copy to new) sceanrio, 
        /// but notifies the object that this is paste with JustPasted/JustCloned/WillPaste/WillClone properties.
        /// </summary>
        virtual protected void DoCopyField(
            object to, FieldInfo toField, object from, FieldInfo fromField, object initValue, bool clone, bool isDifferentDevice)
        {
        }

        /// <summary>
        /// Use this method just to copy object clones.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="dest"></param>
        /// <returns></returns>
        virtual protected object SpecialHandlingForDestinationObjects(string fieldName, object dest)
        {
            // An empty string, an empty array or an empty collection becomes null instead of being
            // cloned, so the copy carries no empty container. For example, a zero-length array
            // field is left null in the clone.
            if (dest != null)
            {
                // For all objects that have arrayValue/collectionValue in the store, initialized with strings, 
                // we can set to null (not clone) for empty string
                if (dest is string)
                {
                    if (string.IsNullOrEmpty((string)dest))
                    {
                        dest = null;
                    }
                }
                else if (dest.GetType().IsArray)
                {
                    if (((Array)dest).Length == 0)
                    {
                        dest = null;
                    }
                }
                else if (dest is ICollection)
                {
                    if (((ICollection)dest).Count == 0)
                    {
                        dest = null;
                    }
                }

                // A screen's "hmiScreenItems" field and the "hashTable" of text and image objects
                // are never copied. The destination receives null, even when the source value is
                // non-empty.
                if (TypeResolver.IsScreen(this.GetType()) &&
                    "hmiScreenItems" == fieldName)
                {
                    dest = null;
                }
                else if ((TypeResolver.IsTextObject(this.GetType()) ||
                          TypeResolver.IsImage(this.GetType())) &&
                         ("hashTable" == fieldName))
                {
                    dest = null;
                }
            }
            return dest;
        }

        /// <summary>
        /// Override this method called after children are added, removed or modified.
        /// </summary>
        /// <param name="child"></param>
        /// <param name="args"></param>
        virtual protected void DoOnChildObjectRenamed(object child, ObjectRenamedEventArgs args)
        {
        }

        /// <summary>
        /// Override this method called after children are added, removed or modified.
        /// </summary>
        /// <param name="child"></param>
        /// <param name="args"></param>
        virtual protected void DoOnChildObjectChanged(object child, ObjectChangedEventArgs args)
        {
        }

        /// <summary>
        /// Override this method called after children are added, removed or modified.
        /// </summary>
        /// <param name="child"></param>
        virtual protected void DoOnChildObjectDeleting(object child)
        {
        }

        /// <summary>
        /// Called when assoicated child object is created.
        /// </summary>
        /// <param name="child"></param>
        virtual protected void DoOnChildObjectCreated(object child)
        {
        }


        /// <summary>
        /// Notify our parent of an event. The notification is sent to the parent if 'constraint infomation' for the parent object
        /// infdicates that the particular child property is configured to notify.<br/ >
        /// The default behavior is that this object is subject to notification since most objects have a non-null parent.<br/ >
        /// The constraint information can be queried from the IHmiObjects parent manager given the parent instance (<i>ManagerHost[parent.HmiType]</i>)
        /// and calling GetParentNotificationConstraints().  The return value is a List of child properties that should receive notification <b>from the parent</b>.
        /// These are prioritized by Parent PeSubType and then by Child PeSubType wher the child is this object.<br/ >
        /// If the inspection of constraints determines that the child property is not in the list of properties for notification, this method
        /// returns null.  Otherwise "parent" is returned.
        /// </summary>
        /// <param name="currentEvent">Name of the event we are sending to the parent</param>
        /// <param name="creator">The creator used to send the event to the parent</param>
        /// <param name="parent">The candicate parent</param>
        /// <returns>The parent or null</returns>
        virtual protected IHmiObjectParentNotification DoGetNotifyParent(string currentEvent, HmiObjectEventArgsCreator creator, IHmiObjectParentNotification parent)
        {
            return parent;
        }


        #region Construction

        /// <summary>
        /// Notifyes proxy engine on property update
        /// </summary>
        /// <param name="propertyName">Updated property</param>
        /// <param name="oldValue">Old value</param>
        protected void NotifyProxyOnChange(AffectedCategories affectedCategory, string propertyName, object oldValue)
        {
            // The cache is cleared before any proxy is told about the change, so proxies that read
            // values back get fresh data. All three proxies receive the same category, name and
            // old value.
            ClearCachedProperties();

            DoNotifyProxyOnChange(affectedCategory, propertyName, oldValue);

            if (m_CurrentProxy is IHmiDeviceProxy)
            {
                ((IHmiDeviceProxy)m_CurrentProxy).InternalObjectChanged(affectedCategory, propertyName, oldValue);
            }

            if (m_StorageDefaultsProxy is IHmiDeviceProxy)
            {
                ((IHmiDeviceProxy)m_StorageDefaultsProxy).InternalObjectChanged(affectedCategory, propertyName, oldValue);
            }

            if (m_ValidationProxy is IHmiDeviceProxy)
            {
                ((IHmiDeviceProxy)m_ValidationProxy).InternalObjectChanged(affectedCategory, propertyName, oldValue);
            }
        }

        /// <summary>
        /// Call to notify subclasses that something changed on the proxy.
        /// </summary>
        virtual protected void DoNotifyProxyOnChange(AffectedCategories affectedCategory, string propertyName, object oldValue)
        {

        }

        /// <summary>
        /// Called when object is renamed.
        /// </summary>
        protected void OnObjectRenamed(string oldName)
        {
            OnObjectRenamed(oldName, null);
        }

        /// <summary>
        /// Called when object is renamed.
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="coreArgs"></param>
        virtual protected void OnObjectRenamed(string oldName, CoreObjectEventArgs coreArgs)
        {
            SuspendEventArgs args =
                new SuspendEventArgs(this, "Name", oldName) { CoreArgs = coreArgs };

            // An excluded "Name" property suppresses the whole rename path, including the proxy
            // refresh.
            if (!HandleEvent("Name"))
            {
                return;
            }

            if (SuspendEventsService != null)
            {
                SuspendEventsService.Raise(new EventHandler(PrivateOnObjectRenamed), this, args);
            }
            else
            {
                PrivateOnObjectRenamed(this, args);
            }
        }

        /// <summary>
        /// Call when one of the properties was modified, but notifications were not yet commited
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed</param>
        /// <param name="oldValue">Old value of the property</param>
        public void OnInternalObjectChanged(string propertyName, object oldValue)
        {
            ObjectChangedEventArgsCreator creator = new ObjectChangedEventArgsCreator(this, propertyName, oldValue);
            // Any pending prepare-modification flag is reset before the manager is pre-notified.
            // The final false argument marks this as the pre-notification.
            if (prepareModificationCalled)
            {
                prepareModificationCalled = false;
            }
            if (m_Manager != null)
            {
                ((HmiObjectManager)m_Manager).ObjectChanged(AffectedCategories.Property, this, 
                    creator, false);  // test: model pre-notification
            }
        }

        /// <summary>
        /// Notifies when object was changed. WARNING: This method first (breacause of 
        /// mapping of name when the property is serialized) calls ObjectChanged method in HmiObjectManager
        /// WITHOUT PROPERTY NAME, and after that calls specific method. So only these two seem 
        /// to fall out of requirement for not to call model BL engine internals from subscriber.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed</param>
        /// <param name="oldValue">Old value of the property</param>
        protected internal void OnObjectChanged(AffectedCategories affectedCategory, string propertyName, object oldValue)
        {
            OnObjectChanged(affectedCategory, propertyName, oldValue, null);
        }

        /// <summary>
        /// Notifies when object was changed. WARNING: This method first (breacause of 
        /// mapping of name when the property is serialized) calls ObjectChanged method in HmiObjectManager
        /// WITHOUT PROPERTY NAME, and after that calls specific method. So only these two seem 
        /// to fall out of requirement for not to call model BL engine internals from subscriber.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="coreArgs">Core object event arguments</param>
        protected internal virtual void OnObjectChanged(AffectedCategories affectedCategory, string propertyName, object oldValue, CoreObjectEventArgs coreArgs)
        {
            DoNotifyOnChanged(affectedCategory, propertyName, oldValue);

            // While the core object is still being created, only the subclass hook and the proxies
            // are updated. No suspend-service queueing, eventing exclusion, manager or listener
            // notification happens.
            if (CoreObject.IsCreating)
            {
                NotifyProxyOnChange(affectedCategory, propertyName, oldValue);
                return;
            }

            SuspendEventArgs args =
                new SuspendEventArgs(this, propertyName, oldValue)
                        {AffectedCategories = affectedCategory, CoreArgs = coreArgs};

            // Properties the manager excludes from eventing end here, after DoNotifyOnChanged has
            // already run. The proxies are not refreshed for them.
            if (!HandleEvent(propertyName))
            {
                return;
            }

            // With a suspend-events service the handler is handed to that service through Raise
            // rather than called directly. Without a context there is no service and the handler
            // runs immediately.
            if (SuspendEventsService != null)
            {
                SuspendEventsService.Raise(new EventHandler(PrivateOnObjectChanged), this, args);
            }
            else
            {
                PrivateOnObjectChanged(this, args);
            }
        }

        /// <summary>
        /// Call to notify subclasses when "on changed" event is being fired.
        /// </summary>
        virtual protected void DoNotifyOnChanged(AffectedCategories affectedCategory, string propertyName, object oldValue)
        {

        }

        /// <summary>
        /// Notifies when object was changed.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed</param>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="coreEvents">Core object event arguments</param>
        protected void OnObjectChanged(string propertyName, object oldValue, CoreObjectEventArgs coreEvents)
        {
            OnObjectChanged(AffectedCategories.All, propertyName, oldValue, coreEvents);
        }

        /// <summary>
        /// Notifies when object was changed.
        /// </summary>
        /// <param name="propertyName">Name of the property that was changed</param>
        /// <param name="oldValue">Old value of the property</param>
        protected void OnObjectChanged(string propertyName, object oldValue)
        {
            OnObjectChanged(propertyName, oldValue, null);
        }

        /// <summary>
        /// Called when object is deleted.
        /// </summary>
        /// <param name="args">Delete arguments</param>
        protected void OnObjectDeleted(EventArgs args)
        {
            // A null args would lose the core args that are passed on to the deletion event
            // creator, so it is rejected up front.
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            DoOnObjectDeleted(args);

            // The empty property name lets a manager exclude deletion eventing through the same
            // exclusion list. DoOnObjectDeleted has already run by then.
            if (!HandleEvent(""))
            {
                return;
            }

            if (SuspendEventsService != null)
            {
                SuspendEventsService.Raise(new EventHandler(PrivateOnObjectDeleted), this, args);
            }
            else
            {
                PrivateOnObjectDeleted(this, args);
            }

        }

        /// <summary>
        /// Called immediately before we the object is raising it's event notifications.
        /// </summary>
        /// <param name="args">Delete arguments</param>
        virtual protected void DoOnObjectDeleted(EventArgs args)
        {
        }
        #endregion

        /// <summary>
        /// Returns reference to the suspend event service.
        /// </summary>
        virtual public ISuspendEventsService SuspendEventsService
        {
            get
            {
                if (Context == null)
                {
                    return null;
                }

                return Context.SuspendEventsService;
            }
        }

        /// <summary>
        /// Call to notify framework that object was undelted
        /// </summary>
        virtual protected void OnObjectUnDeleted()
        {
            // Undelete events are raised only to existing listeners, and only while events are not
            // suspended.
            if (prepareModificationCalled)
            {
                prepareModificationCalled = false;
            }

            if (!EventsSuspended())
            {
                ObjectUnDeletedEventArgsCreator creator = new ObjectUnDeletedEventArgsCreator(this, null);
                if (m_Events != null && m_Events.HasListeners("ObjectUnDeletedEvent"))
                {
                    m_Events.InvokeObjectUnDeletedEvent(this, (ObjectUnDeletedEventArgs) creator.EventArgs);
                }
            }
        }

        private bool HandleEvent(string property)
        {
            if (m_Manager != null &&
                ((HmiObjectManager)m_Manager).IsPropertyExcludedForEventing(property))
            {
                return false;
            }
            return true;
        }

        private void PrivateOnObjectChanged(object sender, EventArgs e)
        {
            SuspendEventArgs args = e as SuspendEventArgs;

            AffectedCategories affectedCategory = args.AffectedCategories;
            string propertyName = args.PropertyName;
            object oldValue = args.OldValue;
            CoreObjectEventArgs coreEvents = args.CoreArgs;

            // Instance-specific core objects must not push property values into the proxies, so
            // the Property category is masked out. The same masked value also keeps
            // ObjectChangedEvent listeners below from firing.
            if (CoreObject is IInstanceSpecificCoreObject)
            {
                // Disable proxy property value update
                affectedCategory &= ~AffectedCategories.Property;
            }

            NotifyProxyOnChange(affectedCategory, propertyName, oldValue);

            // Proxies are refreshed even for a deleted object. Everything after this point
            // (services, dynamics, manager, listeners, parent) is skipped once deleted.
            if (IsDeleted)
            {
                return;
            }

            // Notify service if any
            IChangeHookService changeHookService = Context == null ? null : ((IHmiServiceProvider)Context).GetService(typeof(IChangeHookService).FullName) as IChangeHookService;
            if (changeHookService != null)
            {
                changeHookService.OnObjectChanged(this, args, affectedCategory, propertyName, oldValue);
            }

            // This is first time we figure theback that property is at all dynamized. The
            // consequences are sending this change to device
            if (SupportsDynamics && DynamicService.IsDynamicProperty(this, propertyName))
            {
                DynamicService.OnDynamicChanged(this, propertyName, oldValue, coreEvents);
            }

            if( prepareModificationCalled )
            {
                prepareModificationCalled = false;
            }

            ObjectChangedEventArgsCreator creator = new ObjectChangedEventArgsCreator(this, propertyName, oldValue, coreEvents);
            // The manager is called twice: first with false before the listeners run, then with
            // true after the listeners and parent are done. The true call is skipped while events
            // are suspended.
            if (m_Manager != null)
            {
                // test: Property Internal notification
                ((HmiObjectManager)m_Manager).ObjectChanged(affectedCategory, this, 
                    creator, false);
            }

            if ( !EventsSuspended() )
            {
                if (m_Events != null && ((affectedCategory & AffectedCategories.Property) == AffectedCategories.Property) && m_Events.HasListeners("ObjectChangedEvent"))
                {
                    m_Events.InvokeObjectChangedEvent(this, (ObjectChangedEventArgs)creator.EventArgs);
                }

                // Prototype objects never notify a parent.
                if (!IsPrototype)
                {
                    IHmiObjectParentNotification parentSubscriber = GetNotifyParent("ObjectChangedEvent", creator);
                    if (parentSubscriber != null)
                    {
                        parentSubscriber.OnChildObjectChanged(this, (ObjectChangedEventArgs)creator.EventArgs);
                    }
                }

                if (m_Manager != null)
                {
                    ((HmiObjectManager)m_Manager).ObjectChanged(affectedCategory, this, creator, true);
                }
            }

            // This handler runs even while events are suspended, unlike the listener, parent and
            // manager post-notification above.
            if (objectChanged != null)
            {
                objectChanged(this, creator.EventArgs);
            }
        }

        private void PrivateOnObjectRenamed(object sender, EventArgs e)
        {
            SuspendEventArgs args = e as SuspendEventArgs;
            string oldValue = args.OldValue as string;

            NotifyProxyOnChange(AffectedCategories.All, "Name", oldValue);

            // Notify service if any
            IChangeHookService changeHookService = Context == null ? null : ((IHmiServiceProvider)Context).GetService(typeof(IChangeHookService).FullName) as IChangeHookService;
            if (changeHookService != null)
            {
                changeHookService.OnObjectChanged(this, args, AffectedCategories.Es2RtNoFilter, "Name", oldValue);
            }
            if( prepareModificationCalled )
            {
                prepareModificationCalled = false;
            }

            ObjectRenamedEventArgsCreator creator = new ObjectRenamedEventArgsCreator(this, oldValue);
            if (m_Manager != null)
            {
                ((HmiObjectManager)m_Manager).ObjectRenamed(this, creator, false); // test: Model prenotification
            }

            // A name made of three NUL characters suppresses listener, parent and manager
            // post-notification for the rename. The proxies, the change-hook service and the
            // manager pre-notification above have already run regardless.
            if ( !EventsSuspended() && Name != "\0\0\0")
            {
                if (m_Events != null && m_Events.HasListeners("ObjectRenamedEvent"))
                {
                    m_Events.InvokeObjectRenamedEvent(this, (ObjectRenamedEventArgs)creator.EventArgs);
                }

                IHmiObjectParentNotification parentSubscriber =
                    GetNotifyParent("ObjectRenamedEvent", creator);

                if (parentSubscriber != null)
                {
                    parentSubscriber.OnChildObjectRenamed(this, (ObjectRenamedEventArgs)creator.EventArgs);
                }

                // A rename is also reported as a change of "Name", so subscribers that only watch
                // ObjectChangedEvent still see it. This runs through the full OnObjectChanged
                // path, including the eventing exclusion check.
                OnObjectChanged(AffectedCategories.Es2RtNoFilter, "Name", oldValue);
                if (m_Manager != null)
                {
                    ((HmiObjectManager)m_Manager).ObjectRenamed(this, creator, true);
                }
            }

            if (objectChanged != null)
            {
                objectChanged(this, creator.EventArgs);
            }
        }

        private void PrivateOnObjectDeleted(object sender, EventArgs e)
        {
            SuspendEventArgs args = e as SuspendEventArgs;

            if (prepareModificationCalled)
            {
                prepareModificationCalled = false;
            }

            // Args that are not SuspendEventArgs are tolerated here. The creator then has no core
            // args and no undo flag.
            ObjectDeletedEventArgsCreator creator = new ObjectDeletedEventArgsCreator(this, args != null ? args.CoreArgs : null);
            if (args != null)
            {
                creator.SetCreatedDuringUndo(args.CreatedDuringUndo);
            }

            if (m_Manager != null)
            {
                ((HmiObjectManager)m_Manager).ObjectDeleted(this, creator, false);
            }

            if (!EventsSuspended())
            {
                if (m_Events != null && m_Events.HasListeners("ObjectDeletedEvent"))
                {
                    m_Events.InvokeObjectDeletedEvent(this, (ObjectDeletedEventArgs)creator.EventArgs);
                }

                if (m_Manager != null)
                {
                    ((HmiObjectManager)m_Manager).ObjectDeleted(this, creator, true);
                }
            }
        }

        protected void HandleCoreDeleted(object sender, SuspendEventArgs e)
        {
            PreDeleteHandler preDeleteHandler = PreDeleteHandler;
            // The pre-delete handler is consulted only when the object is already marked deleted.
            // Deletion events are raised only when events are not suspended.
            if (IsDeleted &&
                preDeleteHandler != null)
            {
                preDeleteHandler.OnPreDelete(this);
            }

            if (!EventsSuspended())
            {
                OnObjectDeleted(e);
            }
        }

        protected PreDeleteHandler PreDeleteHandler
        {
            get
            {
                if (Context == null)
                {
                    return null;
                }
                return Context.PreDeleteHandler;
            }
        }

        internal bool OnPreDelete()
        {
            // Returns true only when a listener actually received the event, which lets callers
            // tell whether anyone handled the pre-delete.
            if (m_Events != null && m_Events.HasListeners("PreDeleteEvent"))
            {
                m_Events.InvokePreDeleteEvent(this, EventArgs.Empty);
                return true;
            }
            return false;
        }

        #region IBusinessLogicObject Members

        void IEventNotification.OnChangedEvent(ICoreObject obj, Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs eventArg)
        {
            if (!EventsSuspended() && eventArg != null)
            {
                if (IsDeleted)
                {
                    return;
                }

                // A core rename is routed to the rename path and is not reported again as an
                // ordinary change.
                if (string.CompareOrdinal("Name", eventArg.Attribute) == 0)
                {
                    OnObjectRenamed(eventArg.OldValue as string, eventArg);
                    return;
                }

                if (string.CompareOrdinal("Parent", eventArg.Attribute) == 0)
                {
                    // Clearing m_Parent and reading Parent again forces the cached parent handle
                    // to be rebuilt from the new core parent. The local variable exists only to
                    // trigger that getter.
                    if (CoreAttributes.Parent != null)
                    {
                        m_Parent = null;
                        // Reload the cached parent
                        HmiObjectHandle parent = Parent;
                    }
                }
                else if (string.CompareOrdinal("Target", eventArg.Attribute) == 0)
                {
                    if (CoreAttributes.Target != null)
                    {
                        m_Target = CoreAttributes.Target;
                    }
                }

                // The core attribute is translated to the HMI property name and type, so listeners
                // see HMI names and handles rather than raw ObjectIds or core objects.
                string hmiPropertyName = MapToHmiPropertyName(eventArg.AttributeSet.FullName, eventArg.Attribute);
                object oldValue = MapToHmiPropertyType(hmiPropertyName, eventArg.OldValue);

                OnObjectChanged(AffectedCategories.All, hmiPropertyName, oldValue, eventArg);
            }
        }

        virtual protected string MapToHmiPropertyName(string attributeSetName, string attributeName)
        {
            if (Manager != null)
            {
                return Manager.MapToHmiPropertyName(attributeSetName, attributeName);
            }
            else
            {
                return attributeName;
            }
        }

        virtual protected object MapToHmiPropertyType(string propertyName, object value)
        {
            if (value is Siemens.Automation.ObjectFrame.ObjectId)
            {
                // A null ObjectId becomes HmiObjectHandle.Empty instead of a lookup. Any other id
                // is resolved through the PE core context, which must therefore be present.
                if ((Siemens.Automation.ObjectFrame.ObjectId)value == ObjectId.Null)
                {
                    value = HmiObjectHandle.Empty;
                }
                else
                {
                    value = Context.PeCoreContext.LookupInstance((ObjectId)value);
                }
            }

            if (value is ICoreObject)
            {
                // A core object is turned into a handle only when the property descriptor declares
                // HmiObjectHandle. Other property types keep the core object itself.
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this)[(string)propertyName];
                if (descriptor != null &&
                    typeof(HmiObjectHandle) == descriptor.PropertyType)
                {
                    value = HmiObjectConstants.GetHandleFromObject(value);
                }
            }
            return value;
        }

        #endregion

        #region IBusinessLogicNotification Members

        void IBusinessLogicNotification.OnModelChanged(
            NotificationType notificationType,
            ModelChangeTypes modelChangeTypes,
            IModelChanges modelChanges)
        {
            // On redo everything is refreshed, because individual changes are not replayed here.
            // The empty name and empty old value stand for "all properties".
            if (notificationType == NotificationType.Redo)
            {
                NotifyProxyOnChange(AffectedCategories.All, "", "");
            }

            if (modelChangeTypes == ModelChangeTypes.Deleted)
            {
                // Deletion from a new change or a redo raises deletion events. A redo is marked as
                // created during undo so that receivers can tell the two apart.
                if (notificationType == NotificationType.Redo ||
                    notificationType == NotificationType.New)
                {
                    SuspendEventArgs args = new SuspendEventArgs(new CoreObjectEventArgs(CoreObject))
                                                {CreatedDuringUndo = (notificationType == NotificationType.Redo)};
                    HandleCoreDeleted(CoreObject, args);
                }
            }

            switch (notificationType)
            {
                case NotificationType.New:
                    DoWriteModelChanged(notificationType, modelChangeTypes, modelChanges);
                    break;

                case NotificationType.Read:
                    DoReadModelChanged(notificationType, modelChangeTypes, modelChanges);
                    break;

                case NotificationType.Redo:
                    DoUpdateBlModelChanged(notificationType, modelChangeTypes, modelChanges);
                    break;

                // Only New, Read and Redo are expected. Any other type throws after the deletion
                // handling above has already run.
                default:
                    throw new InvalidOperationException("Unknown notification type!");
            }
        }

        virtual protected void DoUpdateBlModelChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
        }

        virtual protected void DoReadModelChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
        }

        virtual protected void DoWriteModelChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
        }

        #endregion

        #region Parent object notification support

        /// <summary>
        /// Notified by the children of the object.
        /// </summary>
        /// <param name="child">Child that trigerred the event</param>
        /// <param name="args">Modify property</param>
        public virtual void OnChildObjectRenamed(object child, ObjectRenamedEventArgs args)
        {
            DoOnChildObjectRenamed(child, args);
        }

        /// <summary>
        /// Notified by the children of the object.
        /// </summary>
        /// <param name="child">Child that trigerred the event</param>
        /// <param name="args">Modify property</param>
        public virtual void OnChildObjectChanged(object child, ObjectChangedEventArgs args)
        {
            DoOnChildObjectChanged(child, args);
        }

        /// <summary>
        /// Notified by the children of the object.
        /// </summary>
        /// <param name="child">Child that trigerred the event</param>
        public virtual void OnChildObjectDeleting(object child)
        {
            DoOnChildObjectDeleting(child);
        }

        /// <summary>
        /// Notifies when child was created.
        /// </summary>
        /// <param name="child">Child object</param>
        public void OnChildObjectCreated(object child)
        {
            DoOnChildObjectCreated(child);
        }

        private IHmiObjectParentNotification GetNotifyParent(string currentEvent, HmiObjectEventArgsCreator creator)
        {
            // Only if parent exists and is allowing this object to notify it, the parent receives something
            if (HmiObjectHandle.IsNullOrEmpty(Parent))
            {
                return null;
            }

            // Step 1: Get constraint objects and apply filtering
            HmiObjectManager parentMgr = ManagerHost[Parent.HmiType] as HmiObjectManager;
            if (parentMgr != null)
            {
                // Define proper parent filter
                Dictionary<string, Dictionary<string, List<string>>> constraints = parentMgr.GetParentNotificationConstraints();
                if (constraints == null || constraints.Count == 0)
                {
                    return null;
                }

                string key;
                if (constraints.Count == 1 && constraints.ContainsKey("*"))
                {
                    key = "*";
                }
                else
                {
                    key = Parent.PeSubType;
                    if (string.IsNullOrEmpty(key) || !constraints.ContainsKey(key))
                    {
                        key = "*";
                    }
                }

                List<string> propFilter = null;
                Dictionary<string, List<string>> parentFilter = null;
                if (!constraints.TryGetValue(key, out parentFilter))
                {
                    return null;
                }

                // Define proper child filter
                key = this.PeSubType;
                if (string.IsNullOrEmpty(key) || !parentFilter.ContainsKey(key))
                {
                    key = "*";
                }

                if (!parentFilter.TryGetValue(key, out propFilter))
                {
                    return null;
                }

                // A null list under a matched key means "no property filtering": every event from
                // this child reaches the parent.
                if (propFilter != null)
                {
                    // Subscribe this property or ignore if the parent doesn't filter it, children will receive their event notification
                    string propName = DoGetChildNotificationPropertyName(currentEvent, creator);
                    // The property filter is searched with BinarySearch, so each constraint list
                    // must be sorted in ordinal-compatible order or listed properties will be
                    // missed. An empty or null property name skips the filter, so that event
                    // passes through.
                    if (!string.IsNullOrEmpty(propName) && 0 > propFilter.BinarySearch(propName))
                    {
                        return null;
                    }

                    // PropertyName is the occurencing lowlevel attribute (i.e. $$$Created), but the filter is the effective PropertyDescriptor name
                    ObjectChangedEventArgs coreEvents = creator.EventArgs as ObjectChangedEventArgs;
                    // The event args are rewritten to carry the name the filter matched on. A
                    // subclass that maps low-level attributes in
                    // DoGetChildNotificationPropertyName therefore makes the parent see the mapped
                    // name, not the raw one.
                    if (coreEvents != null && string.CompareOrdinal(propName, coreEvents.PropertyName) != 0)
                    {
                        coreEvents.PropertyName = propName;
                    }
                }
            }

            // The parent is notified only if its base object implements
            // IHmiObjectParentNotification. Otherwise this is null and the caller skips the
            // notification. Subclasses may still veto or redirect the parent in DoGetNotifyParent.
            IHmiObjectParentNotification parent = Parent.GetHmiBaseObject() as IHmiObjectParentNotification;
            return DoGetNotifyParent(currentEvent, creator, parent);
        }

        protected virtual string DoGetChildNotificationPropertyName(string currentEvent, HmiObjectEventArgsCreator creator)
        {
            string result = null;
            switch (currentEvent)
            {
                // These pseudo-names let lifecycle events go through the same property filter as
                // real property changes. For example, a parent that lists "$$$Deleting" in its
                // constraints receives deletion notices from the child.
                case "ObjectCreatedEvent":
                    result = "$$$Created";
                    break;
                case "ObjectRenamedEvent":
                    result = "Name";
                    break;
                case "ObjectDeletedEvent":
                    result = "$$$Deleting";
                    break;
                case "ObjectChangedEvent":
                {
                    if (creator != null)
                    {
                        ObjectChangedEventArgs args = creator.EventArgs as ObjectChangedEventArgs;
                        if (args != null)
                        {
                            result = args.PropertyName;
                        }
                    }
                    break;
                }
                default:
                    break;
            }
            return result;
        }
        #endregion

        #region Link Resolver

        /// <summary> object is copied and a protptype object is created
        /// </summary>
        /// <remarks>
        /// here the behavior depends on the copy mode. If forward or forward with replace are enabled, we actually set the link target
        /// to the to new target as specified in the targetHandle argument.
        /// </remarks>
        virtual protected void DoReferenceCopied(IHmiObject source, IReferenceInfo info, IHmiObject sourceReference,
            HmiObjectHandle targetHandle, CopyModes copyMode, bool forceCopy)
        {
        }

        #endregion

        #endregion
    }
}
