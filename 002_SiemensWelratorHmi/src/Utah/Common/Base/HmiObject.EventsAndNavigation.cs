using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Security;
using Siemens.Automation.UI.Controls;


#region Using to optimize ...

using PropertyDescriptorLocalizer = Siemens.Welrator.Hmi.Utah.Common.Localize.PropertyDescriptorLocalizer;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// base implementation of the IHmiObject
	/// </summary>
	public abstract partial class HmiObject : IDeviceProvider,
		IAdditionalFilter,
		IExpandoKeyCachingController
	{
		#region IHmiObject Members

		/// <summary>
		/// Gets IsDeleted.
		/// </summary>
		[NotScan]
		[System.ComponentModel.Browsable(false)]
		public virtual bool IsDeleted
		{
			get
			{
				// An object that is still being deleted already counts as deleted. Callers
				// therefore see it as gone before the core finishes removing it.
				return (CoreObject.IsDeleted || CoreObject.IsDeleting);
			}
		}

    /// <summary>
    /// Gets a value indicating whether this HmiObject is a prototype.
    /// </summary>
    [NotScan]
    [System.ComponentModel.Browsable(false)]
    public virtual bool IsPrototype
    {
      get
      {
        return this.HmiObjectFactory.IsPrototype(this.CoreObject.Id);
      }
    }


		/// <summary>
		/// Checks if the objects are valid.
		/// </summary>
		public virtual bool IsObjectValid(IDictionary invalidReasons, bool checkAll)
		{
			// Without a dictionary there is nowhere to collect every reason, so checkAll is forced
			// off and the loop stops at the first invalid property.
			if (invalidReasons != null) invalidReasons.Clear(); else checkAll = false;		// we can't give back all invalid reasons if there is no placeholder
			ICollection names = ((IPropertyAccess)this).PropertyNames;
			// A null name list counts as valid, the same as having no properties to check.
			if (names == null) return true;
			bool ret = true;
			foreach (string name in names)
			{
				HmiMultiLanguageString reason = null;
				// don't break, but continue if there are multiple reasons requested
				if (!(invalidReasons != null ? ((IPropertyValid)this).IsValid(name, out reason) : ((IPropertyValid)this).IsValid(name)))
				{
					ret = false;	// at least one of the properties being invalid we don't save and we want to know why.
					// A property can be invalid without giving a reason. It still makes the result
					// false but adds no entry.
					if (reason != null && invalidReasons != null)
					{
						invalidReasons[name] = reason;
					}
					// With checkAll set, the loop keeps going so that every invalid property gets
					// its reason recorded.
					if (!checkAll) break;
				}
			}
			return ret;
		}

		private void ClearCachedProperties()
		{
			m_Device = null;
		}

		#endregion

		#region IHmiObject events

		/// <summary>
		/// suspends delivery of events fired from this object.
		/// </summary>
		public virtual void SuspendEvents()
        {
            // The counter is raised even when no event holder exists yet, so EventsSuspended
            // reports the suspension either way.
            ++m_SuspendEventsCounter;
			
			if (m_Events != null)
			{
				m_Events.SuspendEvents();
			}
		}

		/// <summary>
		/// Resumes delivery of events fired from this object.
		/// </summary>
		public virtual void ResumeEvents()
		{
            // The counter is clamped at zero, so an unmatched resume cannot make it negative. The
            // event holder is still told to resume, whatever the counter was.
            if (0 < m_SuspendEventsCounter)
            {
                --m_SuspendEventsCounter;
            }
			if (m_Events != null)
			{
				m_Events.ResumeEvents();
			}
		}

		/// <summary>
		/// Checks, if event fireing is supended
		/// </summary>
		/// <returns></returns>
		protected virtual bool EventsSuspended()
		{
			// Events are also treated as suspended while the object is being created, with no
			// explicit SuspendEvents call needed.
			return (IsCreating || 0 < m_SuspendEventsCounter);
		}

		/// <summary>
		/// Fired when the value of the underlying has changed.
		/// </summary>
		[UtahIgnore]
		[NotCloned]
		public event ObjectChangedEventHandler ObjectChangedEvent
		{
			add
			{
				// The handler is stored only if the event holder exists or can be created. If
				// EnsureEventsCreated returns false, the subscription is silently dropped.
				if (EnsureEventsCreated()) m_Events.ObjectChangedEvent += value;
				
			}
			remove
			{
				if (m_Events != null)
				{
					// After every removal, CheckObjectEvents runs so the holder can react when the
					// last listener goes away. The same pattern is used by every event below.
					m_Events.ObjectChangedEvent -= value;
					CheckObjectEvents();
				}
			}
		}

		/// <summary>
		/// Fired when the name of this object has changed.
		/// </summary>
		[UtahIgnore]
		[NotCloned]
		public event ObjectRenamedEventHandler ObjectRenamedEvent
		{
			add
			{
				if (EnsureEventsCreated()) m_Events.ObjectRenamedEvent += value;
			}
			remove
			{
				if (m_Events != null)
				{
					m_Events.ObjectRenamedEvent -= value;
					CheckObjectEvents();
				}
			}
		}

		/// <summary>
		/// internally use only (e.g. open/close object editor dialog)
		/// Use this listener only if you disable the object yourself 
		/// and if you want to get informed that the object will be deleted or has been undeleted 
		/// even if no dialog is editing or disabling the object!
		/// </summary>
		[UtahIgnore]
		[NotCloned]
		public event HmiObjectEventHandler ObjectDeletedEvent
		{
			add
			{
				if (EnsureEventsCreated()) m_Events.ObjectDeletedEvent += value;
			}
			remove
			{
				if (m_Events != null)
				{
					m_Events.ObjectDeletedEvent -= value;
					CheckObjectEvents();
				}
			}
		}

		/// <summary>
		/// internally use only (e.g. open/close object editor dialog)
		/// Use this listener only if you disable the object yourself 
		/// and if you want to get informed that the object will be deleted or has been undeleted 
		/// even if no dialog is editing or disabling the object!
		/// </summary>
		[UtahIgnore]
		[NotCloned]
		public event HmiObjectEventHandler ObjectUnDeletedEvent
		{
			add
			{
				if (EnsureEventsCreated()) m_Events.ObjectUnDeletedEvent += value;
			}
			remove
			{
				if (m_Events != null)
				{
					m_Events.ObjectUnDeletedEvent -= value;
					CheckObjectEvents();
				}
			}

		}


		/// <summary>
		/// indicates that a object is call into a dynamic context (update symbols etc.)
		/// </summary>
		[UtahIgnore]
		[NotCloned]
		public event HmiDynamicChangedEventHandler DynamicChangedEvent
		{
			add
			{
				if (EnsureEventsCreated())
					m_Events.DynamicChangedEvent += value;
			}
			remove
			{
				if (m_Events != null)
				{
					m_Events.DynamicChangedEvent -= value;
					CheckObjectEvents();
				}
			}
		}
	
		/// <summary>
		/// Gets called before the object will be deleted
		/// </summary>
		[UtahIgnore]
		[NotCloned]
		public event HmiObjectEventHandler PreDeleteEvent
		{
			add
			{
				if (EnsureEventsCreated())
					m_Events.PreDeleteEvent += value;
			}
			remove
			{
				if (m_Events != null)
				{
					m_Events.PreDeleteEvent -= value;
					CheckObjectEvents();
				}
			}
		}

		/// <summary>
		/// Internal override, being called when a listener for the specified eventis registered.
		/// The default behaviour is to attach the internal object event listener to the underlying object.
		/// </summary>
		/// <param name="eventName"></param>
		/// <param name="listener"></param>
        protected virtual void AddListener(string eventName, Delegate listener)
		{
			// Named listeners follow the same rule as the typed events: they are added only when
			// the holder can be created, and removal triggers CheckObjectEvents.
			if (EnsureEventsCreated()) m_Events.AddListener(eventName, listener);
		}

		/// <summary>
		/// Internal override, being called when a listener for the specified eventis unregistered.
		/// The default behaviour is to detach the internal object event listener from the underlying object.
		/// </summary>
		/// <param name="eventName"></param>
		/// <param name="listener"></param>
        protected virtual void RemoveListener(string eventName, Delegate listener)
		{
			if (m_Events != null)
			{
				m_Events.RemoveListener(eventName, listener);
				CheckObjectEvents();
			}
		}

		/// <summary>
		/// Is called if somebody registers as listener for a certain object event or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Checks if any subscribers for the event
		/// </summary>
		/// <returns></returns>
        protected bool HasEventListeners()
        {
            return (m_Events != null && m_Events.HasListeners());
        }

		/// <summary>
		/// Is called if somebody registers as listener for the event NotifyChanged or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnChangedEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Checks if any subscribers for the event
		/// </summary>
		/// <returns></returns>
        protected bool HasObjectChangedEventListeners()
        {
            return (m_Events != null && m_Events.HasListeners("ObjectChangedEvent"));
        }

		/// <summary>
		/// Is called if somebody registers as listener for a certain rename event or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnRenameEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Checks if any subscribers for the event
		/// </summary>
		/// <returns></returns>
        protected bool HasObjectRenamedEventListeners()
        {
            return (m_Events != null && m_Events.HasListeners("ObjectRenamedEvent"));
        }

		/// <summary>
		/// Is called if somebody registers as listener for the ObjectDeletedEvent or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnDeletedEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Checks if any subscribers for the event
		/// </summary>
		/// <returns></returns>
        protected bool HasObjectDeletedEventListeners()
        {
            return (m_Events != null && m_Events.HasListeners("ObjectDeletedEvent"));
        }

		/// <summary>
		/// Is called if somebody registers as listener for the ObjectUnDeletedEvent or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnUnDeletedEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Checks if any subscribers for the event
		/// </summary>
		/// <returns></returns>
        protected bool HasObjectUnDeletedEventListeners()
        {
            return (m_Events != null && m_Events.HasListeners("ObjectUnDeletedEvent"));
        }

		/// <summary>
		/// Is called if somebody registers as listener for the ObjectLockedEvent or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnLockedEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Checks if any subscribers for the event
		/// </summary>
		/// <returns></returns>
        protected bool HasObjectLockedEventListeners()
        {
            return (m_Events != null && m_Events.HasListeners("ObjectLockedEvent"));
        }

		/// <summary>
		/// Is called if somebody registers as listener for the OnPreDeleteEvent or is unregistered.
		/// </summary>
		/// <param name="hooked"></param>
        public virtual void OnPreDeleteEventListenerStateChanged(bool hooked)
        {
        }

		/// <summary>
		/// Gibt an, ob irgendjemand an diesem Objekt hhngt und zuhrt
		/// </summary>
		[NotScan]
		[System.ComponentModel.Browsable(false)]
        public virtual bool Hooked
		{
			get 
			{ 
				// With no event holder, nobody can be listening, so false is returned.
				if (m_Events != null)
					return m_Events.Hooked;
				else
					return false;
			}
		}

	
		/// <summary>
		/// returns the read only value of the persitence object.
		/// If no persistence object is available it returns false.
		/// </summary>
		public bool IsPersistenceReadOnly
		{
			get
			{
				// With no core object or no persistence object, the object is reported as
				// writable.
				if (m_CoreObject == null || m_CoreObject.Persistence == null)
					return false;
				else
					return m_CoreObject.Persistence.IsReadOnly;
			}
		}

        internal void InternalOnChangedEventListenerStateChanged(bool hooked)
        {
            // The link-change subscription is tied to whether anyone listens for
            // ObjectChangedEvent. Core notifications are held only while they can reach a
            // listener.
            if (hooked)
            {
                AttachLinkChangeListener();
            }
            else
            {
                DetachLinkChangeListener();
            }
            OnChangedEventListenerStateChanged(hooked);
        }

        internal void RegisterForLinkChange(string relationName, string propertyName)
        {
            // One entry per relation name. The first property name registered for a relation is
            // kept, and later registrations for the same relation are ignored.
            if (m_RegisteredRelationNames == null)
            {
                m_RegisteredRelationNames = new Dictionary<string, string>();
            }
            else
            {
                // avoid having too many registrations of a relation.
                string localPropertyName;
                if (m_RegisteredRelationNames.TryGetValue(relationName, out localPropertyName))
                {
                    return;
                }
            }
            m_RegisteredRelationNames.Add(relationName, propertyName);
            // If a change listener already exists, the subscription is made now. Otherwise it
            // waits until one hooks and InternalOnChangedEventListenerStateChanged attaches it.
            if (m_Events != null && m_Events.HasListeners("ObjectChangedEvent"))
            {
                AttachLinkChangeListener();
            }
        }

        private void AttachLinkChangeListener()
        {
            // Nothing to watch, so no core subscription is made.
            if (m_RegisteredRelationNames == null || m_RegisteredRelationNames.Count == 0)
            {
                return;
            }
            // A valid id means a subscription already exists. Returning here keeps repeated
            // attaches from subscribing twice.
            if (NotificationId.InvalidId != m_NotificationId)
            {
                return;
            }
            INotificationService notifier = m_CoreObject.Context.GetService(typeof(INotificationService)) as INotificationService;
            if (notifier != null)
            {
                // Only local link changes and link deletions on this core object are watched.
                m_NotificationId = notifier.SubscribeNotification(NotificationType.Local,
                                                                  ModelChangeTypes.LinkChanged | ModelChangeTypes.LinkDeleted,
                                                                  m_CoreObject,
                                                                  OnLinkChanged);
            }
        }

        private void OnLinkChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Other change kinds can arrive through the same callback and are ignored.
            if ((modelChangeTypes & (ModelChangeTypes.LinkChanged | ModelChangeTypes.LinkDeleted)) == 0)
            {
                return;
            }
            if (m_RegisteredRelationNames == null)
            {
                return;
            }
            // Changes are looked up only for this object's own id.
            IObjectChanges changes = modelChanges.GetObjectChanges(m_CoreObject.Id);
            IEnumerable<ILinkChange> linkChanges = changes.GetChangedLinks();
            foreach (ILinkChange linkChange in linkChanges)
            {
                string localPropertyName;
                // Only relations registered through RegisterForLinkChange raise a change. Each
                // matching link change raises its own ObjectChanged, so several changes on one
                // relation notify several times.
                if (m_RegisteredRelationNames.TryGetValue(linkChange.Relation.Name, out localPropertyName))
                {
                    // The change is reported under the property name mapped to the relation, not
                    // under the relation name.
                    this.OnObjectChanged(AffectedCategories.All, localPropertyName, null);
                }
            }
        }

        private void DetachLinkChangeListener()
        {
            // An invalid id means there is no subscription to remove.
            if (NotificationId.InvalidId == m_NotificationId)
            {
                return;
            }
            INotificationService notifier = m_CoreObject.Context.GetService(typeof(INotificationService)) as INotificationService;
            if (notifier != null)
            {
                notifier.UnsubscribeNotification(m_NotificationId);
                // The id is reset only when the service was found. Otherwise the id stays set, and
                // a later attach will treat the object as still subscribed.
                m_NotificationId = NotificationId.InvalidId;
            }
        }

		#endregion


        #region IHmiObjectCopySupport Members

        /// <summary>
        /// Indicates whether this object supports Paste (copying from the clipboard)
        /// </summary>
        public virtual bool CanPaste
        {
            get { return true; }
        }

		/// <summary>
		/// Gibt ein Standardobjekt zurck
		/// </summary>
		/// <returns></returns>
        public virtual object GetData()
        {
            return null;
        }

        #endregion

		#region IHmiObjectResources Members

		/// <summary>
		/// Liefert den Resourcemanager des Type
		/// </summary>
		[NotScan]
		[System.ComponentModel.Browsable(false)]
		public virtual System.Resources.ResourceManager ResourceManager
		{
			get 
			{
				// Once a missing-manifest error has cleared m_HasResources, this stays null for
				// the rest of the object's life.
				if (!m_HasResources) return null;
				if (m_Manager == null) return null;
				
				// append all available Strings for all types
				return ((IHmiObjectManagerResources)m_Manager).ResourceManager;
			}
		}
        
        /// <summary>
        /// convert a string that was localized with the help of this object
        /// into a internal string
        /// </summary>
        /// <param name="localizedName"></param>
        /// <returns></returns>
        public virtual string LocalizedNameToInternalName(string localizedName)
        {
            string internalName = localizedName;
            // Without a resource-capable manager, the localized name is returned unchanged.
            if (m_Manager is IHmiObjectManagerResources)
            {
                internalName = ((IHmiObjectManagerResources)m_Manager).LocalizedNameToInternalName(localizedName);
            }
            return internalName;
        }

        
        /// <summary>
		/// Gibt das Objekticon zurck
		/// </summary>
		/// <returns></returns>
        public virtual System.Drawing.Icon GetIcon(string name)
        {
            return null;
        }

		/// <summary>
		/// Gibt das Objekticon zurck
		/// </summary>
		/// <returns></returns>
        public virtual System.Drawing.Icon GetInstanceIcon()
        {
            return null;
        }

        public virtual string HmiTypeName
        {
            get
            {
                return GetString("DefaultName");
            }
        }

        public virtual string HmiTypeNamePlural
        {
            get
            {
                // If no plural resource exists, the singular type name is used. For example, a
                // type with only "DefaultName" shows that text for both forms.
                string s = GetString("DefaultNames");
                if (s == null)
                {
                    s = HmiTypeName;
                }
                return s;
            }
        }

        /// <summary>
        /// Liefert den nhsten passenden L18N-String dieses Objektes.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetString(string name)
		{
			return GetString(name, SubType);
		}

		/// <summary>
		/// Returns an localized string of the object ressource
		/// </summary>
		/// <param name="name"></param>
		/// <param name="subType"></param>
		/// <returns></returns>
		public virtual string GetString(string name, MemberInfo subType)
		{
			// The subtype-specific lookup runs only when the subtype differs from the HMI type.
			// For a subtype named Button, the key tried is "DefaultName_For_Button".
			if (subType != null && subType != this.HmiType)
			{
				// try the optional "name_For_SubType" resource first...
				StringBuilder resName = new StringBuilder(name);
				resName.Append("_For_");
				resName.Append(subType.Name);
				string resValue = null;
				System.Resources.ResourceManager resMan = this.ResourceManager;
				if (resMan != null)
				{
					// The null check sits inside the resource branch, so a null name is rejected
					// only when a resource manager exists.
					if (name == null)
						throw new ArgumentNullException("name");
                    try
                    {
                        resValue = resMan.GetString(resName.ToString());
                    }
                    catch (System.Resources.MissingManifestResourceException e)
                    {
                        ErrorLogFile.AddMessageToLogFile(this, e, "GetString");
                        // A missing manifest turns off this object's resources for good. Later
                        // lookups skip straight to the manager.
                        m_HasResources = false;
                    }
				}
				if (resValue != null) return resValue;
			}
			// The fallback goes through the manager, which looks in this type's resources and then
			// its parents'.
			if (m_Manager != null)
			{
				// else, try a lookup in our own and the parent resources
				return ((HmiObjectManager)m_Manager).GetString(name);
			}
			return null;
		}

		/// <summary>
		/// Liefert einen lokalisierten Stringwert zur 
		/// bergabe des defaultmsigen Property im "UndefinedTextProperty" der VB Runtime
		/// </summary>
		/// <returns></returns>
		public virtual string GetUndefinedString(string propertyName)
		{
			Type type = SubType;
			if (type != null && type != this.HmiType)
			{
				// try the optional "name_For_SubType" resource first...
				StringBuilder resName = new StringBuilder("UndefinedText_For_");
				if (!string.IsNullOrEmpty(propertyName))
				{
					resName.Append(propertyName);
					resName.Append("_Of_");
				}
				resName.Append(type.Name);
				string resValue = null;
				System.Resources.ResourceManager resMan = this.ResourceManager;
				if (resMan != null)
				{
                    try
                    {
                        resValue = resMan.GetString(resName.ToString());
                    }
                    catch (System.Resources.MissingManifestResourceException e)
                    {
                        ErrorLogFile.AddMessageToLogFile(this, e, "GetUndefinedString");
                        m_HasResources = false;
                    }
				}
				if (resValue != null) return resValue;
			}
			if (m_Manager != null)
			{
				// else, try a lookup in our own and the parent resources
				return ((IHmiObjectManagerResources)m_Manager).GetUndefinedString(propertyName);
			}
			return null;
		}
		/// <summary>
		/// Liefert einen lokalisierten Stringwert zur 
		/// bergabe des defaultmsigen Property im "UndefinedTextProperty" der VB Runtime
		/// </summary>
		/// <returns></returns>
		public virtual string GetUndefinedString()
		{
			return GetUndefinedString(null);
		}


		public PropertyDescriptorLocalizer GetPropertyLocalizer(Type objectType)
		{
			if (m_Manager != null)
			{
				return ((IHmiObjectManagerOnlyResources)m_Manager).GetPropertyLocalizer(objectType);
			}
			// Every HmiObject is expected to have a manager. Asking for a localizer without one
			// throws instead of returning null.
			throw new InvalidOperationException("HmiObject without HmiObjectManager is not possible!");
		}

		#endregion

		#region IHmiObjectInfo Members

		/// <summary>
		/// Gibt den darzustellenden Namen des Objektes zurck.
		/// </summary>
		/// <returns></returns>
		public virtual string GetDisplayName()
        {
			return Name;
		}

		/// <summary>
		/// Gibt den vollen Namen inklusive aller Vorfahren (durch '\' getrennt)
		/// zurck 
		/// </summary>
		/// <returns></returns>
		public string GetDisplayFullName()
		{
			StringBuilder name = new StringBuilder();
			IBrowsable browsable = CoreObject as IBrowsable;
			if (browsable != null)
			{
				BrowsableCollection browsables = new BrowsableCollection();
				// The path is resolved from the environment root object down to this object.
				browsables.Add(this.Context.PeCoreContext.EnvironmentRootObject as IBrowsable);
				IBrowsable[] browsableArray = this.Context.ProjectNavigator.GetPath(browsables, browsable);
				if (browsableArray != null)
				{
					// j counts the names that have been written. A '\' follows each name except
					// when j has reached the path length. For a path of three named items this
					// gives "A\B\C".
					int j = 1;
					foreach (IBrowsable browsableItem in browsableArray)
					{
						string nameOfNameAttribute = this.Context.ProjectNavigator.GetNameOfNameAttribute(browsableItem);
						// Path items without a name attribute, or without a readable name
						// property, contribute nothing to the result.
						if (!string.IsNullOrEmpty(nameOfNameAttribute))
						{
							IPropertyContainer propertyContainer = browsableItem.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
							if (propertyContainer != null)
							{
								IPropertyAdapter propertyAdapter = propertyContainer[nameOfNameAttribute];
								if (propertyAdapter != null)
								{
									name.Append(propertyAdapter.PropertyValue);
									if (j != browsableArray.Length)
									{
										name.Append('\\');
										j++;
									}
								}
							}
						}
					}
				}
			}
			// An empty string comes back when the core object is not browsable or no path is
			// found.
			return name.ToString();
		}

		/// <summary>
		/// Gibt den darzustellenden Namen des Objektes zurck.
		/// </summary>
		/// <returns></returns>
		public virtual string GetInfoText()
		{
			return string.Empty;
		}
		
		/// <summary>
		/// Gets the icon of this object.
		/// </summary>
		[NotScan]
		public System.Drawing.Icon Icon{ get {return null;}	}

		/// <summary>
		/// Gibt die Informationen des Objektes an.
		/// </summary>
		[NotScan]
		[System.ComponentModel.Browsable(false)]
		public string Info
		{
			get{return GetInfoText();}
		}

        /// <summary>
        /// Gets the a unique full unique hierarchy name.
        /// </summary>
        [NotScan]
        [System.ComponentModel.Browsable(false)]
        public virtual string FullHierarchyName
        {
            get{ return FullName; }
        }

		#endregion

		#region .--------------- IHmiObjectNavigation  ---------------.


        /// <summary>
        /// specifies whether the current IHmiObject may have child IHmiObjects of the type of "hmiType"
        /// </summary>
        /// <param name="hmiType"></param>
        /// <returns>true if the current object may have children of the specified type</returns>
        public virtual bool HasChildren(Type hmiType)
        {
            return MayHaveChildren(hmiType);
        }

        /// <summary>
        /// Pr?ft, ob objekt grunds?tlich unterhalb von this aufgef?ht werden kann.
        /// </summary>
        /// <param name="hmiType"></param>
        /// <returns></returns>
        public virtual bool MayHaveChildren(Type hmiType)
        {
            // A null type is rejected before the core type is read.
            if (hmiType == null)
                throw new ArgumentNullException("hmiType");
            bool rt = false;
            IObjectTypeInfo peTypeInfo = CoreObject.GetObjectType();
            if (peTypeInfo != null)
            {
                IObjectTypeInfo[] peTypeInfos = HmiObjectFactory.GetCoreTypeInfos(hmiType.FullName);
                if (peTypeInfos != null)
                {
                    // The search stops at the first core type this object can deep-link to. A
                    // single match is enough.
                    for (int i = 0; (i < peTypeInfos.Length) && (rt == false); i++)
                        rt = peTypeInfo.CanDeepLinkTo(peTypeInfos[i]);
                }
            }
            return rt;
        }

        /// <summary>
        /// Pr?ft, ob objekt grunds?tlich unterhalb von this aufgef?ht werden kann.
        /// </summary>
        /// <param name="coreTypeInfo"></param>
        /// <returns></returns>
        public virtual bool MayHaveChildren(IObjectTypeInfo coreTypeInfo)
        {
            if (coreTypeInfo == null)
                throw new ArgumentNullException("coreTypeInfo");
            bool rt = false;
            IObjectTypeInfo peTypeInfo = CoreObject.GetObjectType();
            if (peTypeInfo != null)
            {
                rt = peTypeInfo.CanDeepLinkTo(coreTypeInfo);
            }
            return rt;
        }

        /// <summary>
        /// Returns true if the current HmiObject has a child of the HmiType passed in the first argument.
        /// </summary>
        /// <param name="hmiType"></param>
        /// <returns></returns>
        public virtual bool __HasChildren(Type hmiType)
        {
            if (hmiType == null)
                throw new ArgumentNullException("hmiType");
            bool rt = false;
            IObjectTypeInfo peTypeInfo = CoreObject.GetObjectType();
            if (peTypeInfo != null)
            {
                IObjectTypeInfo[] peTypeInfos = HmiObjectFactory.GetCoreTypeInfos(hmiType.FullName);
                if (peTypeInfos != null)
                {
                    for (int i = 0; i < peTypeInfos.Length; i++)
                    {
                        // Only the first core type that has a matching component relation is
                        // counted. The loop breaks there even when that relation has no linked
                        // objects.
                        IRelationInfo relationInfo = peTypeInfo.GetBestMatchingRelation(peTypeInfos[i], RelationRole.ComponentToParent);
                        if (relationInfo != null)
                        {
                            // The collection is disposed right after counting. Only direct links
                            // that are not prototypes are counted.
                            using (ICoreObjectCollection objs = CoreObject.GetLinkedObjects(relationInfo.Id, 
                                                                                            peTypeInfos[i], 
                                                                                            GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype))
                            {
                                if (objs != null)
                                {
                                    rt = (0 < objs.Count);
                                }
                            }
                            break;
                        }
                    }
                }
            }
            return rt;
        }

		/// <summary>
		/// Gets the object factory to use by this object.
		/// </summary>
		protected IHmiObjectFactory HmiObjectFactory
		{
			get{return Context.HmiObjectFactory;}
		}

		/// <summary>
		/// Liefert die passende Collection von untergeordneten Objekten zurck.
		/// </summary>
		/// <param name="hmiType">Typ der untergeordneten Objekte</param>
		/// <returns>IHmiObjectCollection oder null</returns>
		public virtual IHmiObjectCollection GetChildCollection(Type hmiType)
		{
			if (hmiType == null)
				throw new ArgumentNullException ("hmiType");
			// An unknown HMI type throws rather than returning null, even though the summary says
			// null.
			IHmiObjects childManager = ManagerHost[hmiType];
			if (childManager == null)
			{
				throw new ArgumentException ("'" + hmiType.FullName + "' is not a valid HmiType.");
			}
			IObjectTypeInfo typeInfo1 = childManager.ManagerInfo.PeObjectTypeInfo;
			IObjectTypeInfo typeInfo2 = Manager.ManagerInfo.PeObjectTypeInfo;
			// A parent-to-component relation must exist between the two core types, or the call
			// throws.
			IRelationInfo relInfo = typeInfo2.GetBestMatchingRelation (typeInfo1, RelationRole.ComponentToParent);
			if (relInfo == null)
			{
				throw new InvalidOperationException ("There is no aggregating relation between type '" + typeInfo2.FullName + "' and '" + typeInfo1.FullName + "'.");
			}
			LinkedHmiObjects linked = new LinkedHmiObjects(this, relInfo.FullName);
			return linked.GetLinkedObjectCollection(childManager, false);

		}

		/// <summary>
		/// Liefert die passende Collection von untergeordneten Objekten zurck.
		/// </summary>
		/// <param name="hmiType">Typ der untergeordneten Objekte</param>
		/// <returns>IHmiObjectCollection oder null</returns>
		public virtual IHmiObjectCollection GetQueryBasedChildCollection(Type hmiType)
		{
			if (hmiType == null)
				throw new ArgumentNullException ("hmiType");
			IHmiObjects childManager = (IHmiObjects)ManagerHost[hmiType];
			if (childManager == null)
			{
				throw new ArgumentException ("'" + hmiType.FullName + "' is not a valid HmiType.");
			}
			
			// Children are selected by a query filtered on this object's handle as parent, not by
			// following a relation.
			MemberSelector selector = new MemberSelector(new ParentFilter(Handle), null);
			return ((IHmiObjectManagerCollections)childManager).GetHmiObjectCollection(selector, false);
		}


        #endregion

        #region"--------------- GetLinkedObject ---------------"
        /// <summary>
        /// Liefert das verlinkte IHmiObject zurck.
        /// </summary>   
        public IHmiObject GetLinkedObject(int desiredRelationId)
        {
            // By default only the direct link is followed and prototypes are excluded.
            return this.GetLinkedObject(desiredRelationId, GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype);
        }

        /// <summary>
        /// Liefert das verlinkte IHmiObject zurck.
        /// </summary>   
        public IHmiObject GetLinkedObject(int desiredRelationId, GetLinkedObjectsFlags flags)
        {
            ICoreObject coreObject = this.CoreObject.GetLinkedObject(desiredRelationId, flags);
            IHmiObject rt = null;
            if (coreObject != null)
            {
                // The masked flags decide how the core object is wrapped. If the ReturnNoPrototype
                // bit, taken alone, differs from ReturnDirect, the base object is resolved.
                // Otherwise the ordinary HMI object is returned.
                if ((flags & GetLinkedObjectsFlags.ReturnNoPrototype) != GetLinkedObjectsFlags.ReturnDirect)
                    rt = Context.GetHmiBaseObject<IHmiObject>(coreObject, (IHmiObject)null);
                else
                    rt = Context.GetHmiObject<IHmiObject>(coreObject, null);
            }
            return rt;
        }

        /// <summary>
        /// returns a HmiObject refering to another HmiObject that is specified by the relation
        /// </summary>
        /// <param name="desiredRelation"></param>
        /// <returns></returns>
        public IHmiObject GetLinkedObject(string desiredRelation)
        {
            return this.GetLinkedObject(desiredRelation, GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype);
        }

        /// <summary>
        /// returns a HmiObject refering to another HmiObject that is specified by the relation
        /// </summary>
        /// <param name="desiredRelation"></param>
        /// <returns></returns>
        public IHmiObject GetLinkedObject(string desiredRelation, GetLinkedObjectsFlags flags)
        {
            ICoreObject coreObject = CoreObject.GetLinkedObject(desiredRelation, flags);
            IHmiObject rt = null;
            if (coreObject != null)
            {
                if ((flags & GetLinkedObjectsFlags.ReturnNoPrototype) != GetLinkedObjectsFlags.ReturnDirect)
                    rt = Context.GetHmiBaseObject<IHmiObject>(coreObject, (IHmiObject)null);
                else
                    rt = Context.GetHmiObject<IHmiObject>(coreObject, null);
            }
            return rt;
        }

        /// <summary>
        /// This method reads the linked objects from Core
        /// </summary>
        public IEnumerator<IHmiObject> TryGetLinkedObjects(int relationId)
        {
            return this.TryGetLinkedObjects(relationId,
                                            null,
                                            HmiObjectNavigationParams.DefaultWithoutAttributes,
                                            GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype);
        }

        /// <summary>
        /// This method reads the linked objects from Core
        /// </summary>
        public IEnumerator<IHmiObject> TryGetLinkedObjects(int relationId,
                                                              string[] restrictionTypes,
                                                              LoadParams loadParams,
                                                              GetLinkedObjectsFlags flags)
        {
            IEnumerator<IHmiObject> res = null;
            {
                IObjectTypeInfo[] restrictionTypeInfos = HmiObjectFactory.GetCoreTypeInfos(restrictionTypes);
                ICoreObjectCollection coreObjs = CoreObject.TryGetLinkedObjects(relationId, restrictionTypeInfos, flags);
                if (coreObjs != null)
                {
                    // When loadParams is null, the collection keeps its own load parameters.
                    if (loadParams != null)
                        coreObjs.LoadParams = loadParams;
                    HmiObjectCollectionParams para = new HmiObjectCollectionParams();
                    para.GetLinkedObjectsFlags = flags;
                    para.LoadParams = loadParams;
                    // The same flag test as GetLinkedObject decides whether the enumerator yields
                    // base objects.
                    para.ReturnBase = ((flags & GetLinkedObjectsFlags.ReturnNoPrototype) != GetLinkedObjectsFlags.ReturnDirect);
                    para.ReturnHandles = false;
                    // Null is returned when the core returns no collection. Callers must check for
                    // it before enumerating.
                    res = new CoreEnumeratorWrapper<IHmiObject>(coreObjs.GetEnumerator(), para);
                }
            }
            return res;
        }

        /// <summary>
        /// This method reads the linked objects from Core
        /// </summary>
        public IEnumerator<IHmiObject> TryGetLinkedObjects(string relationName)
        {
            return this.TryGetLinkedObjects(relationName,
                                            null,
                                            HmiObjectNavigationParams.DefaultWithoutAttributes,
                                            GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype);
        }

        /// <summary>
        /// This method reads the linked objects from Core
        /// </summary>
        public IEnumerator<IHmiObject> TryGetLinkedObjects(string relationName,
                                                                 string[] restrictionTypes,
                                                                 LoadParams loadParams,
                                                                 GetLinkedObjectsFlags flags)
        {
            IEnumerator<IHmiObject> res = null;
            {
                IObjectTypeInfo[] restrictionTypeInfos = HmiObjectFactory.GetCoreTypeInfos(restrictionTypes);
                ICoreObjectCollection coreObjs = CoreObject.TryGetLinkedObjects(relationName,
                                                                                restrictionTypeInfos,
                                                                                flags);
                if (coreObjs != null)
                {
                    if (loadParams != null)
                        coreObjs.LoadParams = loadParams;
                    HmiObjectCollectionParams para = new HmiObjectCollectionParams();
                    para.GetLinkedObjectsFlags = flags;
                    para.LoadParams = loadParams;
                    para.ReturnBase = ((flags & GetLinkedObjectsFlags.ReturnNoPrototype) != GetLinkedObjectsFlags.ReturnDirect);
                    para.ReturnHandles = false;
                    // Only the relation-name overload passes this object's device on to the
                    // enumerator.
                    para.Device = this.Device;
                    res = new CoreEnumeratorWrapper<IHmiObject>(coreObjs.GetEnumerator(), para);
                }
            }
            return res;
        }

        /// <summary>
        /// this method calls core.GetLinkedObjectsCount(...) with default retrun behavior.
        /// </summary>
        /// <param name="relationId"></param>
        /// <returns></returns>
        public int GetLinkedObjectsCount(int relationId)
        {
            return GetLinkedObjectsCount(relationId, null, GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype);
        }

        /// <summary>
        /// this method calls core.GetLinkedObjectsCount(...).
        /// </summary>
        /// <param name="relationId"></param>
        /// <param name="restrictionTypes"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        public int GetLinkedObjectsCount(int relationId, string[] restrictionTypes, GetLinkedObjectsFlags flags)
        {
            int count = 0;
            /*
             * we must create ObjectTypeInfos for the restrictionTypes first, unfortunately
             */
            IObjectTypeInfo[] restrictionTypeInfos = HmiObjectFactory.GetCoreTypeInfos(restrictionTypes);
            // The collection is disposed after counting. A missing collection counts as zero.
            using (ICoreObjectCollection c = CoreObject.TryGetLinkedObjects(relationId, restrictionTypeInfos, flags))
            {
                if (c != null)
                {
                    count = c.Count;
                }
            }
            return count;
        }

        /// <summary>
        /// this method calls core.GetLinkedObjectsCount(...) with default retrun behavior.
        /// </summary>
        /// <param name="relationName"></param>
        /// <returns></returns>
        public int GetLinkedObjectsCount(string relationName)
        {
            return GetLinkedObjectsCount(relationName, null, GetLinkedObjectsFlags.ReturnDirect | GetLinkedObjectsFlags.ReturnNoPrototype);
        }

        /// <summary>
        /// this method calls core.GetLinkedObjectsCount(...).
        /// </summary>
        /// <param name="relationName"></param>
        /// <param name="restrictionTypes"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        public int GetLinkedObjectsCount(string relationName, string[] restrictionTypes, GetLinkedObjectsFlags flags)
        {
            int count = 0;
            /*
             * we must create ObjectTypeInfos for the restrictionTypes first, unfortunately
             */
            IObjectTypeInfo[] restrictionTypeInfos = HmiObjectFactory.GetCoreTypeInfos(restrictionTypes);
            using (ICoreObjectCollection c = CoreObject.TryGetLinkedObjects(relationName, restrictionTypeInfos, flags))
            {
                if (c != null)
                {
                    count = c.Count;
                }
            }
            return count;
        }


        /// <summary>
        /// Performs a peObject.LoadCluster() using the passed arguments.
        /// </summary>
        /// <param name="loadParams"></param>
        /// <returns></returns>
        public ICoreCluster LoadCluster(LoadParams loadParams)
        {
            return CoreObject.LoadCluster(loadParams);
        }

        /// <summary>
        /// Performs a peObject.LoadExtendedCluster() using the passed arguments.
        /// </summary>
        /// <param name="loadParams"></param>
        /// <param name="extendedObjectTypes"></param>
        /// <returns></returns>
        public ICoreCluster LoadExtendedCluster(LoadParams loadParams, IObjectTypeInfo[] extendedObjectTypes)
        {
            return CoreObject.LoadExtendedCluster(loadParams, extendedObjectTypes);
        }
        #endregion
        
        #region .--------------- object iterator related ---------------.
        /// <summary>
        /// specifies how objects that got replaced have to be referenced
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        protected virtual ObjectIteratorResults RegisterReplacedReference(ObjectIteratorState state)
        {
            return ObjectIteratorResults.Continue;
        }
        
        #endregion
        
        #region .--------------- general checks ---------------.

        /// <summary>
		/// Prft, ob child von parent abgeleitet ist.
		/// </summary>
		/// <param name="parentHandle"></param>
		/// <param name="child"></param>
		public static bool IsChildOf(HmiObjectHandle parentHandle, IHmiObject child)
		{

			// Both arguments are required and are checked before the walk.
			if (parentHandle == null)
			{
				throw new ArgumentNullException ("parentHandle");
			}
			if (child == null)
			{
				throw new ArgumentNullException ("child");
			}
            bool isChild = false;
            ICoreObject parentCo = parentHandle.CoreObject;
            ICoreObject current = child.CoreObject;
            // Only true ancestors match. The walk begins at the child's parent, so an object is
            // never its own child. Reaching the root without a match returns false.
            while (current != null)
            {
                ICoreObject parent = current.GetParent();
                if (parent == parentCo)
                {
                    isChild = true;
                    break;
                }
                current = parent;
            }

            return isChild;
		}
		#endregion

		#region .--------------- initialize from dictionary ---------------.
		/// <summary>
		/// Hole das passende Objekt.
		/// </summary>
		/// <remarks>Alte Formate von PatchList legen den Namen des Objektes im Kleinbuchstaben ab.</remarks>
		/// <param name="name"></param>
		/// <param name="initData"></param>
		/// <returns></returns>
		private object GetObjectFromInitData(string name, IDictionary initData)
		{
			object rt = null;
			if (initData.Contains(name))
				rt = initData[name];
			else if (char.ToLower(name[0], CultureInfo.InvariantCulture) != name[0])
			{
				StringBuilder sbName = new StringBuilder(name);
				sbName[0] = char.ToLower(sbName[0], CultureInfo.InvariantCulture);
				// A key missing in both forms yields whatever the dictionary returns for an absent
				// key, which is null for a Hashtable.
				rt = initData[sbName.ToString()];
			}
			return rt;
		}
		#endregion

	}
}
