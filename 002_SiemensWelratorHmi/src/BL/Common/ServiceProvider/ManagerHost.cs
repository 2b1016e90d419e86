using System;
using System.Diagnostics;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// Implementation of a IManagerHost that returns <see cref="IHmiObjects"/> in a generic way.
    /// </summary>
    /// <remarks>
    /// In the layers on top of CommonBASE, this class is instantiated, the relevant manager instance initialized and associated with its
    /// appropriate IHmiObjects interface instances, registered at the IManagerHost to serve them on demand through the IManagerHost implementation.
    /// </remarks>
    internal class ManagerHost : ServiceProviderBase, IManagerHost
    {
        /// <summary>
        /// Constructor of <see cref="ManagerHost"/>.
        /// </summary>
        public ManagerHost()
            : base(null)
        {
        }

        /// <summary>
        /// Gets the manager singleton for the specified <see cref="IHmiObjects"/>.
        /// </summary>
        /// <returns>The singleton manager when found; otherwise null.</returns>
        public IHmiObjects this[System.Type hmiType]
        {
            // A null type gives null instead of throwing.
            get
            {
                if (hmiType == null)
                {
                    return null;
                }

                return GetManager(hmiType.FullName);
            }
        }

        /// <summary>
        /// Gets the manager singleton for the specified <see cref="IHmiObjects"/>.
        /// </summary>
        /// <returns>The singleton manager when found; otherwise null.</returns>
        public IHmiObjects this[string typeName]
        {
            get
            {
                return GetManager(typeName);
            }
        }

        /// <summary>
        /// Gets the manager singleton for the specified <see cref="IHmiObjects"/>.
        /// </summary>
        /// <returns>The singleton manager when found; otherwise null.</returns>
        public IHmiObjects GetManager(System.Type hmiType)
        {
            if (hmiType == null)
            {
                return null;
            }

            return GetManager(hmiType.FullName);
        }

        /// <summary>
        /// Gets the manager singleton for the specified <see cref="IHmiObjects"/>.
        /// </summary>
        /// <returns>The singleton manager when found; otherwise null.</returns>
        public IHmiObjects GetManager(string typeName)
        {
            // Null or empty names return null; GetService is not called for them.
            IHmiObjects manager = null;

            if (!string.IsNullOrEmpty(typeName))
            {
                // Services found but not implementing IHmiObjects also yield null.
                manager = GetService(typeName) as IHmiObjects;
            }
            else
            {
                StackTrace callStack = new StackTrace();
            }

            return manager;
        }

        /// <summary>
        /// Create HmiServiceProvider Instance.
        /// </summary>
        /// <param name="parent">The parent context.</param>
        /// <param name="context">The context.</param>
        /// <returns>Instance of type HmiServiceProvider.</returns>
        protected override HmiServiceProvider CreateServiceInstance(IContext parent, IContext context)
        {
            // Managers are always read from the manager configuration for the BL layer, with the
            // target type and scope of the given context; the cast requires context to be a
            // ContextBase.
            return new HmiServiceProvider(parent, new ContextConfiguration(ConfigurationType.Manager, ((ContextBase)context).ContextTargetType, context.PeWorkingContext.Scope, LayerToRunInType.BL));
        }
    }
}
