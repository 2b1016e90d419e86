/*
 * Wraps one public property of an object, found by name through reflection, and reads and writes
 * it directly with no command, validation or type conversion. Writing through PropertyValue raises
 * PropertyChanged after the set succeeds, while SetValueWithoutCommand writes without raising it.
 * Browsable and Enable are always true, and TypeConverter, TypeEditor and every GetService request
 * give null.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The SimplePropertyAdapter is a thin wrapper for one property to grant the access to this property.
    /// </summary>
    public class SimplePropertyAdapter : IPropertyAdapter, IServiceProvider
    {
        object propertyOwner;
        bool readOnly;
        readonly PropertyInfo propertyInfo;

        // Methods

        public SimplePropertyAdapter(object propertyOwner, string propertyName)
        {
            if (propertyOwner == null)
            {
                throw new ArgumentNullException("propertyOwner", "Parameter object propertyOwner is null");
            }
            this.propertyOwner = propertyOwner;
            this.propertyInfo = this.propertyOwner.GetType().GetProperty(propertyName);
        }

        public SimplePropertyAdapter(object propertyOwner, string propertyName, bool readOnly)
        {
            if (propertyOwner == null)
            {
                throw new ArgumentNullException("propertyOwner", "Parameter object propertyOwner is null");
            }
            this.propertyOwner = propertyOwner;
            this.propertyInfo = this.propertyOwner.GetType().GetProperty(propertyName);
            // Only this constructor sets the flag; the two-argument one leaves ReadOnly false.
            this.readOnly = readOnly;
        }

        #region IPropertyAdapter Members

        public bool Browsable
        {
            get { return true; }
        }

        public bool Enable
        {
            get { return true; }
        }

        public string PropertyName
        {
            get { return this.propertyInfo.Name; }
        }

        public object PropertyOwner
        {
            get { return this.propertyOwner; }
        }

        public Type PropertyType
        {
            get { return this.propertyInfo.PropertyType; }
        }

        public object PropertyValue
        {
            // Reads the current value on every call; nothing is cached.
            get { return this.propertyInfo.GetValue(propertyOwner, new object[0]); }
            set
            {
                // If the set throws, the event below is not raised.
                this.SetValueWithoutCommand(value);
                if (this.m_propertyChanged != null)
                {
                    // Listeners receive reason UnKnown for every write through this property.
                    PropertyAdapterUpdateEventArgs args = new PropertyAdapterUpdateEventArgs(PropertyChangedReason.UnKnown, true, false);
                    this.m_propertyChanged(this, args);
                }
            }
        }

        /// <summary>
        /// Gets the is read only property.
        /// </summary>
        /// <value>The is read only property.</value>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        public void SetValueWithoutCommand(object value)
        {
            try
            {
                // Reflection wraps any exception from the property setter in
                // TargetInvocationException.
                this.propertyInfo.SetValue(propertyOwner, value, new object[0]);
            }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is RecoverableException)
                {
                    // A RecoverableException is unwrapped so callers can catch it by its own type;
                    // every other failure propagates still wrapped.
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }

        public TypeConverter TypeConverter
        {
            get { return null; }
        }

        public object TypeEditor
        {
            get { return null; }
        }

        private EventHandler<PropertyAdapterUpdateEventArgs> m_propertyChanged;
        /// <summary>
        /// The custom accessors store handlers in m_propertyChanged, which the PropertyValue setter
        /// invokes directly.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add { this.m_propertyChanged += value; }
            remove { if (this.m_propertyChanged != null) { this.m_propertyChanged -= value; } }
        }
        public object GetService(Type serviceType)
        {
            // No services are offered; every request gets null.
            return null;
        }
        #endregion
    }
}
