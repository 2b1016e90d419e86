using System;

namespace Siemens.Welrator.Hmi.BL.Common.Base
{
    /// <summary>
    /// A DLC loaded by keyword that supplies services, created with a service provider of the context.
    /// </summary>
    public interface IDispatchServiceProvider
    {
        /// <summary>
        /// Gets the service of the type, or null if this provider has none.
        /// </summary>
        /// <param name="serviceType">Type of the demanded service.</param>
        /// <param name="contextServiceProvider">IServiceProvider from the context, if the service needs one for its initialisation.</param>
        object GetService(Type serviceType, IServiceProvider contextServiceProvider);
    }
}
