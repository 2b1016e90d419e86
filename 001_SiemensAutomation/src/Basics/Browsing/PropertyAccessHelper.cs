using System;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Reads attributes of browsables through their <see cref="IPropertyContainer"/>, which a
    /// browsable either implements or hands out as a service.
    /// </summary>
    internal static class PropertyAccessHelper
    {
        /// <summary>
        /// Tells whether <paramref name="browsable"/> lists the property <paramref name="name"/>.
        /// </summary>
        internal static bool HasProperty(IBrowsable browsable, string name)
        {
            var container = GetPropertyContainer(browsable);
            var properties = container?.Properties;
            return properties != null && properties.Contains(name);
        }

        /// <summary>
        /// Gets the value of the property <paramref name="name"/>, or null if the browsable has no
        /// property container or its container has no adapter for that name. Failures of the
        /// container or adapter are passed on.
        /// </summary>
        internal static object GetPropertyValue(IBrowsable browsable, string name)
        {
            var container = GetPropertyContainer(browsable);
            if (container == null)
            {
                return null;
            }

            var adapter = container[name];
            return adapter?.PropertyValue;
        }

        /// <summary>
        /// Gets the value of the property <paramref name="name"/> if the browsable lists it;
        /// otherwise null, without asking the container for an unknown name.
        /// </summary>
        internal static object TryGetPropertyValue(IBrowsable browsable, string name)
        {
            return HasProperty(browsable, name) ? GetPropertyValue(browsable, name) : null;
        }

        private static IPropertyContainer GetPropertyContainer(IBrowsable browsable)
        {
            return browsable == null ? null : ServiceProviderHelper.AccessService<IPropertyContainer>(browsable);
        }
    }
}
