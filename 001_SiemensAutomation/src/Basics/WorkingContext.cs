using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Threading;
using Siemens.Automation.Basics.DlcManagement.Activation;
using Siemens.Automation.Basics.DlcManagement.Activation.Testability;
using Siemens.Automation.Basics.Threading;
using Siemens.Automation.ComponentContracts;

using Siemens.Automation.Basics.Private;
using Siemens.Automation.Basics.Events;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// An IWorkingContext handles Singletons and services of a specific context. Further on also creating the Dlcs and caching them.
    /// </summary>
    [InternalUse]
    public sealed class WorkingContext : IWorkingContext, IWorkingContextInfrastructure, IDlcSnapshotSupport, IWorkingContextPrivate, IActivationStrategyProvider
    {
        /// <summary>
        /// Evaluated once, when the type is initialised. Changing the "dlc-snapshots-supported" app
        /// setting later has no effect in the running process.
        /// </summary>
        private static readonly bool s_AreDlcSnapshotsSupported = AreDlcSnapshotsSupported();

        private static readonly List<WeakReference> s_TopWorkingContexts = new List<WeakReference>(0);
        #region Constructors

        /// <summary>
        /// Obsolete.
        /// Creates a WorkingContext
        /// </summary>
        /// <param name="viewContext">Works as ViewContext</param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="uiAvailability"></param>
        /// <param name="applicationId"></param>
        /// <param name="userId"></param>
        [Obsolete("Do not use, because support for other user interface types or userId was never implemented")]
        public WorkingContext(bool viewContext, WorkingContextEnvironment workingContextEnvironment, UserInterfaceAvailability uiAvailability, ApplicationId applicationId, UserId userId)
            : this(viewContext, workingContextEnvironment, uiAvailability, applicationId, userId, null)
        {
        }

        /// <summary>
        /// Creates a WorkingContext
        /// </summary>
        /// <param name="viewContext">Works as ViewContext</param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="applicationId"></param>
        public WorkingContext(bool viewContext, WorkingContextEnvironment workingContextEnvironment, ApplicationId applicationId)
            : this(viewContext, workingContextEnvironment, UserInterfaceAvailability.None, applicationId, new UserId(Environment.UserName), null, true)
        {
        }

        /// <summary>
        /// Creates a WorkingContext with a scope.
        /// </summary>
        /// <param name="viewContext">Works as ViewContext</param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="uiAvailability"></param>
        /// <param name="applicationId"></param>
        /// <param name="userId"></param>
        /// <param name="scope"></param>
        [Obsolete("Do not use, because support for other user interface types or userId was never implemented")]
        public WorkingContext(bool viewContext, WorkingContextEnvironment workingContextEnvironment, UserInterfaceAvailability uiAvailability, ApplicationId applicationId, UserId userId, string scope)
            : this(viewContext, workingContextEnvironment, uiAvailability, applicationId, userId, scope, true)
        {
        }

        /// <summary>
        /// Creates a WorkingContext with a scope.
        /// </summary>
        /// <param name="viewContext">Works as ViewContext</param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="applicationId"></param>
        /// <param name="scope"></param>
        public WorkingContext(bool viewContext, WorkingContextEnvironment workingContextEnvironment, ApplicationId applicationId, string scope)
            : this(viewContext, workingContextEnvironment, UserInterfaceAvailability.None, applicationId, new UserId(Environment.UserName), scope, true)
        {
        }

        /// <summary>
        /// Creates a WorkingContext as child of <paramref name="parentContext"/>. It inherits some attributes of the parent context.
        /// </summary>
        /// <param name="parentContext">The parent WorkingContext. Must not be null</param>
        /// <param name="workingContextEnvironment"/>
        /// <exception cref="ArgumentNullException"><paramref name="parentContext"/> is null.</exception>
        public WorkingContext(IWorkingContext parentContext, WorkingContextEnvironment workingContextEnvironment)
            : this(parentContext, workingContextEnvironment, null)
        {
        }

        /// <summary>
        /// Creates a WorkingContext as child of <paramref name="parentContext"/>. It inherits some attributes of the parent context.
        /// </summary>
        /// <param name="parentContext">The parent WorkingContext. Must not be null</param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="scope"></param>
        /// <exception cref="ArgumentNullException"><paramref name="parentContext"/> is null.</exception>
        public WorkingContext(IWorkingContext parentContext, WorkingContextEnvironment workingContextEnvironment, string scope)
        {
            m_ThreadCheck.Initialize();
            if (parentContext == null)
            {
                throw new ArgumentNullException("parentContext");
            }
            // The id is used only for event-source correlation, pairing the start and stop events.
            // The snapshot uses the hash code instead.
            m_Id = s_NextId++;

            WorkingContextEventSource.Log.CreateWorkingContextStart(m_Id, parentContext, workingContextEnvironment, scope);

            m_ParentWorkingContext = parentContext;
            m_WorkingContextEnvironment = workingContextEnvironment;
            // The cast requires the parent to be a WorkingContext, or another
            // IWorkingContextPrivate implementation. Any other IWorkingContext throws
            // InvalidCastException here, after the start event has already been logged.
            var parentContextPrivate = (IWorkingContextPrivate)parentContext;
            m_IsViewContext = parentContextPrivate.IsViewContext;
            m_ApplicationId = parentContextPrivate.ApplicationId;
            m_UserId = parentContextPrivate.UserId;
            m_UiAvailability = parentContextPrivate.UiAvailability;
            // This runs before the four-argument constructor body assigns m_AutoloadScope, so at
            // this point the value comes from the parent. That constructor then overwrites it,
            // even with null or an empty string.
            m_AutoloadScope = String.IsNullOrEmpty(m_AutoloadScope) ? parentContextPrivate.AutoloadScope : m_AutoloadScope;

            // The child is registered with the parent, which subscribes to its closing event,
            // before the child's DlcManager exists. A failure further down leaves the parent
            // holding a half-built child.
            parentContextPrivate.AddChildWorkingContext(this);
            m_Scope = !String.IsNullOrEmpty(scope) ? scope : parentContextPrivate.Scope;

            // The same static lock guards every DlcManager creation, so root and child managers
            // are never built concurrently across threads. The child-created handlers also run
            // inside this lock.
            lock (s_LockObject)
            {
                // The child's manager is derived from the parent's manager. This requires the
                // parent's DlcManager to implement IDlcManagerInternal; if it does not, the cast
                // throws.
                m_IDlcManager = ((IDlcManagerInternal)parentContext.DlcManager).CreateDlcManagerForContext(this);
                // Child-created handlers run only after the child's DlcManager is set, so a
                // handler can already resolve services through the child.
                parentContextPrivate.OnChildWorkingContextCreated(this);
            }

            WorkingContextEventSource.Log.CreateWorkingContextStop(m_Id);
        }
        /// <summary>
        /// Creates a WorkingContext as child of <paramref name="parentContext"/>. It inherits some attributes of the parent context.
        /// </summary>
        /// <param name="parentContext">The parent WorkingContext. Must not be null</param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="scope"></param>
        /// <param name="autoloadScope"></param>
        /// <exception cref="ArgumentNullException"><paramref name="parentContext"/> is null.</exception>
        public WorkingContext(IWorkingContext parentContext, WorkingContextEnvironment workingContextEnvironment, string scope, string autoloadScope)
            : this(parentContext, workingContextEnvironment, scope)
        {
            m_AutoloadScope = autoloadScope;
        }

        /// <summary>
        /// Creates a default WorkingContext (as UI context).
        /// </summary>
        /// <param name="applicationId">The id of the application assigned.</param>
        /// <param name="userId">The id of the user that uses this WorkingContext.</param>
        internal WorkingContext(ApplicationId applicationId, UserId userId)
            : this(false, WorkingContextEnvironment.Application, UserInterfaceAvailability.None, applicationId, userId, null, false)
        {
        }

#pragma warning disable 0612
        /// <summary>
        /// Create a WorkingContext
        /// </summary>
        /// <param name="viewContext"></param>
        /// <param name="workingContextEnvironment"/>
        /// <param name="uiAvailability"></param>
        /// <param name="applicationId"></param>
        /// <param name="userId"></param>
        /// <param name="scope"></param>
        /// <param name="throwIfDuplicateAppBl">Throws an exception if a WorkingContext scope 'Application' is opened in a thread
        /// where the scope Application already has been opened. True for public constructors. False for private constructor.</param>
        private WorkingContext(bool viewContext,
            WorkingContextEnvironment workingContextEnvironment,
            UserInterfaceAvailability uiAvailability,
            ApplicationId applicationId,
            UserId userId,
            string scope,
            bool throwIfDuplicateAppBl)
            : this(viewContext, workingContextEnvironment, uiAvailability, applicationId, userId, scope,
                context => DlcManagerFactory.CreateDlcManager(context, "DlcManager"), throwIfDuplicateAppBl)
        {
        }
#pragma warning restore 0612

        internal WorkingContext(bool viewContext,
            WorkingContextEnvironment workingContextEnvironment,
            UserInterfaceAvailability uiAvailability,
            ApplicationId applicationId,
            UserId userId,
            string scope, 
            Func<IWorkingContext, IDlcManager> createDlcManager, bool throwIfDuplicateAppBl)
        {
            m_ThreadCheck.Initialize();
            if (s_AreDlcSnapshotsSupported)
            {
                // Root contexts are tracked only when snapshots are enabled, and only through weak
                // references, so the snapshot list never keeps a context alive. Child contexts are
                // not added here; they are reached through their parent's m_ChildWorkingContexts.
                s_TopWorkingContexts.Add(new WeakReference(this));
            }

            m_Id = s_NextId++;

            WorkingContextEventSource.Log.CreateWorkingContextStart(m_Id, viewContext, workingContextEnvironment, scope);

            m_IsViewContext = viewContext;
            m_WorkingContextEnvironment = workingContextEnvironment;

            // Only a business-logic (non-view) context in the Application environment is bound to
            // the thread slot. View contexts and user contexts never touch the slot.
            bool isApplicationWorkingContext = BelongsToApplicationBlContextEnvironment;
            // The duplicate check runs before any state is assigned or a DlcManager is created, so
            // a rejected constructor leaves nothing behind. The internal constructor passes false
            // here and, when it does bind, silently replaces whatever context was already bound to
            // the thread.
            if (isApplicationWorkingContext && throwIfDuplicateAppBl && s_ThreadSlotManager.HasBoundWorkingContext)
            {
                throw new WorkingContextException("Trying to create an second application WorkingContext within the same thread.");
            }

            m_UiAvailability = uiAvailability;
            m_ApplicationId = applicationId;
            m_UserId = userId;
            m_Scope = scope;


            lock (s_LockObject)
            {
#pragma warning disable 612
                m_IDlcManager = createDlcManager(this);
#pragma warning restore 612
            }
           
            // Binding happens last, after the DlcManager exists. If createDlcManager throws, the
            // thread slot is left unchanged.
            if (isApplicationWorkingContext)
            {
                s_ThreadSlotManager.BindWorkingContext(this);
            }

            WorkingContextEventSource.Log.CreateWorkingContextStop(m_Id);
        }
        #endregion

        #region IWorkingContext Members

        /// <summary>
        /// Returns object that implements the requested service, first in the local service container and then in the parent service container (if present).
        /// </summary>
        /// <param name="serviceType">The type of the service which is requested.</param>
        /// <returns>object that implements the requested service.</returns>
        public object GetService(Type serviceType)
        {
            // Every public member enters the thread check, so the context is meant to be used from
            // the thread that created it; the check is configurable.
            using (m_ThreadCheck.Enter())
            {
                return GetService(null, serviceType, true);
            }
        }

        /// <summary>
        /// Removes the given service type from this service container and optionally from a parent service container if promote is true.
        /// </summary>
        /// <param name="serviceType">The type of service to remove.</param>
        /// <param name="promote">true to promote this request to parent service containers; otherwise, false.</param>
        public void RemoveService(Type serviceType, bool promote)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                if (null != m_PlatformServiceContainer)
                {
                    m_PlatformServiceContainer.RemoveService(serviceType, promote);
                }
                // Removal also reaches the business-logic sibling's container, because GetService
                // reads from that container too.
                if (null != m_SiblingInBusinessLogicContext)
                {
                    WorkingContext blWorkingContext = (WorkingContext)m_SiblingInBusinessLogicContext;
                    if (null != blWorkingContext.m_PlatformServiceContainer)
                    {
                        blWorkingContext.m_PlatformServiceContainer.RemoveService(serviceType, promote);
                    }
                }
                // Promotion goes through the parent's public RemoveService, so the parent also
                // removes the service from its own sibling and continues upward.
                if (promote)
                {
                    if (m_ParentWorkingContext != null)
                    {
                        m_ParentWorkingContext.RemoveService(serviceType, true);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the given service type from this service container
        /// </summary>
        /// <param name="serviceType">The type of service to remove.</param>
        public void RemoveService(Type serviceType)
        {
            using (m_ThreadCheck.Enter())
            {
                RemoveService(serviceType, false);
            }
        }

        /// <summary>
        /// Add the given service to this service container. The container takes ownership of the service. To remove the service, the AddService method must be called without a based service instance. If each specified service is already accessible to the container, AddService will not reset it nor override it.
        /// </summary>
        /// <param name="serviceType">The type of service to add.</param>
        /// <param name="callback">A callback object that is used to create the service. The service callback will be invoked at most once, when the service is first requested from it. This parameter may be null.</param>
        /// <param name="promote">true to subsequently promote the service creation callback in parent service containers; otherwise, false.</param>
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                // A promoted registration is stored only in the topmost reachable ancestor,
                // because each parent forwards it again with promote set to true. Nothing is
                // stored locally.
                if (promote && m_ParentWorkingContext != null)
                {
                    // The ServiceCreatorCallback is cast to object so that the object-instance
                    // overload is chosen on the parent. The callback itself is stored as the
                    // service instance.
                    m_ParentWorkingContext.AddService(serviceType, (object)callback, true);
                    return;
                }

                // By this point promote is true only for a root context. The flag is then passed
                // on to its container.
                LocalServiceContainer.AddService(serviceType, (object)callback, promote);
            }
        }

        /// <summary>
        /// Add the given service to this service container. The container takes ownership of the service. This is equivalent than calling AddService(serviceType, callback, false).
        /// </summary>
        /// <param name="serviceType">The type of service to add.</param>
        /// <param name="callback">A callback object that is used to create the service. The service callback will be invoked atod most once, when the service is first requested from it. This parameter may be null.</param>
        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            using (m_ThreadCheck.Enter())
            {
                AddService(serviceType, callback, false);
            }
        }

        /// <summary>
        /// Add the given service to this service container. The container takes ownership of the service. To remove the service, the AddService method must be called without a based service instance. If each specified service is already accessible to the container, AddService will not reset it nor override it.
        /// </summary>
        /// <param name="serviceType">The type of service to add.</param>
        /// <param name="serviceInstance">An instance of the service type to add. This object must implement or inherit from the type indicated by the serviceType parameter.</param>
        /// <param name="promote">true to promote this request to parent service containers; otherwise, false.</param>
        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                if (promote && m_ParentWorkingContext != null)
                {
                    m_ParentWorkingContext.AddService(serviceType, serviceInstance, true);
                    return;
                }

                LocalServiceContainer.AddService(serviceType, serviceInstance, promote);
            }
        }

        /// <summary>
        /// Add the given service to this service container. The container takes ownership of the service. This is equivalent than calling AddService(serviceType, serviceInstance, false).
        /// </summary>
        /// <param name="serviceType">The type of service to add.</param>
        /// <param name="serviceInstance">An instance of the service type to add. This object must implement or inherit from the type indicated by the serviceType parameter.</param>
        public void AddService(Type serviceType, object serviceInstance)
        {
            using (m_ThreadCheck.Enter())
            {
                AddService(serviceType, serviceInstance, false);
            }
        }

        /// <summary>
        /// Returns an object that implements the requested service.
        /// </summary>
        /// <param name="serviceType">The type of the service which is requested.</param>
        /// <param name="promote">Specifies if retrieving the requested service should be serached in the parent service container.</param>
        /// <returns>object that implements the requested service.</returns>
        public object GetService(Type serviceType, bool promote)
        {
            using (m_ThreadCheck.Enter())
            {
                return GetService(null, serviceType, promote);
            }
        }

        /// <summary>
        /// Returns an object that implements the service with specified type name, first in the local
        /// service container and then in the parent service container (if present).
        /// If the service is not present in any of the containers, and platform services are configured,
        /// then an attempt will be made to create an instance of the given service using the
        /// <see cref="IDlcManager"/> instance associated with this object's <see cref="IWorkingContext"/>.
        /// </summary>
        /// <param name="serviceTypeName">The type name of the service which is requested.</param>
        /// <returns>
        /// Object that implements the requested service or null if the service is not found, or can not
        /// be automatically created.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="serviceTypeName"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="serviceTypeName"/> is an empty string.</exception>
        /// <exception cref="NoDlcFoundException">
        /// The requested service can not be found and a provider type name matching the service can also not be found.
        /// </exception>
        public object GetService(string serviceTypeName)
        {
            using (m_ThreadCheck.Enter())
            {
                return GetService(serviceTypeName, null, true);
            }
        }

        /// <summary>
        /// Returns an object that implements the service with specified type name, first in the local
        /// service container and then in the parent service container (if present).
        /// If the service is not present in any of the containers, and platform services are configured,
        /// then an attempt will be made to create an instance of the given service using the
        /// <see cref="IDlcManager"/> instance associated with this object's <see cref="IWorkingContext"/>.
        /// </summary>
        /// <param name="serviceTypeName">The type name of the service which is requested.</param>
        /// <param name="promote">If is true the service will be searched also in the parent context.</param>
        /// <returns>
        /// Object that implements the requested service or null if the service is not found, or can not
        /// be automatically created.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="serviceTypeName"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="serviceTypeName"/> is an empty string.</exception>
        /// <exception cref="NoDlcFoundException">
        /// The requested service can not be found and a provider type name matching the service can also not be found.
        /// </exception>
        public object GetService(string serviceTypeName, bool promote)
        {
            using (m_ThreadCheck.Enter())
            {
                return GetService(serviceTypeName, null, promote);
            }
        }

        /// <summary>
        /// Get the <see cref="ServiceLoadState"/> of a service if it is configured to be launched on demand.
        /// <para/>
        /// Searches current working context, corresponding sibling working context and then parent working contexts,
        /// as long as <em>promote</em> flag is set.
        /// <para/>
        /// Note that this operation has a performance impact as the service configuration
        /// needs to be loaded in order to determine if the service shall be loaded on demand.
        /// </summary>
        /// <param name="providerTypeName">Full type name of the service provider</param>
        /// <param name="promote">Signal if parent container or siblings shall be considered or only local container.</param>
        /// <returns><see cref="ServiceLoadState"/> of searched service that is deduced from the service configuration.</returns>
        /// <exception cref="ObjectDisposedException">If the container has already been closed.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="providerTypeName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="providerTypeName"/> is an empty string.</exception>
        /// <exception cref="ServiceContainerException">See <paramref name="providerTypeName"/> if service name can not be resolved.</exception>
        public ServiceLoadState GetServiceLoadState(string providerTypeName, bool promote)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                CheckIfValidString(providerTypeName);
                ServiceLoadState serviceLoadState = null == m_PlatformServiceContainer ? ServiceLoadState.Unavailable : m_PlatformServiceContainer.GetServiceLoadState(providerTypeName, promote);
                // The sibling is asked through its public method, with the same promote flag, so
                // it can also walk its own parents.
                if (ServiceLoadState.Unavailable == serviceLoadState && m_SiblingInBusinessLogicContext != null)
                {
                    serviceLoadState = m_SiblingInBusinessLogicContext.GetServiceLoadState(providerTypeName, promote);
                }
                // Each ancestor is asked with promote set to true, and each ancestor walks its own
                // ancestors as well. Ancestors near the root are therefore queried several times
                // before Unavailable is returned.
                if (ServiceLoadState.Unavailable == serviceLoadState && promote && m_ParentWorkingContext != null)
                {
                    WorkingContext parentContext = (WorkingContext)m_ParentWorkingContext;
                    // The cast requires every ancestor to be a WorkingContext; otherwise it throws
                    // InvalidCastException.
                    while (ServiceLoadState.Unavailable == serviceLoadState && parentContext != null)
                    {
                        serviceLoadState = parentContext.GetServiceLoadState(providerTypeName, true);
                        parentContext = (WorkingContext)parentContext.m_ParentWorkingContext;
                    }
                }
                return serviceLoadState;
            }
        }

        /// <summary>
        /// Get the service type name of the service identified by a provider type name. Service type name
        /// refers to the name of the interface type that the service provider type implements.
        /// </summary>
        /// <param name="providerTypeName">The  full type name of the service provider.</param>
        /// <returns>
        /// The service type name for a given provider type name as configured in the registry or as configured
        /// for applications. Empty string if no service type could be determined for the given provider type name.
        /// </returns>
        /// <exception cref="ObjectDisposedException">If the container has already been closed.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="providerTypeName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="providerTypeName"/> is an empty <c>String</c>.</exception>
        public string GetServiceTypeName(string providerTypeName)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                CheckIfValidString(providerTypeName);
                string serviceTypeName = string.Empty;
                if (m_PlatformServiceContainer != null)
                {
                    serviceTypeName = m_PlatformServiceContainer.GetServiceTypeName(providerTypeName);
                }
                if (m_SiblingInBusinessLogicContext != null && serviceTypeName.Length == 0)
                {
                    serviceTypeName = m_SiblingInBusinessLogicContext.GetServiceTypeName(providerTypeName);
                }
                // Unlike GetServiceLoadState, the parent chain is searched here unconditionally,
                // because there is no promote flag. An empty string means "not found", so a
                // container that returns an empty name defers to the next level.
                WorkingContext parentContext = (WorkingContext)m_ParentWorkingContext;
                while (parentContext != null && serviceTypeName.Length == 0)
                {
                    serviceTypeName = parentContext.GetServiceTypeName(providerTypeName);
                    parentContext = (WorkingContext)parentContext.m_ParentWorkingContext;
                }
                return serviceTypeName;
            }
        }

        /// <summary>
        /// Start service with configured provider type <paramref name="providerTypeName"/> if service is configured to be launched on demand.
        /// <para/>
        /// Note that this operation has a performance impact as the service configuration
        /// needs to be loaded in order to determine if the service shall be loaded on demand.
        /// </summary>
        /// <param name="providerTypeName">Full type name of the service provider</param>
        /// <returns><c>true</c> if loaded.</returns>
        /// <exception cref="ObjectDisposedException">If the container has already been closed.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="providerTypeName"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="providerTypeName"/> is an empty string.</exception>
        /// <exception cref="ServiceContainerException">See <paramref name="providerTypeName"/> if service name can not be resolved.</exception>
        public bool EnsureServiceStarted(string providerTypeName)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                CheckIfValidString(providerTypeName);
                // The search stops at the first level that reports the service as loaded. Higher
                // levels are never started once a closer one succeeds.
                var loaded = m_PlatformServiceContainer != null && m_PlatformServiceContainer.EnsureServiceStarted(providerTypeName);
                if (m_SiblingInBusinessLogicContext != null && !loaded)
                {
                    loaded = m_SiblingInBusinessLogicContext.EnsureServiceStarted(providerTypeName);
                }
                if (m_ParentWorkingContext != null && !loaded)
                {
                    var parentContext = (WorkingContext)m_ParentWorkingContext;
                    while (parentContext != null && !loaded)
                    {
                        loaded = parentContext.EnsureServiceStarted(providerTypeName);
                        parentContext = (WorkingContext)parentContext.m_ParentWorkingContext;
                    }
                }
                return loaded;
            }
        }

        /// <summary>
        /// Gets a new enumerator that enumerates the services in the service container.
        /// </summary>
        /// <param name="flat">If true multiple service are returned, otherwise only the first one unique in the hierarchy will be returned. When using in non flat mode it is recommended to use GetService instead of searching for the service.</param>
        /// <param name="skipUnloadedServices">Specifies if unloaded DLCs or related DLCs shall be returned by the service lookup</param>
        /// <returns>An enumerator that enumerates the contents of this service container (if enabled and available).</returns>
        public IEnumerator GetEnumerator(bool flat, bool skipUnloadedServices)
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                // For a flat enumeration with no local container, null is returned instead of an
                // empty enumerator. Callers must check for null.
                if (m_PlatformServiceContainer == null && flat)
                {
                    return null;
                }

                // With no parent and no sibling, a non-flat enumeration reduces to the local
                // container's own enumerator. If the local container does not exist yet in that
                // case, it is created first.
                if (flat || (m_ParentWorkingContext == null && m_SiblingInBusinessLogicContext == null))
                {
                    return LocalServiceContainer.GetEnumerator(flat, skipUnloadedServices);
                }

                return new WorkingContextServiceContainerEnumerator(this, flat, skipUnloadedServices);
            }
        }

        /// <summary>
        /// Gets a new enumerator that enumerates the services in the service container.
        /// </summary>
        /// <param name="flat">If true multiple service are returned, otherwise only the first one unique in the hierarchy will be returned. When using in non flat mode it is recommended to use GetService instead of searching for the service.</param>
        /// <returns>An enumerator that enumerates the contents of this service container (if enabled and available).</returns>
        public IEnumerator GetEnumerator(bool flat)
        {
            using (m_ThreadCheck.Enter())
            {
                return GetEnumerator(flat, true);
            }
        }

        /// <summary>
        /// Gets a new enumerator over the a list of object that contain ServiceTypeName
        /// </summary>
        /// <returns>An enumerator which enumerates a list of objects that provide the interface IServiceTypeNameProvider</returns>
        public System.Collections.IEnumerator GetServiceTypeNameEnumerator()
        {
            using (m_ThreadCheck.Enter())
            {
                CheckIfCloseCalled();
                return m_PlatformServiceContainer?.GetServiceTypeNameEnumerator();
            }
        }

        /// <summary>
        /// Retrieves if the Workingcontext has been closed.
        /// </summary>
        public bool IsDetached
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    return m_CloseCalled;
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is detaching. This is to avoid loops.
        /// </summary>
        /// <value><c>true</c> if this instance is detaching; otherwise, <c>false</c>.</value>
        public bool IsDetaching
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    return m_IsDetaching;
                }
            }
        }
        /// <summary>
        /// Adds an event support to track if a service has been added.
        /// A listener will be only called on the thread where the WorkingContext was created.
        /// </summary>
        public event ServiceChangedEventHandler ServiceAddedEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    LocalServiceContainer.ServiceAddedEvent += value;
                }
            }
            // A listener is removed only if a container exists. The getter used for adding would
            // otherwise create a container just to unsubscribe.
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    if (m_PlatformServiceContainer != null)
                    {
                        LocalServiceContainer.ServiceAddedEvent -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Adds an event support to track if a service has been removed.
        /// A listener will be only called on the thread where the WorkingContext was created.
        /// </summary>
        public event ServiceChangedEventHandler ServiceRemovedEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    LocalServiceContainer.ServiceRemovedEvent += value;
                }
            }
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    if (m_PlatformServiceContainer != null)
                    {
                        LocalServiceContainer.ServiceRemovedEvent -= value;
                    }
                }
            }
        }


        /// <summary>
        /// Adds an event support to track if the WorkingContext has been loaded.
        /// A listener will be only called on the thread where the WorkingContext was created.
        /// </summary>
        public event ServiceChangedEventHandler ServiceLoadedEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    LocalServiceContainer.ServiceLoadedEvent += value;
                }
            }
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    if (m_PlatformServiceContainer != null)
                    {
                        LocalServiceContainer.ServiceLoadedEvent -= value;
                    }
                }
            }
        }


        /// <summary>
        /// Every time a service is requested, this event is triggered.
        /// </summary>
        /// <exception cref="AccessViolationException">The object was not created on the same thread (it has different context) of the call.</exception>
        public event ConstructServiceEventHandler ConstructServiceEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    LocalServiceContainer.ConstructServiceEvent += value;
                }
            }
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    if (m_PlatformServiceContainer != null)
                    {
                        LocalServiceContainer.ConstructServiceEvent -= value;
                    }
                }
            }
        }


        /// <summary>
        /// Gets the environment of this working context. I.e. it says whether this context is application wide (one for all users on this server) or user context (each user has an own context).
        /// </summary>
        /// <exception cref="ObjectDisposedException">When Close is already called.</exception>
        public WorkingContextEnvironment WorkingContextEnvironment
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_WorkingContextEnvironment;
                }
            }
        }

        /// <summary>
        /// Gets if this is a view context or a business logic context.
        /// </summary>
        /// <exception cref="ObjectDisposedException">When Close is already called.</exception>
        public bool IsViewContext
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_IsViewContext;
                }
            }
        }

        /// <summary>
        /// The SiblingInBusinessLogicContext is a platform internal feature. Usually it has not to be set by the client. It allows to share singletons of the business logic in the ui. This enables for instance a parent transaction in the application context if it was started on the UI.
        /// The WorkingContext has to be in ViewContext and the WorkingContextEnvironment has to be the same.
        /// </summary>
        /// <exception cref="WorkingContextException">If wrong parameters are given as described above.</exception>
        /// <exception cref="ObjectDisposedException">When Close is already called.</exception>
        public IWorkingContext SiblingInBusinessLogicContext
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    ((WorkingContext)m_SiblingInBusinessLogicContext)?.CheckIfCloseCalled();
                    return m_SiblingInBusinessLogicContext;
                }
            }
            set
            {
                using (m_ThreadCheck.Enter())
                {
                    // Clearing the sibling also clears the back link on the old sibling.
                    // m_SiblingInBusinessLogicForUnload is kept so that snapshots and unloading
                    // can still find it.
                    if (value == null)
                    {
                        if (m_SiblingInBusinessLogicContext != null)
                        {
                            ((IWorkingContextInfrastructure)m_SiblingInBusinessLogicContext).InternalSiblingInViewContext = null;
                        }
                        m_SiblingInBusinessLogicContext = null;
                        return;
                    };
                    // These checks use the public getters, so assigning a sibling to a closed
                    // context throws ObjectDisposedException. Only a view context can take a
                    // sibling, and the sibling must be a business-logic context with the same
                    // environment.
                    if (!IsViewContext)
                    {
                        throw new WorkingContextException("The Working Context is not in ViewContext");
                    }
                    if (WorkingContextEnvironment != value.WorkingContextEnvironment)
                    {
                        throw new WorkingContextException("The WorkingContextEnvironments don't match");
                    }

                    if (value.IsViewContext)
                    {
                        throw new WorkingContextException("The Working Context is not in BusinessLogicContext");
                    }

                    m_SiblingInBusinessLogicContext = value;
                    m_SiblingInBusinessLogicForUnload = value;
                    ((IWorkingContextInfrastructure)value).InternalSiblingInViewContext = this;

                    // This must run after m_SiblingInBusinessLogicContext is assigned, because it
                    // reads the sibling's scope.
                    SetScopeOfSiblingRelation();
                }
            }
        }

        /// <summary>
        /// Gets the parent context if there is one, otherwise null will be returned.
        /// </summary>
        /// <exception cref="ObjectDisposedException">When Close is already called.</exception>
        public IWorkingContext ParentWorkingContext
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_ParentWorkingContext;
                }
            }
        }

        /// <summary>
        /// Returns the DlcManager assigned to this Working Context. Every WorkingContext has one.
        /// If no DLC manager is assigned in the constructor an internal one will be created.
        /// </summary>
        public IDlcManager DlcManager
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();

                    if (m_IDlcManager != null)
                    {
                        return m_IDlcManager;
                    }

                    // This is reached only if m_IDlcManager is null, which after construction
                    // happens only once Close has run. CheckIfCloseCalled has already rejected
                    // that case, so in practice the cached manager is returned.
                    if (m_ParentWorkingContext != null)
                    {
                        var internalParent = (IDlcManagerInternal)m_ParentWorkingContext.DlcManager;
                        if (internalParent != null)
                        {
                            var dlcManager = internalParent.CreateDlcManagerForContext(this);
                            if (dlcManager != null)
                            {
                                m_IDlcManager = dlcManager;
                                return m_IDlcManager;
                            }
                        }                        
                    }

                    m_IDlcManager = DlcManagerFactory.CreateDlcManager(this, "DlcManager");

                    return m_IDlcManager;
                }
            }
        }

        /// <summary>
        /// Resolver with DLC lool-up performed through <c>this.DlcManager</c>.
        /// </summary>
        public IResolver DlcResolver
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    // The resolver is created lazily and cached. It keeps the DlcManager that was
                    // current at first access.
                    return m_DlcResolver ?? (m_DlcResolver = new ResolverForwarderWithTestSupport(new DlcResolver(DlcManager)));
                }
            }
        }

        /// <summary>
        /// Allows to set a scope. E.g. to load only parts of the configuration. For instance to start a special editor only.
        /// </summary>
        public String Scope
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_Scope;
                }
            }
            set
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    // Scope is fixed once AutoLoadDlcs has completed. Before that, it may be
                    // changed freely, including through SetScopeOfSiblingRelation.
                    if (m_WorkingContextInitialized)
                    {
                        throw new WorkingContextException("The WorkingContext is already initialized with an specific scope!\n " +
                          "The Scope has to be set before the AutoLoad of the DLCs is started.");
                    }
                    m_Scope = value;
                }
            }
        }

        string IWorkingContextPrivate.AutoloadScope { get { return m_AutoloadScope; } }

        /// <summary>
        /// Allows to set a scope for the AutoLoad. E.g. to load only parts of the configuration. For instance to start a special editor only.
        /// In contrary to the Scope property this need not to be parent child child relation.
        /// When this value is not set the Scope value is used.
        /// </summary>
        public String AutoloadScope
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    // Without an explicit autoload scope, the regular Scope is used for
                    // autoloading.
                    return m_AutoloadScope ?? m_Scope;
                }
            }
            set
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    // AutoloadScope must be set before autoloading. After AutoLoadDlcs has
                    // completed, setting it throws WorkingContextException.
                    if (m_AutoLoadCompleted)
                    {
                        throw new WorkingContextException("The Autoload on a WorkingContext is already completed with an specific scope!\n " +
                          "The flag AutoloadByScopeOnly has to be set before the AutoLoad of the DLCs is started.");
                    }
                    m_AutoloadScope = value;
                }
            }
        }

        /// <summary>
        /// Gets the user interface availability. I.e. it is known who interacts with the WorkingContext and presentation services will be used.
        /// </summary>
        public UserInterfaceAvailability UserInterfaceAvailability
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_UiAvailability;
                }
            }
        }

        /// <summary>
        /// Gets the application Id. The application ID is based on the assembly name. This assembly contains the entry point.
        /// </summary>
        public ApplicationId ApplicationId
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_ApplicationId;
                }
            }
        }

        /// <summary>
        /// Gets the user Id. It enables distinguishing between the different users. In the user UI context the user id contains the name of the user (<see ref="UserIdUi"/>). For application related context it will be an empty user id (<see cref="UserIdApp"/>). In the latter case <see cref="IWorkingContext.WorkingContextEnvironment"/> equals <see cref="WorkingContextEnvironment.Application"/>.
        /// </summary>
        public UserId UserId
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    CheckIfCloseCalled();
                    return m_UserId;
                }
            }
        }

        /// <summary>
        /// Frees the singletons and services of this context. Also this context will be removed from the parent and a detach event will be send to all registered delegates.
        /// A Close for all children is also done. It's not necessary to close the object but recommended.
        /// </summary>
        /// <returns>True if all Dlcs could be closed succesfully</returns>
        public bool Close()
        {
            using (m_ThreadCheck.Enter())
            {
                var result = true;
                WorkingContextEventSource.Log.CloseWorkingContextStart(m_Id);
                // A second Close throws ObjectDisposedException, although the
                // CloseWorkingContextStart event has already been logged by then.
                CheckIfCloseCalled();
                
                // Closing listeners run before any state is torn down. A listener can still use
                // services here, and the parent's handler removes this context from its child list
                // at this point.
                if (m_ContextClosingMulticaster != null && m_ContextClosingMulticaster.Count > 0)
                {
                    m_ContextClosingMulticaster.Invoke(this, new EventArgs());
                }

                // While m_IsDetaching is true, callers can detect re-entrant Close or service
                // calls. The flag is reset only at the very end, so an exception in between leaves
                // it set.
                m_IsDetaching = true;

                // The closing handler is detached from each child without closing the children. A
                // child that is closed later therefore does not try to remove itself from this
                // already cleared list.
                foreach (WorkingContext workingContext in m_ChildWorkingContexts)
                {
                    workingContext.WorkingContextClosingEvent -= WorkingContextClosingEventHandler;
                }

                m_ChildWorkingContexts.Clear();

                if (null != m_PlatformServiceContainer && !m_PlatformServiceContainer.Close())
                {
                    result = false;
                }
                // The container reference is dropped even when its Close fails, so a later access
                // through LocalServiceContainer would throw instead of silently recreating it,
                // because m_CloseCalled is set further down.
                m_PlatformServiceContainer = null;

                if (m_IDlcManager != null && !((IDlcManagerInfrastructure)m_IDlcManager).Close())
                {
                    result = false;
                }

                // This mirrors the binding done in the root constructor. The slot is cleared on
                // the thread that calls Close, and it is cleared unconditionally, even if another
                // application context was bound to that thread afterwards.
                if (BelongsToApplicationBlContextEnvironment)
                {
                    s_ThreadSlotManager.UnbindWorkingContext();
                }

                m_IDlcManager = null;

                m_ParentWorkingContext = null;
                m_ApplicationId = null;
                m_UserId = null;
                // The unload sibling is cleared here, before the business-logic sibling is closed
                // below. Snapshots taken afterwards no longer show the UI-to-business-logic link.
                m_SiblingInBusinessLogicForUnload = null;

                if (m_SiblingInBusinessLogicContext != null)
                {
                    // A view context owns its business-logic sibling and closes it too. The
                    // sibling's own Close still throws ObjectDisposedException if it was already
                    // closed elsewhere.
                    if (!m_SiblingInBusinessLogicContext.Close())
                    {
                        result = false;
                    }
                    m_SiblingInBusinessLogicContext = null;
                }

                // m_CloseCalled is set only after teardown. During the closing and teardown steps
                // the public getters still work; after this point they all throw
                // ObjectDisposedException.
                m_CloseCalled = true;

                if (m_ContextClosedMulticaster != null && m_ContextClosedMulticaster.Count > 0)
                {
                    // Closed listeners receive the aggregated result: false if the container, the
                    // DlcManager or the sibling reported a failure.
                    m_ContextClosedMulticaster.Invoke(this, new DesignerTransactionCloseEventArgs(result, true));
                }

                m_IsDetaching = false;

                WorkingContextEventSource.Log.CloseWorkingContextStop(m_Id);
                
                return result;
            }
        }


        /// <summary>
        /// The WorkingContext class is reliable to unloading of Dlcs. This will be done in the destructor,
        /// which will be called automatically as soon as this object is not longer used (garbage collection). But you can call
        /// explicitly the <see cref="IWorkingContext.Close"/> method to unload. <br/>
        /// CanUnload aggregates the "can unload" states of all Dlc objects in the
        /// context and it's associated business logic context.
        /// </summary>
        /// <returns>True if no Dlcs used by the context or one of its children is busy.</returns>
        public bool CanUnload
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    // Throws NullReferenceException after Close, because m_IDlcManager is then
                    // null and there is no closed check here.
                    return m_IDlcManager.CanUnload && (m_SiblingInBusinessLogicContext == null || m_SiblingInBusinessLogicContext.CanUnload);
                }
            }
        }

        /// <summary>
        /// Adds an event support to track if the WorkingContext is closing.
        /// A listener will be only called on the thread where the WorkingContext was created.
        /// </summary>
        public event WorkingContextClosingEventHandler WorkingContextClosingEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    // The multicaster is created lazily on the first subscription. Close checks
                    // for both null and zero listeners before invoking it.
                    if (null == m_ContextClosingMulticaster)
                    {
                        m_ContextClosingMulticaster = new EventMulticaster("WorkingContextClosingEvent");
                    }
                    m_ContextClosingMulticaster.AddListener(value);
                }
            }
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    var mc = m_ContextClosingMulticaster;

                    mc?.RemoveListener(value);
                }
            }
        }

        /// <summary>
        /// Adds an event support to track if the WorkingContext has been closed.
        /// A listener will be only called on the thread where the WorkingContext was created.
        /// </summary>
        public event WorkingContextClosedEventHandler WorkingContextClosedEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    if (null == m_ContextClosedMulticaster)
                    {
                        m_ContextClosedMulticaster = new EventMulticaster("WorkingContextClosedEvent");
                    }
                    m_ContextClosedMulticaster.AddListener(value);
                }
            }
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    var mc = m_ContextClosedMulticaster;

                    mc?.RemoveListener(value);
                }
            }
        }

        /// <summary>
        /// Adds an event support to track when a child WorkingContext is created.
        /// </summary>
        public event WorkingContextChildCreatedEventHandler WorkingContextChildCreatedEvent
        {
            add
            {
                using (m_ThreadCheck.Enter())
                {
                    // Handlers are compared by delegate equality, so the same method on the same
                    // target is registered only once.
                    foreach (WorkingContextChildCreatedEventHandler handler in m_ChildCreatedEventHandlers)
                    {
                        // quick equality comparison. If duplicated use compare methods.
                        if (handler == value)
                        {
                            return;
                        }
                    }

                    m_ChildCreatedEventHandlers.Add(value);
                }
            }
            remove
            {
                using (m_ThreadCheck.Enter())
                {
                    m_ChildCreatedEventHandlers.Remove(value);
                }
            }
        }

        /// <summary>
        /// This feature is internal and should be used with care. This method will be called manually in a WorkingContext. It runs through the configuration of DLCs and autoloads all DLCs with appropriate properties (startatstartup and serviceonly). The order of the DLCs is verified in detail. (see cic 68819)
        /// It will also load the DLC with service id "Siemens.Automation.CommonServices.CoreContextHandler", if it is configured to load automatically via the startatstartup-property.
        /// For this it will instantiate the DLC via GetService(Type) and insert it as 'SiblingInBusinessLogicContext' if the environment is user and the context is a viewcontext (otherwise it's skipped).
        /// </summary>
        public void AutoLoadDlcs()
        {
            using (m_ThreadCheck.Enter())
            {
                // Autoloading runs at most once per context. A second call returns without doing
                // anything, and without logging.
                if (m_AutoLoadCompleted)
                {
                    return;
                }

                WorkingContextEventSource.Log.AutoLoadDlcsStart(m_Id);
                IProjectPackages blContext = null;

                // The business-logic context DLC is loaded only for non-Application environments.
                // For the Application environment, blContext stays null when it is passed on.
                if (m_WorkingContextEnvironment != WorkingContextEnvironment.Application)
                {
                    blContext = m_IDlcManager.Load("Siemens.Automation.CommonServices.CoreContextHandler") as IProjectPackages;
                }

                // With no autoload scope, the regular Scope drives the loading on context
                // creation. Otherwise the scope-based autoloader is used, and it must be
                // implemented by the DlcManager.
                if (String.IsNullOrEmpty(m_AutoloadScope))
                {
                    ((IDlcManagerInternal)m_IDlcManager).TryLoadOnCreationOfContext(blContext, m_Scope);
                }
                else
                {
                    ((IDlcAutoloader)m_IDlcManager).AutoloadByScope(blContext);
                }

                if (IsViewContext)
                {
                    // A view context also autoloads its business-logic sibling. Because of the
                    // flag check at the top, the sibling does not load twice if it was already
                    // autoloaded on its own.
                    SiblingInBusinessLogicContext?.AutoLoadDlcs();
                }
                // Both flags are set only on success. If a load throws, AutoLoadDlcs can be called
                // again and Scope stays writable.
                m_AutoLoadCompleted = true;
                m_WorkingContextInitialized = true;
                WorkingContextEventSource.Log.AutoLoadDlcsStop(m_Id);
            }
        }
        #endregion

        #region IWorkingContextPrivate

        bool IWorkingContextPrivate.IsViewContext { get { return m_IsViewContext; } }

        ApplicationId IWorkingContextPrivate.ApplicationId { get { return m_ApplicationId; } }

        UserId IWorkingContextPrivate.UserId { get { return m_UserId; } }

        UserInterfaceAvailability IWorkingContextPrivate.UiAvailability { get { return m_UiAvailability; } }

        string IWorkingContextPrivate.Scope { get { return m_Scope; } }

        void IWorkingContextPrivate.AddChildWorkingContext(WorkingContext workingContext)
        {
            InternalChildWorkingContext = workingContext;
        }

        void IWorkingContextPrivate.OnChildWorkingContextCreated(WorkingContext workingContext)
        {
            ChildCreated(workingContext);
        }

        #endregion
        #region IWorkingContextInfrastructure

        IWorkingContext IWorkingContextInfrastructure.InternalSiblingInViewContext
        {
            get { return InternalSiblingInViewContext; }
            set { InternalSiblingInViewContext = value; }
        }

        IWorkingContext IWorkingContextInfrastructure.SiblingInBusinessLogicForUnload
        {
            get { return SiblingInBusinessLogicForUnload; }
        }

        #endregion

        #region IDlcSnapshotSupport implementation

        void IDlcSnapshotSupport.SaveDlcSnapshot()
        {
            if (!s_AreDlcSnapshotsSupported)
            {
                return;
            }

            var snapshotSaver = new SnapshotSaver();

            // scan all WorkingContext trees in the current process
            foreach (var topWorkingContext in GetTopWorkingContexts())
            {
                topWorkingContext.ScanDlcTree(snapshotSaver, -1);
            }

            snapshotSaver.SaveSnapshot();
        }

        private void ScanDlcTree(SnapshotSaver snapshotSaver, int parentId)
        {
            // save current node
            int id = GetHashCode();
            // The node id is the object's hash code, not m_Id, so parent-child and
            // UI-to-business-logic links in the snapshot must use GetHashCode on both ends for the
            // ids to match.
            var wctxtInfo = new WorkingContextInfo(id, m_IsViewContext, m_Scope, m_WorkingContextEnvironment);

            var dlcContainer = m_IDlcManager as IDlcContainer;
            if (dlcContainer != null)
            {
                foreach (DlcInfo globalSingleton in dlcContainer.GlobalSingletons)
                {
                    snapshotSaver.AddGlobalSingletonDlcInfo(id,  globalSingleton);
                }
                foreach (DlcInfo dlcSingleton in dlcContainer.WorkingContextSingletons)
                {
                    snapshotSaver.AddContextSingletonDlcInfo(id, dlcSingleton);
                }
                foreach (DlcInfo nonSingleton in dlcContainer.NonSingletons)
                {
                    snapshotSaver.AddNonSingletonDlcInfo(id, nonSingleton);
                }
            }

            snapshotSaver.AddWorkingContextInfo(wctxtInfo);

            if (parentId >= 0)
            {
                snapshotSaver.AddParentChildLink(parentId, id);
            }

            // The link uses m_SiblingInBusinessLogicForUnload rather than
            // m_SiblingInBusinessLogicContext. That field is cleared early in Close, so a context
            // in the middle of closing no longer reports its sibling link.
            var blWctxt = m_SiblingInBusinessLogicForUnload as WorkingContext;
            if (blWctxt != null)
            {
                snapshotSaver.AddUiBlLink(id, blWctxt.GetHashCode());
            }

            // process all children
            foreach (WorkingContext childWorkingContext in m_ChildWorkingContexts)
            {
                childWorkingContext.ScanDlcTree(snapshotSaver, id);
            }
        }
        #endregion IDlcSnapshotSupport implementation

        #region IActivationStrategyProvider
        IActivationStrategy IActivationStrategyProvider.ActivationStrategy
        {
            // This getter has no thread check or closed check, but it reads DlcResolver, which
            // throws ObjectDisposedException once the context is closed.
            get
            {
                // Activation of DLCs and attachables bypasses dependency injection and uses the
                // simple activator. All other types go through the dependency-injecting activator,
                // backed by DlcResolver. The strategy is built on first use and cached.
                if (null == m_ActivationStrategy)
                {
                    // Create default strategy
                    var simpleActivator = new SimpleActivator();
                    var dynamicActivator = new AutomaticActivator(new DependencyInjectingActivator(DlcResolver));
                    dynamicActivator.SetStrategy(typeof(IDlc), simpleActivator);
                    dynamicActivator.SetStrategy(typeof(IAttachable), simpleActivator);
                    m_ActivationStrategy = dynamicActivator;
                }
                return m_ActivationStrategy;
            }
        }
        #endregion IActivationStrategyProvider

        #region Public Methods

        /// <summary>
        /// Returns the WorkingContext that is assigned to the current Thread, (which is the case for WPF and Console "client" applications). If there is
        /// no WorkingContext explicitly assigned, a default WorkingContext (in BL environment) will be returned. <br/>
        /// Note: In programs that do not use <see cref="System.Windows"/> (for instance SOAP services) there is no
        /// default WorkingContext assigned. In these cases you have to manually create a WorkingContext for the current
        /// thread. When you have created one manually in a program that uses <see cref="System.Windows"/>, you also must
        /// manually set it to null as soon as you no longer need it. When you don't do so you could get incorrect results
        /// when you use the <see cref="WorkingContext.ApplicationWorkingContextInBusinessLogic"/> property to get a WorkingContext later.
        /// </summary>
        public static IWorkingContext ApplicationWorkingContextInBusinessLogic
        {
            get
            {
                // Returns only what was bound on the calling thread, or null if nothing was bound
                // or it was unbound by Close.
                return s_ThreadSlotManager.GetWorkingContext;
            }
        }

        #endregion

        #region Public Event Handlers

        /// <summary>
        /// Gets called when a child WorkingContext calls Close
        /// </summary>
        /// <param name="sender">WorkingContext that triggers the Event.</param>
        /// <param name="args">Event arguments. Not used at this moment.</param>
        public void WorkingContextClosingEventHandler(object sender, EventArgs args)
        {
            using (m_ThreadCheck.Enter())
            {
                if (sender != null)
                {
                    // The sender must be a WorkingContext; any other sender throws
                    // InvalidCastException.
                    WorkingContext wc = (WorkingContext)sender;
                    wc.WorkingContextClosingEvent -= WorkingContextClosingEventHandler;
                    // IndexOf returns -1 for a context that is not a registered child, and
                    // RemoveAt(-1) then throws ArgumentOutOfRangeException. Only contexts added
                    // through InternalChildWorkingContext should raise this event.
                    m_ChildWorkingContexts.RemoveAt(m_ChildWorkingContexts.IndexOf(wc));
                }
            }
        }

        /// <summary>
        /// Determines the best fit <see cref="IWorkingContext"/> for the given array of objects. If the objects passed
        /// in do not provide an <see cref="IWorkingContextProvider"/> then null is returned.
        /// </summary>
        /// <param name="selectedObjects">The array of objects for which to determine a common <see cref="IWorkingContext"/>.
        /// Each object must implement <see cref="System.IServiceProvider"/>.</param>
        /// <returns>
        /// Null if at least one object provided in the array does not provide an <see cref="IWorkingContextProvider"/> or
        /// a working context. Otherwise, returns the working context that is the topmost common ancestor of all context
        /// assigned to the objects in the selection.</returns>
        public static IWorkingContext FindWorkingContextForGivenObjects(System.Collections.ICollection selectedObjects)
        {
            if (null == selectedObjects)
            {
                return null;
            }
            // The count is taken up front and used to size the list. Any element without a
            // provider or a context makes the whole result null.
            int nrOfElements = selectedObjects.Count;
            if (0 == nrOfElements)
            {
                return null;
            }
            List<IWorkingContext> wcArray = new List<IWorkingContext>(nrOfElements);

            // First run over and get the item's WorkingContexts
            foreach (object obj in selectedObjects)
            {
                System.IServiceProvider serviceProvider = obj as System.IServiceProvider;
                if (null == serviceProvider)
                {
                    return null;
                }

                // Each element's context comes from its IWorkingContextProvider service; the
                // element is not checked for a context directly.
                IWorkingContextProvider workingProvider = (IWorkingContextProvider)serviceProvider.GetService(typeof(IWorkingContextProvider));
                if (null == workingProvider)
                {
                    return null;
                }

                IWorkingContext wc = workingProvider.WorkingContext;
                if (null == wc)
                {
                    return null;
                }
                wcArray.Add(wc);

            }

            // Find the most LAST common context that is common to both selected elements
            IWorkingContext wcToUse = wcArray[0];
            // The common context is folded pairwise. For example, with contexts A, B and C, the
            // result is common(C, common(B, A)). A null intermediate result propagates as null.
            for (int itemIndex = 1; itemIndex < nrOfElements; itemIndex++)
            {
                wcToUse = GetCommonWorkingContext(wcArray[itemIndex], wcToUse);
            }
            return wcToUse;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// <see cref="Object"/> overmethof of <code>Object.ToString()</code> <br/>
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // ToString does not enter the thread check, so it can be called from any thread,
            // including by a debugger.
            return m_CloseCalled == true ?
                "WorkingContext: already closed "
                : String.Format("WorkingContext: WorkingContextEnvironment='{0}', IsViewContext='{1}' Scope='{2}'", m_WorkingContextEnvironment, m_IsViewContext, m_Scope);
        }
        #endregion

        #region Internal Accessor methods

        /// <summary>
        /// This is an infrastructure set for not using WorkingContext directly.
        /// Instead of this one WorkingContext should use the public SiblingInBusinessLogic method.
        /// </summary>
        internal IWorkingContext InternalSiblingInViewContext
        {
            get
            {
                // Throws ObjectDisposedException if either this context or its view sibling has
                // been closed. A null sibling returns null without further checks.
                CheckIfCloseCalled();
                if (m_SiblingInViewContext == null)
                {
                    return null;
                } 
                ((WorkingContext)m_SiblingInViewContext).CheckIfCloseCalled();
                return m_SiblingInViewContext;
            }
            set
            {
                m_SiblingInViewContext = value;
            }
        }

        /// <summary>
        /// Returns the sibling which was set in the constructor.
        /// Unlike the sibling property the sibling will not be set to null for the unload.
        /// </summary>
        internal IWorkingContext SiblingInBusinessLogicForUnload
        {
            get
            {
                using (m_ThreadCheck.Enter())
                {
                    return m_SiblingInBusinessLogicForUnload;
                }
            }
        }

        internal WorkingContext InternalChildWorkingContext
        {
            set
            {
                // Subscribing first means a closing child removes itself from
                // m_ChildWorkingContexts through WorkingContextClosingEventHandler. A null value
                // throws NullReferenceException here, before anything is added.
                value.WorkingContextClosingEvent += WorkingContextClosingEventHandler;
                m_ChildWorkingContexts.Add(value);
            }
        }

        /// <summary>
        /// Only used in context creation tests
        /// </summary>
        /// <param name="flat"></param>
        /// <param name="skipUnloadedServices"></param>
        /// <returns>Enumerator</returns>
        internal IEnumerator GetEnumeratorLocalContainer(bool flat, bool skipUnloadedServices)
        {
            return m_PlatformServiceContainer?.GetEnumerator(flat, skipUnloadedServices);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Enumerator for top working contexts
        /// </summary>
        private static IEnumerable<WorkingContext> GetTopWorkingContexts()
        {
            // The lock stays held across every yield, so it is held for the whole snapshot walk of
            // all trees. The constructor adds entries without taking this lock.
            lock (s_TopWorkingContexts)
            {
                // The list is walked backwards so that RemoveAt on a collected entry does not
                // shift the indexes still to be visited. Contexts therefore come out newest first.
                for (int idx = s_TopWorkingContexts.Count - 1; idx >= 0; --idx)
                {
                    var context = s_TopWorkingContexts[idx].Target as WorkingContext;
                    if (context == null)
                    {
                        // Entries whose context has been garbage collected are pruned here. This
                        // is the only place the list shrinks.
                        s_TopWorkingContexts.RemoveAt(idx);
                    }
                    else
                    {
                        yield return context;
                    }
                }
            }
        }

        private readonly ConfigurableThreadCheck m_ThreadCheck = new ConfigurableThreadCheck();

        #region Filed Variables

        private readonly List<WorkingContext> m_ChildWorkingContexts = new List<WorkingContext>(0);

        private readonly List<WorkingContextChildCreatedEventHandler> m_ChildCreatedEventHandlers = new List<WorkingContextChildCreatedEventHandler>(1);

        /// <summary>
        /// False if the ctxt. is a backend ctxt. True if it is the ui-ctxt.
        /// </summary>
        private readonly bool m_IsViewContext;
        private IWorkingContext m_SiblingInBusinessLogicForUnload;
        private IWorkingContext m_SiblingInBusinessLogicContext;
        private IWorkingContext m_SiblingInViewContext;
        private IWorkingContext m_ParentWorkingContext;
        private readonly UserInterfaceAvailability m_UiAvailability;
        private IDlcManager m_IDlcManager;
        private IResolver m_DlcResolver;
        private IActivationStrategy m_ActivationStrategy;

        private readonly WorkingContextEnvironment m_WorkingContextEnvironment;
        private ApplicationId m_ApplicationId;
        private UserId m_UserId;
        private PlatformServiceContainer m_PlatformServiceContainer;
        private bool m_CloseCalled;
        private bool m_IsDetaching;
        private bool m_AutoLoadCompleted;

        private static long s_NextId = 1;
        private readonly long m_Id;

        private bool m_WorkingContextInitialized;
        private String m_Scope;
        private String m_AutoloadScope;

        private EventMulticaster m_ContextClosingMulticaster;
        private EventMulticaster m_ContextClosedMulticaster;
        #endregion

        private static readonly ThreadSlotManager s_ThreadSlotManager = new ThreadSlotManager();

        /// <summary>
        /// A private class for managing the Application WorkingContext for a thread
        /// </summary>
        sealed class ThreadSlotManager
        {
            /// <summary>
            /// Each thread sees only its own slot value, so a context bound on one thread is
            /// invisible to HasBoundWorkingContext on another thread.
            /// </summary>
            public bool HasBoundWorkingContext { get { return SlotValue != null; } }

            public IWorkingContext GetWorkingContext { get { return SlotValue as IWorkingContext; } }

            public void BindWorkingContext(IWorkingContext workingContext)
            {
                SlotValue = workingContext;
            }

            public void UnbindWorkingContext()
            {
                SlotValue = null;
            }

            /// <summary>
            /// The slot is read and written through Thread.GetData and Thread.SetData, so the value
            /// is per thread and is not visible to other threads.
            /// </summary>
            private object SlotValue
            {
                get { return Thread.GetData(m_ApplicationContextSlot); }
                set { Thread.SetData(m_ApplicationContextSlot, value); }
            }

            /// <summary>
            /// Named slots are process-wide, so every ThreadSlotManager uses the same
            /// "WorkingContext" slot. The value stored in it is still per thread.
            /// </summary>
            private readonly LocalDataStoreSlot m_ApplicationContextSlot = Thread.GetNamedDataSlot("WorkingContext");
        }

        /// <summary>
        /// The values are listed in search order: own container, business-logic sibling, parent,
        /// then the parent's sibling.
        /// </summary>
        private enum ServiceFoundLevel
        {
            CurrentContext,
            SiblingContext,
            ParentContext,
            ParentSiblingContext
        }

        /// <summary>
        /// Returns the requested service, or null if it was neither found nor could be loaded.
        /// </summary>
        private object GetService(string serviceTypeName, Type serviceType, bool promote)
        {
            object ret = null;
            // The private overload has no thread check of its own, because the public overloads
            // already hold it when they call in.
            CheckIfCloseCalled();
            // At least one of the two arguments must be non-null. The public overloads pass
            // exactly one of them.
            if (null == serviceType && null == serviceTypeName)
            {
                throw new ArgumentNullException("serviceType", "serviceType or serviceTypeName");
            }
            // This runs only for name lookups, because the Type overloads pass a null name
            // together with a non-null Type.
            if (null == serviceType && serviceTypeName.Length == 0)
            {
                throw new ArgumentException("serviceTypeName has a lenght of 0", "serviceTypeName");
            }

            if (serviceType != null)
            {
                // DlcContainer etc. are probably constructed each time a service is being retrieved so it cannot be cached.
                // Try first to look for an existing DLC which is already in the resolving process. (CIC:64025
                if (typeof(IDlc).IsAssignableFrom(serviceType))
                {
                    var metaInfo = DlcManager.GetMetaInfo(serviceType.FullName);
                    // A SingletonNever DLC is never taken from the cache, so every request creates
                    // a new instance.
                    if (metaInfo != null && metaInfo.Mode != DlcMode.SingletonNever)
                    {
                        foreach (var dlc in DlcManager.FindCachedDlcs(new DlcLoadFilter() { ServiceIds = new[] { serviceType.FullName } }))
                        {
                            // Only an exact type match is accepted. A cached DLC of a derived type
                            // that has the same service id is skipped.
                            if (dlc.GetType() == serviceType)
                            {
                                ret = dlc;
                                break;
                            }
                        }
                    }
                }
                if (null != m_PlatformServiceContainer && (null == ret))
                {
                    ret = m_PlatformServiceContainer.GetService(serviceType);
                }

                // Override with Sibling bl context (if any)
                if (null == ret && null != m_SiblingInBusinessLogicContext)
                {
                    PlatformServiceContainer blServiceContainer = ((WorkingContext)m_SiblingInBusinessLogicContext).m_PlatformServiceContainer;
                    if (null != blServiceContainer)
                    {
                        ret = blServiceContainer.GetService(serviceType);
                    }
                }
                if ((null == ret) && promote && null != m_ParentWorkingContext)
                {
                    WorkingContext parentContext = (WorkingContext)m_ParentWorkingContext;
                    // Ancestors are walked directly rather than through their public GetService.
                    // This avoids each ancestor re-entering its thread check and repeating the
                    // cache lookup, but it also means closed ancestors are not rejected.
                    while (ret == null && parentContext != null)
                    {

                        // Override with Parent WorkingContext (if any)
                        if (parentContext.m_PlatformServiceContainer != null)
                        {
                            ret = parentContext.m_PlatformServiceContainer.GetService(serviceType);
                        }

                        // Override with Parent Sibling bl context (if any)
                        if (ret == null && parentContext.m_SiblingInBusinessLogicContext != null)
                        {
                            PlatformServiceContainer parentBlServiceContainer = ((WorkingContext)parentContext.m_SiblingInBusinessLogicContext).m_PlatformServiceContainer;
                            if (parentBlServiceContainer != null)
                            {
                                ret = parentBlServiceContainer.GetService(serviceType);
                            }
                        }

                        parentContext = (WorkingContext)parentContext.m_ParentWorkingContext;
                    }
                }
            }

            // Load the specified service if it is not registered as service.
            if (null == ret)
            {
                var allowUnmapped = true;
                // A request by Type falls back to loading a DLC by its full name only if the type
                // implements IDlc. Any other type stays unresolved and null is returned, instead
                // of a load being attempted.
                if (String.IsNullOrEmpty(serviceTypeName))
                {
                    if (!typeof(IDlc).IsAssignableFrom(serviceType))
                    {
                        allowUnmapped = false;
                    }
                    serviceTypeName = serviceType.FullName;
                }
                if (allowUnmapped)
                {
                    // A request by name always ends in a load attempt when nothing was found. This
                    // throws NoDlcFoundException if no provider matches the name.
                    ret = m_IDlcManager.Load(serviceTypeName);
                }
            }
            return ret;
        }

        private void SetScopeOfSiblingRelation()
        {
            // The sibling's scope is copied only when this context has no scope of its own.
            // Because it goes through the Scope setter, this throws WorkingContextException once
            // autoload has initialised this context.
            if (String.IsNullOrEmpty(Scope) && !String.IsNullOrEmpty(m_SiblingInBusinessLogicContext.Scope))
            {
                Scope = m_SiblingInBusinessLogicContext.Scope;
            }
        }

        /// <summary>
        /// For each ancestor of workingContext2, from itself upward, the whole ancestor chain of
        /// workingContext1 is checked. The first match is the nearest common ancestor. The cost is
        /// quadratic in depth, and null is returned if the trees do not meet.
        /// </summary>
        private static IWorkingContext GetCommonWorkingContext(IWorkingContext workingContext1,
            IWorkingContext workingContext2)
        {
            while (true)
            {
                if (null == workingContext2)
                {
                    return null;
                }
                IWorkingContext wc1 = workingContext1;
                do
                {
                    if (wc1 == workingContext2)
                    {
                        return wc1;
                    }
                    // The public ParentWorkingContext getter is used, so a closed context in
                    // either chain throws ObjectDisposedException.
                    wc1 = wc1.ParentWorkingContext;
                }
                while (wc1 != null);
                workingContext2 = workingContext2.ParentWorkingContext;
            }
        }

        private void CheckIfCloseCalled()
        {
            if (m_CloseCalled)
            {
                // The message repeats environment, view flag and scope so that the closed context
                // can be identified. Each of these values remains readable after Close.
                throw new ObjectDisposedException("Class WorkingContext", String.Format("Close already called, for WorkingContext: WorkingContextEnvironment='{0}', IsViewContext='{1}' Scope='{2}'.", m_WorkingContextEnvironment, m_IsViewContext, m_Scope));
            }
        }

        private static void CheckIfValidString(string providerTypeName)
        {
            if (providerTypeName == null)
            {
                throw new ArgumentNullException("providerTypeName");
            }
            if (providerTypeName.Length == 0)
            {
                throw new ArgumentException("providerTypeName has a lenght of 0", "providerTypeName");
            }
        }

        private static bool AreDlcSnapshotsSupported()
        {
            try
            {
                // Only the text "true", in any casing, enables snapshots. A missing key yields
                // null, which compares unequal and gives false.
                return String.Equals(System.Configuration.ConfigurationManager.AppSettings["dlc-snapshots-supported"], "true", StringComparison.InvariantCultureIgnoreCase);
            }
            catch
            (System.Configuration.ConfigurationErrorsException)
            {
                return false;
            }
        }

        private PlatformServiceContainer LocalServiceContainer
        {
            get
            {
                // The container is created lazily on first use. Creating it after Close throws
                // ObjectDisposedException, so a closed context is never given a fresh container.
                if (m_PlatformServiceContainer == null)
                {
                    CheckIfCloseCalled();
                    m_PlatformServiceContainer = new PlatformServiceContainer(this);
                }
                return m_PlatformServiceContainer;
            }
        }

        private void ChildCreated(WorkingContext childContext)
        {
            // Handlers run in registration order. An exception from one handler stops the rest
            // and, because this is called from the child constructor, aborts that constructor.
            foreach (WorkingContextChildCreatedEventHandler handler in m_ChildCreatedEventHandlers)
            {
                handler(this, new ChildCreatedEventArgs(childContext));
            }
        }

        private bool BelongsToApplicationBlContextEnvironment
        {
            get { return !m_IsViewContext && m_WorkingContextEnvironment == WorkingContextEnvironment.Application; }
        }
        #endregion

        private static readonly object s_LockObject = new object();
    }


}
