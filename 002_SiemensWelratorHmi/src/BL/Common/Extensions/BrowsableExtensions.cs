using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.BL.Common.Extensions
{
    /// <summary>
    /// Extension methods for objects which implement <see cref="IBrowsable"/>
    /// </summary>
    public static class BrowsableExtensions
    {
        /// <summary>
        /// Gets the name of the browsable as string.
        /// </summary>
        /// <param name="sourceBrowsable">Browsable object from which the name should be taken.</param>
        /// <returns>The name as string</returns>
        public static string GetBrowsableObjectName(this IBrowsable sourceBrowsable)
        {
            if (sourceBrowsable == null)
            {
                throw new ArgumentNullException(nameof(sourceBrowsable));
            }

            // Property container for the browsable; the name is read through the attribute its
            // type marks as the name.
            IPropertyContainer propertyContainer = ServiceProviderHelper.AccessService<IPropertyContainer>(sourceBrowsable);
            string primaryIdentityKeyName = sourceBrowsable.GetBrowsableType().GetNameOfNameAttribute();
            IPropertyAdapter primaryIdentityPropertyAdapter = propertyContainer[primaryIdentityKeyName];
            // Missing property or value gives an empty string, never null.
            return primaryIdentityPropertyAdapter?.PropertyValue?.ToString() ?? string.Empty;
        }
    }
}
