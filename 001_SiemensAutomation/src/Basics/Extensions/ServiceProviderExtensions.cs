using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Extensions
{
    /// <summary>
    /// Typed access to the services of an <see cref="IServiceProvider"/>.
    /// </summary>
    [PublicUse]
    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// Gets the service of type <typeparamref name="T"/> from <paramref name="serviceProvider"/> if it is an
        /// <see cref="IServiceProvider"/>, else the object itself if it is a <typeparamref name="T"/>; null if neither.
        /// </summary>
        public static T GetService<T>(this object serviceProvider) where T : class
        {
            return (serviceProvider as IServiceProvider)?.GetService(typeof(T)) as T ?? serviceProvider as T;
        }

        /// <summary>
        /// Gets the service of type <typeparamref name="T"/> from <paramref name="serviceProvider"/> if it is an
        /// <see cref="IServiceProvider"/>, else the object itself if it is a <typeparamref name="T"/>; false if neither.
        /// </summary>
        public static bool TryGetService<T>(this object serviceProvider, out T service) where T : class
        {
            service = (serviceProvider as IServiceProvider)?.GetService(typeof(T)) as T ?? serviceProvider as T;
            return service != null;
        }
    }
}
