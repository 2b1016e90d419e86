using System;

namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Restricts what the device lets be written to a property: the greatest length of its value.
    /// A device proxy carries it on the property; the HMI object reads it through the proxy's
    /// character restrictions.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class WriteRestrictionAttribute : Attribute
    {
        private int m_MaxLength;

        /// <summary>
        /// Gets or sets the greatest length of the property's value.
        /// </summary>
        public int MaxLength
        {
            get { return m_MaxLength; }
            set { m_MaxLength = value; }
        }
    }
}
