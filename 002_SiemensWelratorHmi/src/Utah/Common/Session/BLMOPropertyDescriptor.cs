using System;
using System.ComponentModel;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;

namespace Siemens.Welrator.Hmi.Utah.Common.Session
{
    /// <summary>
    /// This property descriptor is redirected to property from a different (likely internal)
    /// object determined by a callback method passed in.
    /// This can be used to redirect to BL Marshal-by-Value objects.
    /// This descriptor is read-only by design and is used in generating property-containers from
    /// HMI objects holding references to (internal) BL-MOs.
    /// </summary>
    public class BLMOPropertyDescriptor : RedirPropertyDescriptor
    {
        /// <summary>
        /// The callback is required and not null, so GetRedirComponent can call it without a check.
        /// </summary>
        private GetRedirectedComponentDelegate m_Callback;

        /// <summary>
        /// Constructs a blu-wire property descriptor.
        /// </summary>
        /// <param name="originalComponentType">Type of original component.</param>
        /// <param name="originalPropertyDescriptor">The original property descriptor.</param>
        /// <param name="callback">The callback during getting/verifying the value.</param>
        public BLMOPropertyDescriptor(Type originalComponentType, PropertyDescriptor originalPropertyDescriptor, GetRedirectedComponentDelegate callback)
            : base(originalComponentType, originalPropertyDescriptor)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            this.m_Callback = callback;
        }

        /// <inheritdoc/>
        protected override object GetRedirComponent(object component)
        {
            // The component passed in is mapped by the callback to the object whose property is
            // actually read.
            return this.m_Callback(component);
        }
    }
}
