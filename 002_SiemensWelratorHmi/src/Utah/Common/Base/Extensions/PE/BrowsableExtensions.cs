using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    /// <summary>
    /// Defines extensions methods for IBrowsable
    /// </summary>
    public static class BrowsableExtensions
    {
        /// <summary>
        /// Shared by all callers; SetFactory(null) restores the default wrapper.
        /// </summary>
        private static readonly ExtensionFactoryProvider s_FactoryProvider;

        static BrowsableExtensions()
        {
            s_FactoryProvider = new ExtensionFactoryProvider();
        }

        internal static void SetFactory(Func<IBrowsable, IBrowsableExtension> factory)
        {
            s_FactoryProvider.BrowsableExtensionFactory = factory;
        }

        /// <summary>
        /// Returns an extension object for browsables to access utility objects.
        /// </summary>
        /// <returns>The browsable extension object.</returns>
        public static IBrowsableExtension BrowsableExtension(this IBrowsable browsable)
        {
            return s_FactoryProvider.BrowsableExtensionFactory(browsable);
        }
    }
}
