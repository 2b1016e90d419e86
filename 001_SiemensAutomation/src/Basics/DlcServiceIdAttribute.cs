using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Declares on a service interface the id of the DLC that provides it, so the service can be
    /// loaded by its type.
    /// </summary>
    [PublicUse]
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DlcServiceIdAttribute : Attribute
    {
        private readonly string m_Value;

        /// <summary>
        /// Declares the DLC service id <paramref name="serviceId"/>.
        /// </summary>
        public DlcServiceIdAttribute(string serviceId)
        {
            m_Value = serviceId;
        }

        /// <summary>
        /// The declared service id.
        /// </summary>
        public string Value
        {
            get { return m_Value; }
        }
    }
}
