// Stand-in for the host's Siemens.Automation.CommonServices.GenericBrowser.Extensions: the short forms of
// asking a browsable for a service and for its related objects, as part 002 calls them.
using System;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.CommonServices.GenericBrowser.Extensions
{
    public static class BrowsableExtensions
    {
        /// <summary>The service of the given type the browsable offers (the browsable itself when it is one), or null.</summary>
        public static T GetService<T>(this IBrowsable browsable) where T : class
        {
            if (browsable == null) { throw new ArgumentNullException("browsable"); }
            T service = browsable as T;
            if (service != null) { return service; }
            var provider = browsable as IServiceProvider;
            return provider == null ? null : provider.GetService(typeof(T)) as T;
        }

        /// <summary>The service of the given type the browsable offers (the browsable itself when it is one), or null.</summary>
        public static object GetService(this IBrowsable browsable, Type serviceType)
        {
            if (browsable == null) { throw new ArgumentNullException("browsable"); }
            if (serviceType != null && serviceType.IsInstanceOfType(browsable)) { return browsable; }
            var provider = browsable as IServiceProvider;
            return provider == null ? null : provider.GetService(serviceType);
        }

        /// <summary>The objects related by the named relations, filtered and sorted, as a snapshot.</summary>
        public static IBrowsableCollection GetRelatedObjects(this IBrowsable browsable, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter)
        {
            if (browsable == null) { throw new ArgumentNullException("browsable"); }
            return browsable.GetRelatedObjects(relationNames, filter, sorter, null, BrowsableCollectionBehavior.Snapshot);
        }

        /// <summary>The objects related by the named relations, as a snapshot.</summary>
        public static IBrowsableCollection GetRelatedObjects(this IBrowsable browsable, string[] relationNames)
        {
            return GetRelatedObjects(browsable, relationNames, null, null);
        }
    }
}
