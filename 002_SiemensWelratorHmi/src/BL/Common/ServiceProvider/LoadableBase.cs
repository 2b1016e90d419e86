using System;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Base implementation for services in the Hmi Service Provider accessible for other services.
    /// </summary>
    /// <typeparam name="TInterface">Type of service interface that will be accessible via a service provider.</typeparam>
    public abstract class LoadableBase<TInterface> : Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable, IServiceProvider
        where TInterface : class
    {
        #region properties
        private Siemens.Welrator.Hmi.Utah.Common.Base.IContext m_context;
        private TInterface m_serviceInstance;
        #endregion properties

        #region protected Properties
        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        protected Siemens.Welrator.Hmi.Utah.Common.Base.IContext Context
        {
            get { return m_context; }
        }

        /// <summary>
        /// Gets the service instance.
        /// </summary>
        /// <value>The service instance.</value>
        protected TInterface ServiceInstance
        {
            get { return m_serviceInstance; }
        }
        #endregion properties

        /// <summary>
        /// Returns the service instance of this class.
        /// </summary>
        /// <param name="loadable">Instance of LoadableBase.</param>
        public static explicit operator TInterface(LoadableBase<TInterface> loadable)
        {
            // A null loadable casts to null instead of throwing.
            if (loadable != null)
            {
                return loadable.ServiceInstance;
            }

            return default(TInterface);
        }

        /// <summary>
        /// Guarantees that the service instance is constructed.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>True for success; otherwise False.</returns>
        bool Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable.Attach(Siemens.Welrator.Hmi.Utah.Common.Base.IContext context)
        {
            // The context is stored before DoAttach so derived classes can use Context during it.
            m_context = context;

            // When DoAttach returns false no instance is created and Attach reports failure.
            if (DoAttach())
            {
                m_serviceInstance = CreateServiceInstance();

                // A created instance must not be null; a failed creation aborts the attach.
                if (m_serviceInstance == null)
                {
                    throw new System.InvalidOperationException("ServiceInstance is null.");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Do post attach.
        /// </summary>
        void Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable.PostAttach()
        {
            DoPostAttach();
        }

        /// <summary>
        /// Implements Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable.PreDetach.
        /// </summary>
        /// <param name="canCloseQuery">True if a detach is pending.</param>
        /// <returns>Result of pre-detaching.</returns>
        Siemens.Welrator.Hmi.Utah.Common.Base.PreDetachResult Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable.PreDetach(bool canCloseQuery)
        {
            return DoPreDetach(canCloseQuery);
        }

        /// <summary>
        /// Implements Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable.Detach.
        /// </summary>
        void Siemens.Welrator.Hmi.Utah.Common.Base.ILoadable.Detach()
        {
            DoDetach();
        }

        #region IServiceProvider Members
        /// <summary>
        /// Retrieves a service from the internally managed services.
        /// </summary>
        /// <param name="serviceType">Type of service to retrieve.</param>
        /// <returns>The service instance for success; otherwise null.</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Only the exact interface type matches; base or derived interfaces return null.
            if (serviceType == typeof(TInterface))
            {
                return this.ServiceInstance;
            }
            return null;
        }
        #endregion IServiceProvider Members

        /// <summary>
        /// Derived classes can perform further initializations before calling CreateServiceInstance().
        /// </summary>
        /// <returns>Always True.</returns>
        protected virtual bool DoAttach()
        {
            return true;
        }

        /// <summary>
        /// Create the service instance.
        /// </summary>
        /// <returns>The service instance.</returns>
        protected abstract TInterface CreateServiceInstance();

        /// <summary>
        /// Derived classes can perform further activities after CreateServiceInstance() is called.
        /// </summary>
        protected virtual void DoPostAttach()
        {
        }

        /// <summary>
        /// Prepares for detaching the TInterface.
        /// </summary>
        /// <returns><see cref="Siemens.Welrator.Hmi.Utah.Common.Base.PreDetachResult.CanClose"/>.</returns>
        protected virtual Siemens.Welrator.Hmi.Utah.Common.Base.PreDetachResult DoPreDetach(bool canCloseQuery)
        {
            return Siemens.Welrator.Hmi.Utah.Common.Base.PreDetachResult.CanClose;
        }

        /// <summary>
        /// Detach TInterface..
        /// </summary>
        protected virtual void DoDetach()
        {
        }
    }
}
