using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Events;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
	/// <summary>
	/// Implementation of a service provider. It contains a services set which can
	/// have pre-initialized odjects or/and callback for the services.
	/// </summary>
	[PublicUse()]
	public class PlatformServiceContainer: IPlatformServiceContainer
	{
		#region Members
		private IServiceContainer m_ParentServiceContainer = null;
		private IWorkingContext m_WorkingContext = null;
		private object m_ServiceCreator = null;
		private IDictionary m_Services = null;
		private IDictionary m_AttachedServices = null;
		private ArrayList  m_AddedServices = null;
		private bool m_Detached = false;
		private bool m_Detaching = false;
		private EventMulticaster  m_ServiceAddedMulticaster = null;
		private EventMulticaster  m_ServiceRemovedMulticaster = null;
		private EventMulticaster  m_ServiceLoadedMulticaster = null;
		private EventMulticaster  m_ConstructServicesMulticaster = null;
		#endregion

		#region Constructors

		private const string m_CategoryPlatformServiceContainer  = "PlatformServiceContainer"; 

		/// <summary>
		/// Creates a new instance of the Service Container class.
		/// </summary>
		/// <param name="workingContext">The working context type. Can be null.</param>
		/// <param name="parent">The parent of  this services container.</param>
		/// <remarks>If parent is null working context have to specified.</remarks>
		protected PlatformServiceContainer(IWorkingContext workingContext, IServiceContainer parent)
		{
			m_WorkingContext = workingContext;
			m_ParentServiceContainer = parent;
			m_Services = new System.Collections.Hashtable();
			m_AttachedServices = new System.Collections.Hashtable();
			m_AddedServices = null;
			m_ServiceCreator = null;
			m_ServiceAddedMulticaster = null;
			m_ServiceRemovedMulticaster = null;
			m_ServiceLoadedMulticaster = null;
			m_ConstructServicesMulticaster = null;
			m_Detached = false;
			m_Detaching = false;
		}

		/// <summary>
		/// Creates a new instance of the Service Container class.
		/// </summary>
		public PlatformServiceContainer(): this(null, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the Service Container class.
		/// </summary>
		/// <param name="workingContext">The working context type. Can be null.</param>
		public PlatformServiceContainer(IWorkingContext workingContext): this(workingContext, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the Service Container class.
		/// </summary>
		/// <param name="parent">The parent of  this services container.</param>
		/// <remarks>If parent is null working context have to specified.</remarks>
		public PlatformServiceContainer(IServiceContainer parent): this(null, parent)
		{
		}

		/// <summary>
		/// Retrieves the working context type.
		/// </summary>
		/// <value>IWorkingContext - the working context type.</value>
		/// <remarks>If IWorkingContext is null the PlatformServiceContainer it must have a parent
		/// that can retrieve the IWorkingContext.</remarks>
		public IWorkingContext ParentWorkingContext
		{
			get
			{
				return m_WorkingContext;
			}
		}
		#endregion

		#region Public

		/// <summary>
		/// Remove all services from container. Prepare Close of all services supporting IDlc
		/// interface.
		/// </summary>
		/// <returns>True if Closed has been done.</returns>
		/// <remarks>Prepare services for closing i.e call PreDetach.</remarks>
		public bool Close()
		{
			// Set before the removals so that IsDetaching reads true while each service runs
			// PreDetach and Detach, and is cleared again only after every field has been released.
			m_Detaching = true;
			// remove all services
			IList aKeyList = new ArrayList(m_Services.Keys);
			for (int i= 0; i < aKeyList.Count; i++)
			{
				ServiceEntry aServiceEntry = m_Services[(string)aKeyList[i]] as ServiceEntry;
				if (aServiceEntry != null)
				{
					// Passing false keeps the parent's registrations; closing a child never
					// removes services that were promoted upward.
					this.RemoveService(aServiceEntry.ServiceType, false);
				}
			}
			m_Services.Clear();
			m_AttachedServices.Clear();
			if (m_AddedServices != null)
			{
				m_AddedServices.Clear();
			}
			// Once these are null, every public entry point that calls CheckIfCloseCalled throws
			// ObjectDisposedException, so the container cannot be reopened.
			m_Services = null;
			m_AttachedServices = null;
			m_AddedServices = null;
			m_ServiceCreator = null;
			m_WorkingContext = null;
			m_ParentServiceContainer = null;
			m_ServiceAddedMulticaster = null;
			m_ServiceRemovedMulticaster = null;
			m_ServiceLoadedMulticaster = null;
			m_ConstructServicesMulticaster = null;
			m_Detached = true; 
			m_Detaching = false;
			return true;
		}

		/// <summary>
		/// Gets the service container's parent container.
		/// </summary>
		/// <value>The <see cref="IServiceContainer"/> interface type of the parent container.</value>
		public IServiceContainer Parent
		{
			get
			{
				return m_ParentServiceContainer;
			}
		}
		
		/// <summary>
		/// Removes the specified service type from the service container immediately choosing the
		/// way between removing it in the parent or the service container.
		/// </summary>
		/// <param name="serviceType">The service type to remove.</param>
		/// <param name="promote">If true the service is also removed in the parent service container.</param>
		public void RemoveService(Type serviceType, bool promote)
		{
			if (null == serviceType)
			{
				throw new ArgumentNullException("serviceType");
			}
			CheckIfCloseCalled();
			// The parent is asked first, and the local entry is still removed afterwards, so
			// promote removes from both levels.
			if (promote && m_ParentServiceContainer != null)
			{
				m_ParentServiceContainer.RemoveService(serviceType, true);
			}
			ServiceEntry aServiceEntry = m_Services[serviceType.FullName] as ServiceEntry;
			if (aServiceEntry != null)
			{
				IDlc aDlc = aServiceEntry.Service as IDlc;
				// Only a service that finished PostAttach gets PreDetach and Detach. A factory
				// that was never built, or a service whose attach failed, is dropped without
				// lifecycle calls.
				if (ServiceState.PostAttached == GetServiceState(aServiceEntry))
				{
					if (aDlc != null)
					{
						aDlc.PreDetach();
						// The entry is marked between PreDetach and Detach so that code running
						// inside Detach sees that the service is leaving.
						SetServiceState(aServiceEntry, ServiceState.PreDetachedFalse);
						aDlc.Detach();
					}
					SetServiceState(aServiceEntry, ServiceState.Detached);
				}
				lock (m_AttachedServices.SyncRoot)
				{
					m_AttachedServices.Remove(serviceType.FullName);
				}
				m_Services.Remove(serviceType.FullName);
				// Listeners receive the built instance, or the callback itself if the service was
				// never constructed.
				OnServiceRemoved(serviceType, aServiceEntry.Service);
			}
		}
		/// <summary>
		/// Removes the specified service type from the service container immediately.
		/// </summary>
		/// <param name="serviceType">The service type to remove.</param>
		public void RemoveService(Type serviceType)
		{
			RemoveService(serviceType, false);
		}

		/// <summary>
		/// Adds the specified service type to the service container immediately.
		/// serviceType cannot be null and spcified serviceType must be compatible with the
		/// serviceInstance type. If a service already exist for the specified serviceType, it
		/// will be replaced.
		/// </summary>
		/// <param name="serviceType">The service type to add.</param>
		/// <param name="callback">The <see cref="ServiceCreatorCallback"/> to used to create the service.</param>
		/// <param name="promote">If true the service is also added in the parent service container.</param>
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			AddService(serviceType, callback as object, promote);
		}
		/// <summary>
		///  Adds the specified service type to the service container immediately.
		/// </summary>
		/// <param name="serviceType">The service type to add.</param>
		/// <param name="callback">The <see cref="ServiceCreatorCallback"/> to used to create the service.</param>
		public void AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			AddService(serviceType, callback as object, false);
		}
		/// <summary>
		/// Adds the specified service type to the service container immediately.
		/// </summary>
		/// <param name="serviceType">The service type to add.</param>
		/// <param name="serviceInstance">An instance of type serviceType that is used as the actual service.</param>
		public void AddService(Type serviceType, object serviceInstance)
		{
			AddService(serviceType, serviceInstance, false);
		}
		/// <summary>
		/// Adds the specified service type to the service container immediately.
		/// serviceType cannot be null and spcified serviceType must be compatible with the
		/// serviceInstance type. If a service already exist for the specified serviceType, it
		/// will be replaced.
		/// </summary>
		/// <param name="serviceType">The service type to add.</param>
		/// <param name="serviceInstance">An instance of type serviceType that is used as the actual service.</param>
		/// <param name="promote">If true the service is also added in the parent service container.</param>
		public void AddService(Type serviceType, object serviceInstance, bool promote)
		{
			if (null == serviceType)
			{
				throw new ArgumentNullException("serviceType");
			}
			CheckIfCloseCalled();
			// With promote, the service is stored only in the parent. Any local entry under the
			// same name is dropped so it cannot hide the parent's one, and no added event fires
			// here.
			if (promote && m_ParentServiceContainer != null)
			{
				if (m_Services.Contains(serviceType.FullName))
				{
					lock (m_AttachedServices.SyncRoot)
					{
						m_AttachedServices.Remove(serviceType.FullName);
					}
					m_Services.Remove(serviceType.FullName);
				}
				m_ParentServiceContainer.AddService(serviceType, serviceInstance, true);
			}
			else
			{
				ServiceEntry aServiceEntry = new ServiceEntry(serviceInstance, serviceType);
				bool replace = true;
				// When a still-unbuilt callback is replaced, it is overwritten silently and no
				// added event is raised. When a built instance is replaced, it is removed first,
				// which runs Detach and raises the removed event, and then the added event is
				// raised.
				if (m_Services.Contains(serviceType.FullName))
				{
					if ((m_Services[serviceType.FullName] as ServiceEntry).Service is ServiceCreatorCallback)
					{
						replace = false;
					}
					else
					{
						RemoveService(serviceType, false);
					}
					m_Services[serviceType.FullName] = aServiceEntry;
				}
				else
				{
					m_Services.Add(serviceType.FullName, aServiceEntry);
				}
				// m_AddedServices is non-null only while DoAttachService is running. Services
				// registered from inside an Attach call are recorded here so they become Attached
				// together with the service that created them.
				if (m_AddedServices != null)
				{
					m_AddedServices.Add(aServiceEntry);
				}
				if (replace)
				{
					// The creator type is the type of the IDlc whose Attach is currently running,
					// or null when the service was added from outside an attach.
					OnServiceAdded(serviceType, (m_ServiceCreator != null) ? m_ServiceCreator.GetType() : null, aServiceEntry.Service);
				}
			}
		}

		/// <summary>
		/// Retrieves the specified service type from the services container or the parent service container.
		/// </summary>
		/// <param name="serviceType">The service type to add.</param>
		/// <returns>The service or null if this services container and his parent does not have this service.</returns>
		public object GetService(Type serviceType)
		{
			return GetService(null, serviceType, true);
		}
		/// <summary>
		/// Retrieves the specified service type from the services container. But the service can be also retrieved from
		/// the parent service container.
		/// </summary>
		/// <param name="serviceType">The service type to retrieve.</param>
		/// <param name="promote">If true the service is also retrieved from the parent service container.</param>
		/// <returns>The service or null if this services container and 
		/// his parent (if promote is true) does not have this service.</returns>
		public object GetService(Type serviceType, bool promote)
		{
			return GetService(null, serviceType, promote);
		}

		/// <summary>
		/// Retrieves the specified service from the service container or the parent service container.
		/// </summary>
		/// <param name="serviceTypeName">The service type name to add.</param>
		/// <returns>The service or null if the services container and his parent did not have this service.</returns>
		public object GetService(string serviceTypeName)
		{
			return GetService(serviceTypeName, null, true);
		}
		/// <summary>
		/// Retrieves the specified service from the service container. But the service can be also retrieved from
		/// the parent service container.
		/// </summary>
		/// <param name="serviceTypeName">The service type name to retrieve.</param>
		/// <param name="promote">If true the service is also retrieved from the parent service container.</param>
		/// <returns>The service or null if this service container and 
		/// his parent (if promote is true) did not have this service.</returns>
		public object GetService(string serviceTypeName, bool promote)
		{
			return GetService(serviceTypeName, null, promote);
		}
		/// <summary>
		/// Returns the service type name specified by the provider type name.
		/// </summary>
		/// <param name="providerTypeName">The name of the specified provider.</param>
		/// <returns>A string represneting the serviceTypeName or the name if there is 
		/// no valid object for this provider.</returns>
		public string GetServiceTypeName(string providerTypeName)
		{
			string serviceTypeName = "";
			CheckIfValidString(providerTypeName);
			CheckIfCloseCalled();
			// The key is the type full name used when registering, so a provider name that was
			// never registered returns an empty string.
			ServiceEntry aEntry = m_Services[providerTypeName] as ServiceEntry;
			if (aEntry != null)
			{
				serviceTypeName = aEntry.ServiceType.FullName;
			}
			return serviceTypeName;
		}

		/// <summary>
		/// Returns the state of the object specified by the provider type name.
		/// </summary>
		/// <param name="providerTypeName">The name of the specified provider.</param>
		/// <param name="promote">If true the service state is also retrieved from the parent service container.</param>
		/// <returns>The member state in the services container or it's parent (if promote is true).</returns>
		public ServiceLoadState  GetServiceLoadState(string providerTypeName, bool promote)
		{
			// Unavailable means no level holds the name. NotLoaded means it is registered but not
			// yet attached. Running means it is in the attached set.
			ServiceLoadState aState = ServiceLoadState.Unavailable;
			CheckIfValidString(providerTypeName);
			CheckIfCloseCalled();
			ServiceEntry aEntry = m_Services[providerTypeName] as ServiceEntry;
			if (aEntry != null)
			{
				aState = ServiceLoadState.NotLoaded;
				aEntry = m_AttachedServices[providerTypeName] as ServiceEntry;
				if (aEntry != null)
				{
					aState = ServiceLoadState.Running;
				}
			}
			else if (promote && m_ParentServiceContainer != null)
			{
				IPlatformServiceContainer platformServiceContainer = m_ParentServiceContainer as IPlatformServiceContainer;
				if (platformServiceContainer != null)
				{
					aState = platformServiceContainer.GetServiceLoadState(providerTypeName, promote);
				}
			}
			return aState;
		}

		/// <summary>
		/// Ensures the service has successfully passed the PostAttach.
		/// </summary>
		/// <param name="providerTypeName">The name of the specified provider.</param>
		/// <returns>True if service has passed the PostAttach</returns>
		/// Note:
		/// 1. The check is performed only in the PlatformServiceContainer where the service has been added
		/// 2. During service deletion the state 'Detached' is also concidered valid and so 'true' is returned
		public bool EnsureServiceStarted(string providerTypeName)
		{
			bool bReturn = false;
			CheckIfValidString(providerTypeName);
			CheckIfCloseCalled();
			// Only the local attached set is checked, so a service held by a parent always reports
			// false here.
			ServiceEntry aEntry = m_AttachedServices[providerTypeName] as ServiceEntry;
			if (aEntry != null && aEntry.ServiceState == ServiceState.PostAttached)
			{
				bReturn = true;
			}
			return bReturn;
		}

		/// <summary>
		/// Ensures the services container is detached.
		/// </summary>
		public bool IsDetached
		{
			get
			{
				return m_Detached;
			}
		}

		/// <summary>
		/// Indicate services container is detaching.
		/// </summary>
		public bool IsDetaching
		{
			get
			{
				return m_Detaching;
			}
		}

		/// <summary>
		/// Returns an enumerator which enumerates over all services which registered.
		/// This enumerator will find out all services by enumerate over all Services Container.
		/// </summary>
		/// <param name="flat">Return all services which registered to all Service Containers.</param>
		/// <param name="skipUnloadedServices">If true, skip all Unloaded Services and return only loaded one.</param>
		/// <returns>The enumerator.</returns>
		public IEnumerator GetEnumerator(bool flat, bool skipUnloadedServices)
		{
			CheckIfCloseCalled();
			return  new ServiceContainerEnumerator(this, flat, skipUnloadedServices);
		}
		/// <summary>
		/// Returns an enumerator which enumerates over all services which registered.
		/// This enumerator will find out all services by enumerate over all Services Container.
		/// </summary>
		/// <param name="flat">Return all services which registered to all Service Containers.</param>
		/// <returns>The enumerator.</returns>
		public IEnumerator GetEnumerator(bool flat)
		{
			return GetEnumerator(flat, true);
		}
		/// <summary>
		/// Returns an enumerator to parse the services types 
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetServiceTypeNameEnumerator()
		{
			// After Close the service map is null, so this returns null rather than throwing.
			if (m_Services == null)
			{
				return null;
			}
			else
			{
				return m_Services.Keys.GetEnumerator();
			}
		}

		/// <summary>
		/// Event that is raised when a service has been added to the services container.
		/// </summary>
		public event ServiceChangedEventHandler ServiceAddedEvent
		{
			add
			{
				if (m_ServiceAddedMulticaster == null)
				{
					m_ServiceAddedMulticaster = new EventMulticaster("ServiceAddedEvent");
				}
				m_ServiceAddedMulticaster.AddListener(value);
			}
			remove
			{
				if (m_ServiceAddedMulticaster != null)
				{
					m_ServiceAddedMulticaster.RemoveListener(value);
				}
			}
		}

		/// <summary>
		/// Event that is raised when a service has been removed from the services container.
		/// </summary>
		public event ServiceChangedEventHandler ServiceRemovedEvent
		{
			add
			{
				if (m_ServiceRemovedMulticaster == null)
				{
					m_ServiceRemovedMulticaster = new EventMulticaster("ServiceRemovedEvent"); 
				}
				m_ServiceRemovedMulticaster.AddListener(value);
			}
			remove
			{
				if (m_ServiceRemovedMulticaster != null)
				{
					m_ServiceRemovedMulticaster.RemoveListener(value);
				}
			}
		}

		/// <summary>
		/// Event that is raised when a service has been loaded into the services container.
		/// </summary>
		public event ServiceChangedEventHandler ServiceLoadedEvent
		{
			add
			{
				if (m_ServiceLoadedMulticaster == null)
				{
					m_ServiceLoadedMulticaster = new EventMulticaster("ServiceLoadedEvent");
				}
				m_ServiceLoadedMulticaster.AddListener(value);
			}
			remove
			{
				if (m_ServiceLoadedMulticaster != null)
				{
					m_ServiceLoadedMulticaster.RemoveListener(value);
				}
			}
		}

		/// <summary>
		/// Event that is raised just before running the callback to create the service.
		/// </summary>
		public event ConstructServiceEventHandler ConstructServiceEvent
		{
			add
			{
				if (m_ConstructServicesMulticaster == null)
				{
					m_ConstructServicesMulticaster = new EventMulticaster("ConstructServiceEvent");
				}
				m_ConstructServicesMulticaster.AddListener(value);
			}
			remove
			{
				if (m_ConstructServicesMulticaster != null)
				{
					m_ConstructServicesMulticaster.RemoveListener(value);
				}
			}
		}
		#endregion

		#region private

		private void CheckIfCloseCalled()
		{
			if (m_Detached == true)
			{
				throw new ObjectDisposedException("Class PlatformServiceContainer", "Close already called");
			}
		}
		private void CheckIfValidString(string providerTypeName)
		{
			if (providerTypeName == null)
			{
				throw new ArgumentNullException("providerTypeName");
			}
			else if (providerTypeName.Length == 0)
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "providerTypeName has a lenght of 0"), "providerTypeName");
			}
		}
		private object GetService(string serviceTypeName, Type serviceType, bool promote)
		{
			CheckIfCloseCalled();
			object aService = null;

			// Exactly one lookup key is expected: the Type wins when both are given, and otherwise
			// the name must be non-empty.
			if (null == serviceType && serviceTypeName == null)
			{
				throw new ArgumentNullException("serviceType", "serviceType or serviceTypeName");
			}
			else if (null == serviceType && serviceTypeName.Length == 0)
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "serviceTypeName has a lenght of 0"), "serviceTypeName");
			}
			else if (serviceType != null)
			{
				serviceTypeName = serviceType.FullName;
			}
			// The fast path returns an already attached instance from this container without
			// building anything.
			lock (m_AttachedServices.SyncRoot)
			{
				ServiceEntry aEntry = m_AttachedServices[serviceTypeName] as ServiceEntry;
				if (aEntry != null)
				{
					aService = aEntry.Service as object;
				}
			}
			if (aService != null)
			{
				return aService;
			}

			PlatformServiceContainer aParentContainer = null;
			// We need a check to know it the ParentServiceContainer is a PlatformServiceContainer
			// Note the upper tools (AIS) does not support all the container. All the object Container could be
			// run in future. But for now only PlatformServiceContainer are managed to be designed.
			if (m_Services[serviceTypeName] == null)
			{
				if (promote)
				{
					aParentContainer = m_ParentServiceContainer as PlatformServiceContainer;
					if (aParentContainer != null)
					{
						while (aParentContainer != null)
						{
							lock (aParentContainer.m_AttachedServices.SyncRoot)
							{
								ServiceEntry aParentEntry = aParentContainer.m_AttachedServices[serviceTypeName] as ServiceEntry;
								if (aParentEntry != null)
								{
									aService = aParentEntry.Service;
								}
							}
							if (aService != null)
							{
								return aService;
							}
							aParentContainer = aParentContainer.m_ParentServiceContainer as PlatformServiceContainer;
						}
					}
					else
					{
						// A parent of a foreign container type can be asked only by Type, so a
						// lookup by name stops at such a parent.
						IServiceContainer aParent = m_ParentServiceContainer;
						if (aParent != null && serviceType != null)
						{
							aService = aParent.GetService(serviceType);
							if (aService != null)
							{
								return aService;
							}
						}
					}
				}
			}
			
			// Reaching this point means no attached instance was found. The next step checks
			// whether any level holds a registration that can still be built.
			bool found = (m_Services[serviceTypeName] != null);
			
			if (!found)
			{
				if (promote)
				{
					aParentContainer = m_ParentServiceContainer as PlatformServiceContainer;
					while (aParentContainer != null)
					{
						found = (aParentContainer.m_Services[serviceTypeName] != null);
						if (found)
						{
							break;
						}
						else
						{
							aParentContainer = aParentContainer.m_ParentServiceContainer as PlatformServiceContainer;
						}
					}	
				}
			}
			
			if (!found)
			{
				return null;
			}
			
			// Building and attaching happen in GetServiceInMainThread. For a registration held by
			// a parent, that call delegates upward by name.
			aService = GetServiceInMainThread(serviceTypeName, serviceType, promote);
			return aService;
		}
		
		private object GetServiceInMainThread(string serviceTypeName, Type serviceType, bool promote)
		{
			
			object aService = null;

			ServiceEntry aServiceEntry = m_Services[serviceTypeName] as ServiceEntry;
			if (aServiceEntry == null)
			{
				if (promote && m_ParentServiceContainer != null)
				{
					PlatformServiceContainer aParentServiceContainer = m_ParentServiceContainer as
						PlatformServiceContainer;
					if (aParentServiceContainer != null)
					{
						aService = aParentServiceContainer.GetService(serviceTypeName, promote);
					}
				}
			}
			else
			{
				bool replace = false;
				object tempService = aServiceEntry.Service;
				// A callback entry is built on first request. A callback that returns null marks
				// the entry CallbackFailed, and every later request returns null without calling
				// it again.
				if (aServiceEntry.Service is ServiceCreatorCallback)
				{
					if (null == serviceType)
					{
						serviceType = aServiceEntry.ServiceType;
						if (null == serviceType)
						{
							return null;
						}
					}
					if (ServiceState.CallbackFailed == GetServiceState(aServiceEntry))
					{
						return null;
					}
					replace = true;
					
					ServiceCreatorCallback callback = aServiceEntry.Service as ServiceCreatorCallback;
					object bService = ConstructService(callback, serviceType);
					if (bService == null)
					{
						SetServiceState(aServiceEntry, ServiceState.CallbackFailed);
						// no ServiceRemoveEvent because service has not been added
						return null;
					}
					aServiceEntry.Service = bService;
					tempService = bService;
				}
				// A request for a service while its own PostAttach is running returns null instead
				// of recursing without end.
				if (ServiceState.PostAttaching == GetServiceState(aServiceEntry))
				{
					// Recursive problem.
					return null;
				}
				bool isAttached = true;
				// we do call attach for all objetcs even non IDlc
				IDlc aDlc = aServiceEntry.Service as IDlc;
				// Attach runs only once, while the state is still None. Later requests go straight
				// to the PostAttach step or return the instance.
				if (ServiceState.None == GetServiceState(aServiceEntry))
				{
					isAttached = DoAttachService(aServiceEntry);
					// in the first call to DoAttachService some new objetcts are created and added to the
					// services container. One of them can be this one, so we cannnot assure that
					// our actual object is the same after the first call to DoAttachService. After the
					// second call this objetc is sure to be in the container.
					aServiceEntry = m_Services[serviceTypeName] as ServiceEntry;
					// Attach may have registered services under this same name, so the entry is
					// looked up again. If that new entry is an unbuilt callback, the instance
					// built above is put into it, which keeps a second construction from
					// happening.
					if (aServiceEntry.Service is ServiceCreatorCallback)
					{
						aServiceEntry.Service = tempService;
					}
				}
				if (isAttached)
				{
					if (ServiceState.Attached == GetServiceState(aServiceEntry))
					{
						if (aDlc != null)
						{
							// Only AutomationException and ArgumentException count as a failed
							// PostAttach. Any other exception propagates and leaves the state at
							// PostAttaching.
							try
							{
								SetServiceState(aServiceEntry, ServiceState.PostAttaching);
								aDlc.PostAttach();
							}
							catch (AutomationException)
							{
								isAttached = false;
							}
							catch (ArgumentException)
							{
								isAttached = false;
							}
						}
						if (isAttached)
						{
							SetServiceState(aServiceEntry, ServiceState.PostAttached);
						}
					}
					
					if (isAttached)
					{
						aService = aServiceEntry.Service;
						lock (m_AttachedServices.SyncRoot)
						{
							if (!m_AttachedServices.Contains(serviceTypeName))
							{
								m_AttachedServices.Add(serviceTypeName, aServiceEntry);
							}
						}

						// The loaded event fires only when the instance was built from a callback
						// during this call. Instances that were registered ready-made raise only
						// the added event.
						if (replace)
						{
							 OnServiceLoaded(serviceType, aServiceEntry.Service);
						}
					}
				}

				// On a failed Attach or PostAttach the registration is dropped entirely, so the
				// next request returns null or falls through to a parent.
				if (!isAttached)
				{
					lock (m_AttachedServices.SyncRoot)
					{
						m_AttachedServices.Remove(serviceTypeName);
					}
					m_Services.Remove(serviceTypeName);
					aService = null;
				}
			}
			return aService;
	  }
		
		public IList GetTypesFullName()
		{
			return new ArrayList(m_Services.Keys);
		}
		/// <summary>
		/// Returns the raw stored object, which can still be a ServiceCreatorCallback. It builds
		/// nothing and triggers no lifecycle.
		/// </summary>
		internal object InternalGetService(string key)
		{
			if (m_Services != null)
			{
				ServiceEntry aEntry = m_Services[key] as ServiceEntry;
				if (aEntry != null)
				{
					return aEntry.Service as object;
				}
			}
			return null;
		}
		internal Type InternalGetServiceType(string key)
		{
			if (m_Services != null)
			{
				ServiceEntry aEntry = m_Services[key] as ServiceEntry;
				if (aEntry != null)
				{
					return aEntry.ServiceType;
				}
			}
			return null;
		}

		///<summary>
		/// Method to notify the service added..
		///</summary>
		protected virtual void OnServiceAdded(Type serviceType, Type serviceCreatorType, object serviceInstance)
		{
			if (m_ServiceAddedMulticaster != null && 0 < m_ServiceAddedMulticaster.Count)
			{
				ServiceChangedEventArgs aEventArgust = new ServiceChangedEventArgs(serviceType, serviceCreatorType, serviceInstance);
				m_ServiceAddedMulticaster.Invoke(this, aEventArgust);
			}
		}

		///<summary>
		/// Method to notify the service removed..
		///</summary>
		protected virtual void OnServiceRemoved(Type serviceType, object serviceInstance)
		{
			if (m_ServiceRemovedMulticaster != null && 0 < m_ServiceRemovedMulticaster.Count)
			{
				ServiceChangedEventArgs aEventArgust = new ServiceChangedEventArgs(serviceType, null, serviceInstance);
				m_ServiceRemovedMulticaster.Invoke(this, aEventArgust);
			}
		}

		///<summary>
		/// Method to notify the service loaded..
		///</summary>
		protected virtual void OnServiceLoaded(Type serviceType, object serviceInstance)
		{
			if (m_ServiceLoadedMulticaster != null && 0 < m_ServiceLoadedMulticaster.Count)
			{
				ServiceChangedEventArgs aEventArgust = new ServiceChangedEventArgs(serviceType, null, serviceInstance);
				m_ServiceLoadedMulticaster.Invoke(this, aEventArgust);
			}
		}

		private object ConstructService(ServiceCreatorCallback creatorCallback, Type serviceType)
		{
			object tService = null;
			bool bDefaultCreation = true;
			// Listeners may supply the instance themselves and turn off the default creation. If
			// they turn it off without setting an instance, the result is null and the entry
			// becomes CallbackFailed.
			if (m_ConstructServicesMulticaster != null)
			{
				ConstructServiceEventArgs aEventArgs = new ConstructServiceEventArgs(serviceType);
				m_ConstructServicesMulticaster.Invoke(this, aEventArgs);
				tService = aEventArgs.ServiceInstance;
				bDefaultCreation = aEventArgs.DefaultCreation;
			}
			if (bDefaultCreation)
			{
				tService  = creatorCallback(this, serviceType);
			}
			return tService;
		}

		private ServiceState GetServiceState(ServiceEntry serviceEntry)
		{
			return serviceEntry.ServiceState;
		}
		private void SetServiceState(ServiceEntry serviceEntry, ServiceState state)
		{
			serviceEntry.ServiceState = state;
		}

		private bool DoAttachService(ServiceEntry serviceEntry)
		{
			bool bReturn = true;
			// A fresh list replaces any earlier one. A nested attach, started by a GetService
			// call inside Attach, restores the outer attach's list when it finishes.
			ArrayList aOuterAddedServices = m_AddedServices;
			m_AddedServices = new ArrayList();
			IDlc aDlc = serviceEntry.Service as IDlc;
			if (aDlc != null)
			{
				try
				{
					// While Attach runs, services added through AddService report this IDlc as
					// their creator type.
					m_ServiceCreator = aDlc;
					bReturn = aDlc.Attach(m_WorkingContext);
				}
				catch (AutomationException)
				{
					bReturn = false;
				}
				catch (ArgumentException)
				{
					bReturn = false;
				}
				finally
				{
					m_ServiceCreator = null;
				}
				// The entry becomes Attached even when Attach returned false or threw; the false
				// result is what causes the caller to drop the entry.
				SetServiceState(serviceEntry, ServiceState.Attached);
			}
			// Adds the object at the end of the addedtServices list
			else
			{
				// An object that is not an IDlc has no Attach of its own and is marked Attached
				// through the same list as any services it added.
				m_AddedServices.Add(serviceEntry);
			}
			if (bReturn)
			{
				foreach (ServiceEntry scanServiceEntry in m_AddedServices)
				{
					SetServiceState(scanServiceEntry, ServiceState.Attached);
				}
			}
			
			m_AddedServices.Clear();
			m_AddedServices = aOuterAddedServices;
			return bReturn;
	  }

		#endregion
	}
	/// <summary>
	/// The event arguments class for services Added and Removed from PlatformServiceContainer events.
	/// </summary>
	[PublicUse()]
	public class ServiceChangedEventArgs: System.EventArgs
	{
		/// <summary>
		/// Creates a new instance of the ServiceChange EventArgs class.
		/// </summary>
		/// <param name="serviceType">The added or removed service type.</param>
		/// <param name="serviceCreatorType">The added or removed service creator type if any.</param>
		/// <param name="serviceInstance">The added or removed service instance.</param>
		public ServiceChangedEventArgs(Type serviceType, Type serviceCreatorType, object serviceInstance)
		{
			m_ServiceType = serviceType;
			m_ServiceCreatorType = serviceCreatorType;
			m_ServiceInstance = serviceInstance;
		}

		/// <summary>
		/// Retrieves the Service Type.
		/// </summary>
		public Type ServiceType
		{
			get
			{
				return m_ServiceType;
			}
		}

		/// <summary>
		///  Retrieves the Service Creator Type.
		/// </summary>
		public Type ServiceCreatorType
		{
			get
			{
				return m_ServiceCreatorType;
			}
		}

		/// <summary>
		/// Retrieves the Service Instance.
		/// </summary>
		public object ServiceInstance
		{
			get
			{
				return m_ServiceInstance;
			}
		}
		private Type m_ServiceType;
		private Type m_ServiceCreatorType;
		private object m_ServiceInstance;
	}

	/// <summary>
	/// Service Container enumerator. MUST be internal because it is child object of PlatformServiceContainer
	/// in order to be able to access its members for simpler implementation.
	/// </summary>
	internal class ServiceContainerEnumerator: System.Collections.IEnumerator
	{
		private PlatformServiceContainer container;
		/// <summary>
		/// Despite the comment, true keeps the walk to this container, and false continues through
		/// the parent chain.
		/// </summary>
		private bool flat; // true if enumerator is across all Service Containers.
		private bool skipUnloadedServices; // true if we have to skip unloaded services.
		private PlatformServiceContainer current; // current Service Container that has been enumereted on flat mode.
		private IEnumerator enumerator;
		
		internal ServiceContainerEnumerator(PlatformServiceContainer container, bool flat, bool skipUnloadedServices)
		{
			this.container = container;
			this.flat = flat;
			this.skipUnloadedServices = skipUnloadedServices;
			this.current = null;
			this.enumerator = null;
		}

		public object Current
		{
			get
			{
				return current.InternalGetService(enumerator.Current as string);
			}
		}

		public bool MoveNext()
		{
			bool found = false;

			while (!found)
			{
				if (current == null)
				{
					current = container;
				}
				if (enumerator == null)
				{
					// Keys are taken from a copy, so building services during enumeration, which
					// can add entries, does not invalidate the walk.
					enumerator = (IEnumerator)(current.GetTypesFullName().GetEnumerator());
				}
				if (!enumerator.MoveNext())
				{
					// break and fetch the next Services container enumerator if flat==true.
					if (current.Parent is PlatformServiceContainer && !flat)
					{
						// Only a parent that is a PlatformServiceContainer is walked, and the
						// recursive MoveNext continues from it.
						current = current.Parent as PlatformServiceContainer;
						enumerator = null;
						return MoveNext();
					}
					else
					{
						return false;
					}
				}
				else
				{
					string objectName = enumerator.Current as string;
					object implementation = current.InternalGetService(objectName);
					// Unbuilt callbacks are skipped when skipUnloadedServices is true. Otherwise
					// they are built through GetService before being returned, so Current yields
					// the instance.
					if (implementation is ServiceCreatorCallback)
					{
						if (!skipUnloadedServices && implementation != null)
						{
							Type serviceType = current.InternalGetServiceType(objectName);
							current.GetService(serviceType);
							found = true;
						}
					}
					else
					{
						found = true;
					}
				}
			}

			return true;
		}

		public void Reset()
		{
			this.current = null;
			this.enumerator = null;
		}
	}
	/// <summary>
	/// The service entry class. The Service Entry class has two main role:
	/// 1. Have a new type MUST be creater for services added in the Services container
	/// 2. store the state information for the objec for not to do static calls and increase
	/// the rentability of the code.
	/// </summary>
	[PublicUse()]
	public class ServiceEntry
	{
		private object m_Service;
		private Type m_ServiceType;
		private ServiceState m_ServiceState;

		/// <summary>
		/// Creates a new instance of the ServiceEntry class.
		/// </summary>
		/// <param name="serviceInstance">The service instance.</param>
		/// <param name="serviceType">The service type.</param>
		public ServiceEntry(object serviceInstance, Type serviceType)
		{
			m_Service = serviceInstance;
			m_ServiceType = serviceType;
			m_ServiceState = ServiceState.None;
		}

		/// <summary>
		/// Gets  or sets the service instance or callback.
		/// </summary>
		/// <value>
		/// <para>Get: the valid service instance or <see cref="ServiceCreatorCallback"/>. </para>
		/// <para>Set: the valid <see cref="ServiceCreatorCallback"/> entry to the actual service.</para>
		/// </value>
		public object Service
		{
			get
			{
				return m_Service;
			}
			set
			{
				m_Service =  value;
			}
		}
		/// <summary>
		/// Retrieves the service type.
		/// </summary>
		/// <returns>Type, the actual service type.</returns>
		public Type ServiceType
		{
			get
			{
				return m_ServiceType;
			}
		}

		/// <summary>
		/// Gets or sets the service state.
		/// </summary>
		/// <value>The <see cref="ServiceState"/> value of the actual service.</value>
		public ServiceState ServiceState
		{
			get
			{
				return m_ServiceState;
			}
			set
			{
				m_ServiceState =  value;
			}
		}
	}
}
