/*
 * Resolves services by type name for one context. It builds a table of startup entries from the
 * configuration manager's entries and falls back to a parent provider when a name is not found.
 * DoAttach stores the context and fills the table, DoPostAttach then starts the entries that are
 * to start immediately, and PreDetach followed by Detach winds them down. All of these share the
 * table, and the dynamic add and remove methods change it too. Entries whose configurations name
 * the same class share one instance through a primary entry and secondary entries that point at
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{

    #region HmiServiceProvider

    internal class HmiServiceProvider : IHmiServiceProvider, IServiceProvider
    {
        #region constants

        /// <summary>
        /// Full name passed to IContext.LoadDlc to obtain the IServiceConfigurationManager that
        /// supplies the configuration entries.
        /// </summary>
        private const string s_ServiceProviderDlc = "Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration.ServiceConfigurationManager";

        #endregion

        #region member fields

        readonly ContextConfiguration s_ContextConfiguration;
        /// <summary>
        /// Asked with the resolved name when this provider's own table has no entry for it; when it
        /// is null, the search ends with null.
        /// </summary>
        IHmiServiceProvider m_parent;
        /// <summary>
        /// Set by DoAttach and passed to every entry that creates or attaches an instance. Entries
        /// reject a null context, so a lookup that reaches an entry before DoAttach throws
        /// ArgumentNullException.
        /// </summary>
        IContext m_context = null;

        // store current service inits
        IDictionary<string, ServiceStartupEntryBase> m_startupEntries = null;

        #endregion

        #region constructor
        /// <summary>
        /// Constructor of <see cref="HmiServiceProvider"/> .
        /// </summary>
        /// <param name="parent">Parent IHmiServiceProvider.</param>
        internal HmiServiceProvider(IHmiServiceProvider parent, ContextConfiguration contextConfiguration)
        {
            m_parent = parent;
            s_ContextConfiguration = contextConfiguration;
            m_startupEntries = new Dictionary<string, ServiceStartupEntryBase>();
        }
        #endregion

        #region properties
        /// <summary>
        /// Returns the parent of this HmiServiceProvider.
        /// </summary>
        internal IHmiServiceProvider Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        /// <summary>
        /// Returns the service initialization entries. 
        /// The keys are the service types.
        /// </summary>
        internal IDictionary<string, ServiceStartupEntryBase> StartupEntries
        {
            get { return m_startupEntries; }
        }

        #endregion


        #region IHmiServiceProvider Members
        [Obsolete("Do not use this method! Please contact architect of subsystem CommonBase!")]
        public void AddServiceDynamic(Type serviceType, object serviceInstance)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            AddDynamicService(serviceType, serviceInstance);
        }

        [Obsolete("Do not use this method! Please contact architect of subsystem CommonBase!")]
        public void RemoveServiceDynamic(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            ServiceStartupEntryBase serviceStartupEntry;
            // Only a registered type is removed. A primary entry first pre-detaches and detaches
            // its instance if that instance is fully attached, and then the key leaves the table,
            // so a later lookup of that name goes to the parent.
            if (m_startupEntries.TryGetValue(serviceType.FullName, out serviceStartupEntry))
            {
                serviceStartupEntry.RemoveService();
                m_startupEntries.Remove(serviceType.FullName);
            }
        }

        public virtual object GetService(string serviceTypeName)
        {
            return GetService(serviceTypeName, null);
        }

        public virtual object GetService(Type serviceType)
        {
            return GetService((string)null, serviceType);
        }

        #endregion

        internal bool DoAttach(IContext context)
        {
            m_context = context;

            // Only builds the table; no instance is created until DoPostAttach or a lookup.
            Initialize();
            return true;
        }

        internal void DoPostAttach()
        {
            StartImmediates();
        }

        internal PreDetachResult PreDetach(bool canCloseQuery)
        {
            // With canCloseQuery true, the loop stops at the first entry that is not CanClose and
            // returns its result; otherwise every entry is pre-detached and the last entry's
            // result is returned. Example: results CanClose, OperationPending, CanClose give
            // OperationPending on a query and CanClose otherwise.
            PreDetachResult ret = PreDetachResult.CanClose;
            lock (StartupEntries)
            {
                foreach (ServiceStartupEntryBase pair in StartupEntries.Values)
                {
                    ret = ((ILoadable)pair).PreDetach(canCloseQuery);
                    if (canCloseQuery && ret != PreDetachResult.CanClose)
                        break;
                }
            }
            return ret;
        }

        internal void Detach()
        {
            foreach (var pair in StartupEntries.Values.ToArray())
            {
                ((ILoadable)pair).Detach();
            }
        }

        /// <summary>
        /// Initialize HmiServiceManager.
        /// Read all initialization entries (classconfigurationtype) of the framework type.
        /// </summary>
        private void Initialize()
        {
            IEnumerable<ClassConfigurationType> listOfConfigurationEntries = GetConfigurationEntries();
            // A null list leaves the table empty until services are added dynamically.
            if (listOfConfigurationEntries == null)
            {
                return;
            }

            foreach (ClassConfigurationType configurationEntry in listOfConfigurationEntries)
            {
                // Each service id becomes a key. An id that is already present keeps its first
                // entry, so duplicate ids across configuration entries are ignored.
                foreach (string guid in configurationEntry.ServiceList.ServiceId)
                {
                    if (!m_startupEntries.ContainsKey(guid))
                    {
                        // Example: a configuration entry for class X with ids A and B adds A as a
                        // primary entry. B then finds A's class name and is added as a secondary
                        // entry that shares A's instance.
                        ServiceStartupEntryBase startupEntry = CreateStartupEntry(configurationEntry);
                        m_startupEntries.Add(guid, startupEntry);
                    }
                }
            }
        }

        private IEnumerable<ClassConfigurationType> GetConfigurationEntries()
        {
            IServiceConfigurationManager serviceConfigurationManager = m_context.LoadDlc(s_ServiceProviderDlc) as IServiceConfigurationManager;
            if (serviceConfigurationManager == null)
            {
                // Without the configuration manager the table cannot be built, so attaching fails
                // with an exception rather than leaving an empty table.
                throw new InvalidOperationException("ServiceConfigurationManager not available.");
            }

            IEnumerable<ClassConfigurationType> destConfigurationList = serviceConfigurationManager.GetConfigurationEntries(s_ContextConfiguration);
            if (destConfigurationList == null)
            {
                return null;
            }

            return destConfigurationList;
        }

        ServiceStartupEntryBase CreateStartupEntry(ClassConfigurationType configurationEntry)
        {
            Boolean isPrimary = true;
            PrimaryStartupEntry primaryStartupEntry = null;

            foreach (var entry in m_startupEntries.Values)
            {
                // Both configurations need a ServiceConfiguration for the comparison. An entry
                // without one, such as a dynamically added service, never shares an instance.
                if (entry.Configuration.ServiceConfiguration != null &&
                    configurationEntry.ServiceConfiguration != null &&
                    entry.Configuration.ServiceConfiguration.ClassName == configurationEntry.ServiceConfiguration.ClassName)
                {
                    primaryStartupEntry = entry as PrimaryStartupEntry;
                    isPrimary = false;
                    break;
                }
            }

            ServiceStartupEntryBase startupEntry;
            if (isPrimary)
            {
                startupEntry = new PrimaryStartupEntry(configurationEntry);
            }
            else
            {
                startupEntry = new SecondaryStartupEntry(primaryStartupEntry);
            }

            return startupEntry;
        }

        private void StartImmediates()
        {
            if (m_startupEntries != null && m_startupEntries.Any())
            {
                m_startupEntries.Values.ForEach(startupEntry =>
                {
                    // An entry with no ServiceConfiguration, including a dynamic one, counts as
                    // immediate. Only an explicit StartImmediately of false defers an entry until
                    // its first lookup.
                    if (startupEntry.Configuration.ServiceConfiguration != null &&
                        !startupEntry.Configuration.ServiceConfiguration.StartImmediately)
                    {
                        // not to be started immediately
                        return;
                    }

                    startupEntry.GetService(m_context);

                    // A dynamically added instance is already set, so GetService does nothing for
                    // it, and these two calls are what attach and post-attach it. For a configured
                    // instance, GetService has already done both, and the state checks in
                    // PrimaryStartupEntry turn these calls into no-ops.
                    if (((ILoadable)startupEntry).Attach(m_context))
                    {
                        ((ILoadable)startupEntry).PostAttach();
                    }
                });
            }
        }

        /// <summary>
        /// Adds a dynamic registered service. On RemoveServiceDynamic the removal of the service instance will be requested.
        /// </summary>
        /// <param name="serviceType">Service type.</param>
        /// <param name="serviceInstance">Instance of the service.</param>
        private void AddDynamicService(Type serviceType, object serviceInstance)
        {
            // A type that is already registered stays unchanged, so a second add with another
            // instance is ignored.
            if (m_startupEntries.ContainsKey(serviceType.FullName))
                return;

            // The synthetic configuration holds only a service list and no ServiceConfiguration,
            // so it never matches a configured entry's class name.
            ClassConfigurationType confEntry = new ClassConfigurationType
            {
                ServiceList = new ClassConfigurationTypeServiceList
                {
                    ServiceId = new string[] { serviceType.FullName }
                }
            };

            PrimaryStartupEntry ssEntry = new PrimaryStartupEntry(confEntry) { Instance = serviceInstance };
            m_startupEntries.Add(serviceType.FullName, ssEntry);
        }

        /// <summary>
        /// Retrieves a service from the internally managed services.
        /// </summary>
        /// <param name="serviceTypeName">Name of the service type.</param>
        /// <param name="serviceType">Specifies the servicetype to resolve.</param>
        /// <returns>Instance of the service to be resolved.</returns>
        private Object GetService(String serviceTypeName, Type serviceType)
        {
            // A non-null type wins over the name, and a call with neither throws. Example:
            // GetService(typeof(IFoo)) looks up IFoo's full name, while GetService("IFoo") first
            // passes the string through TypeResolver.FullName.
            if (serviceType == null)
            {
                if (String.IsNullOrEmpty(serviceTypeName))
                {
                    throw new ArgumentNullException("serviceType");
                }

                serviceTypeName = TypeResolver.FullName(serviceTypeName);
            }
            else
            {
                serviceTypeName = serviceType.FullName;
            }

            object serviceInstance = GetServiceInstance(serviceTypeName);

            // Only a local miss goes to the parent, which receives the resolved full name rather
            // than the original string.
            if (serviceInstance == null && Parent != null)
            {
                serviceInstance = Parent.GetService(serviceTypeName);
            }

            return serviceInstance;
        }

        private object GetServiceInstance(string serviceTypeName)
        {
            // The entry creates and attaches its instance on the first lookup. A secondary entry
            // returns the instance of the primary entry it wraps, so every id of one class yields
            // the same object.
            if (m_startupEntries.TryGetValue(serviceTypeName, out ServiceStartupEntryBase startupEntry))
            {
                // service entry found
                startupEntry.GetService(m_context);

                if (startupEntry is PrimaryStartupEntry)
                {
                    return ((PrimaryStartupEntry)startupEntry).Instance;
                }

                return ((PrimaryStartupEntry)((SecondaryStartupEntry)startupEntry).Instance).Instance;
            }

            return null;
        }
    }

    #endregion
}
