namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// This class helps to encapsulate multiple parameters needed to get the function GetPropertyDescriptors(IHmiObject device, Type type, Attribute[] attributes, PropertyDescriptorCollection proxyProperties).
    /// </summary>
    public class PropertyDescriptorParameterObject
    {
        #region Private variables

        private IHmiObject m_Device;

        private Type m_Type;

        private Attribute[] m_Attributes;

        /// <summary>
        /// The setter is private, so after construction only the constructor's collection is used.
        /// </summary>
        private PropertyDescriptorCollection m_ProxyProperties;
        #endregion

        /// <summary>
        /// Gets the current used PropertyDescriptorScenario.
        /// </summary>
        /// <value>Used PropertyDescriptorScenario.</value>
        public PropertyDescriptorScenario PropertyDescriptorScenario
        { 
            get; 
            private set;
        }

        /// <summary>
        /// Gets or sets the used device.
        /// </summary>
        /// <value>Used device.</value>
        public IHmiObject Device
        {
            get
            {
                return this.m_Device;
            }

            set
            {
                this.m_Device = value;
            }
        }

        /// <summary>
        /// Gets or sets the current used type.
        /// </summary>
        /// <value>Current used type.</value>
        public Type Type
        {
            get
            {
                return this.m_Type;
            }

            set
            {
                this.m_Type = value;
            }
        }

        /// <summary>
        /// Gets the current used attribute.
        /// </summary>
        /// <returns>Switchable overall attributes that would be returned for the 
        /// unfiltered PropertyDescriptorCollection.</returns>
        public Attribute[] GetAttributes()
        {
            return this.m_Attributes;
        }

        /// <summary>
        /// Sets the attributes.
        /// </summary>
        /// <param name="value">Value to be set.</param>
        public void SetAttributes(Attribute[] value)
        {
            this.m_Attributes = value;
        }

        /// <summary>
        /// Gets or sets the proxy properties used to overwrite the current properties.
        /// </summary>
        /// <value>Proxy properties used.</value>
        public PropertyDescriptorCollection ProxyProperties
        {
            get
            {
                return this.m_ProxyProperties;
            }

            private set
            {
                this.m_ProxyProperties = value;
            }
        }

        /// <summary>
        /// Constructor for the PropertyDescriptorParameterObject.
        /// </summary>
        /// <param name="device">Device to be used.</param>
        /// <param name="type">Type of the device.</param>
        /// <param name="attributes">Atrributes used as filters.</param>
        /// <param name="proxyProperties">Proxy properties to replace the core object values.</param>
        /// <param name="propertyDescriptorScenario">PropertyDescriptorScenario to be used.</param>
        public PropertyDescriptorParameterObject(IHmiObject device, Type type, Attribute[] attributes, PropertyDescriptorCollection proxyProperties, PropertyDescriptorScenario propertyDescriptorScenario)
        {
            this.m_Device = device;
            this.m_Type = type;
            this.m_Attributes = attributes;
            this.m_ProxyProperties = proxyProperties;
            // The scenario can be set only here and stays fixed for the object's lifetime.
            this.PropertyDescriptorScenario = propertyDescriptorScenario;
        }
    }
}
