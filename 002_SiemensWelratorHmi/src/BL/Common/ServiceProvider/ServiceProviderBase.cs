using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Implementation of <see cref="IHmiServiceProvider"/> and <see cref="IServiceProvider"/> and <see cref="ILoadable"/>.
    /// </summary>
    [Serializable]
    internal abstract class ServiceProviderBase : IHmiServiceProvider, IServiceProvider, ILoadable
    {
        private HmiServiceProvider m_hmiServiceProvider;
        private IContext m_parent;

        /// <summary>
        /// Constructor of <see cref="ServiceProviderBase"/>.
        /// </summary>
        /// <param name="parent">
        /// The parent provider into which this instance is attached.
        /// This is required because we need to allow for accessing the parent service during the initialization of the required services.
        /// </param>
        protected ServiceProviderBase(IContext parent)
        {
            // The parent context is passed on to the provider created in Attach, so parent
            // services are reachable while services initialise.
            m_parent = parent;
        }

        /// <summary>
        /// Gets or sets the HmiServiceProvider object associated with this <see cref="ServiceProviderBase"/>.
        /// </summary>
        protected HmiServiceProvider HmiServiceProvider
        {
            get { return m_hmiServiceProvider; }
            set { m_hmiServiceProvider = value; }
        }

        /// <summary>
        /// Gets or sets the parent of this HmiServiceProvider.
        /// </summary>
        protected IHmiServiceProvider Parent
        {
            // Reads through to the inner provider, so this throws before Attach.
            get { return m_hmiServiceProvider.Parent; }
            set { m_hmiServiceProvider.Parent = value; }
        }

        /// <summary>
        /// Gets the service initialization entries. The keys are the service types.
        /// </summary>
        protected IDictionary<string, ServiceStartupEntryBase> StartupEntries
        {
            get { return m_hmiServiceProvider.StartupEntries; }
        }

        /// <summary>
        /// Create HmiServiceProvider Instance.
        /// </summary>
        /// <param name="parent">The parent context.</param>
        /// <param name="context">The context.</param>
        /// <returns>Instance of type HmiServiceProvider.</returns>
        protected abstract HmiServiceProvider CreateServiceInstance(IContext parent, IContext context);

        #region IServiceManager Members
        [Obsolete("Do not use this method! Please contact architect of subsystem CommonBase!")]
        public void AddServiceDynamic(Type serviceType, object serviceInstance)
        {
            m_hmiServiceProvider.AddServiceDynamic(serviceType, serviceInstance);
        }

        [Obsolete("Do not use this method! Please contact architect of subsystem CommonBase!")]
        public void RemoveServiceDynamic(Type serviceType)
        {
            m_hmiServiceProvider.RemoveServiceDynamic(serviceType);
        }

        /// <summary>
        /// Retrieves a service from the internally managed services.
        /// </summary>
        /// <param name="serviceTypeName">Name of the service type.</param>
        /// <returns>Instance of the service to be resolved.</returns>
        public Object GetService(String serviceTypeName)
        {
            return m_hmiServiceProvider.GetService(serviceTypeName);
        }

        /// <summary>
        /// Retrieves a service from the internally managed services.
        /// </summary>
        /// <param name="serviceType">Specifies the servicetype to resolve.</param>
        /// <returns>Instance of the service to be resolved.</returns>
        public Object GetService(Type serviceType)
        {
            return m_hmiServiceProvider.GetService(serviceType);
        }

        #endregion IServiceManager Members

        #region ILoadable
        /// <summary>
        /// Attaches the HmiServiceProvider.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Always returns TRUE.</returns>
        public virtual Boolean Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // A new provider replaces any previous one on each Attach; derived classes must not
            // return null.
            m_hmiServiceProvider = CreateServiceInstance(m_parent, context);
            if (m_hmiServiceProvider == null)
            {
                throw new InvalidOperationException("m_hmiServiceProvider not available.");
            }

            // now attach it
            return m_hmiServiceProvider.DoAttach(context);
        }

        /// <summary>
        /// Notifications that context is attached etc...
        /// </summary>
        public virtual void PostAttach()
        {
            m_hmiServiceProvider.DoPostAttach();
        }

        /// <summary>
        /// Prepares for detaching the HmiServiceProvider.
        /// </summary>
        /// <returns>The pre-detach result of the HmiServiceProvider.</returns>
        public virtual PreDetachResult PreDetach(Boolean canCloseQuery)
        {
            // Forwards canCloseQuery so the inner provider can stop at the first service that
            // cannot close.
            return m_hmiServiceProvider.PreDetach(canCloseQuery);
        }

        /// <summary>
        /// Hmi Service Provider has been detached from the layer.
        /// </summary>
        public virtual void Detach()
        {
            m_hmiServiceProvider.Detach();
        }
        #endregion ILoadable
    }
}
