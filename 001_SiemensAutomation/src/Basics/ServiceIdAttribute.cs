using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Marks a constructor parameter to be resolved by the given DLC service id instead of its type.
    /// </summary>
    [PublicUse]
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceIdAttribute : Attribute
    {
        /// <summary>
        /// Resolves the parameter by the service id <paramref name="serviceId"/>.
        /// </summary>
        public ServiceIdAttribute(string serviceId)
        {
        }
    }
}
