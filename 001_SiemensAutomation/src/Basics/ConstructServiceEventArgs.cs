using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Contains data for construct service event.
    /// </summary>
    [PublicUse]
    public class ConstructServiceEventArgs : EventArgs
    {
        /// <summary>
        /// The creator type is fixed at construction. Listeners can only supply an instance or
        /// change DefaultCreation.
        /// </summary>
        private Type m_ServiceCreatorType;
        private bool m_DefaultCreation;
        private Object m_ServiceInstance;

        /// <summary>
        /// ConstructServiceEventArgs Constructor.
        /// </summary>
        /// <param name="serviceCreatorType">The service Type of creator.</param>
        public ConstructServiceEventArgs(Type serviceCreatorType)
        {
            m_ServiceCreatorType = serviceCreatorType;
            // Default creation starts as true and switches to false only when a listener sets
            // ServiceInstance or clears the flag itself.
            m_DefaultCreation = true;
            m_ServiceInstance = null;
        }

        /// <summary>
        /// Gets ServiceCreatorType property.
        /// </summary>
        public Type ServiceCreatorType
        {
            get { return m_ServiceCreatorType; }
        }

        /// <summary>
        /// Gets or sets ServiceInstance.
        /// </summary>
        public Object ServiceInstance
        {
            get { return m_ServiceInstance; }
            set
            {
                // Setting the instance, even to null, always turns off default creation. Setting
                // DefaultCreation to true afterwards turns it back on while keeping the assigned
                // instance.
                m_DefaultCreation = false;
                m_ServiceInstance = value;
            }
        }

        /// <summary>
        /// Gets or sets DefaultCreation.
        /// </summary>
        public bool DefaultCreation
        {
            get { return m_DefaultCreation; }
            set { m_DefaultCreation = value; }
        }
    }
}
