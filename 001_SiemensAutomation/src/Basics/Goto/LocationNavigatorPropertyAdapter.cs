/*
 * Exposes a location navigator's location text as a read-only string property for data binding.
 * Reads turn the navigator's LocationText into a string, and writes through PropertyValue or
 * SetValueWithoutCommand throw. Change notification is lazy: the adapter subscribes to the
 * navigator's Changed event when the first PropertyChanged handler is attached and unsubscribes
 * when the last one is removed. Each navigator change is passed on as a full property update.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Goto
{
    /// <summary>
    /// Implementation of the property adapter for supporting binding of the location navigation property.
    /// </summary>
    [PublicUse]
    public sealed class LocationNavigatorPropertyAdapter : IPropertyAdapter
    {
        /// <summary>
        /// The navigator passed at construction. PropertyValue and the event accessors use it
        /// without a null check, so a null navigator fails on the first value read or handler
        /// subscription.
        /// </summary>
        private readonly ILocationNavigator m_LocationNavigator;
        private readonly string m_Name;
        /// <summary>
        /// True while LocationNavigatorChanged is attached to the navigator's Changed event. It
        /// stops the add accessor from subscribing a second time.
        /// </summary>
        private bool m_IsSubscribedWithLocationNavigator;

        /// <summary>
        /// Initializes the instance with name and locationnavigator.
        /// </summary>
        /// <param name="name">Name of this adapter.</param>
        /// <param name="locationNavigator">The location navigator supporting navigation.</param>
        public LocationNavigatorPropertyAdapter(string name, ILocationNavigator locationNavigator)
        {
            m_Name = name;
            m_LocationNavigator = locationNavigator;
        }

        #region Implementation of IServiceProvider

        /// <summary>
        /// Gets a service of type LocationNavigator.
        /// </summary>
        /// <param name="serviceType">Service type to return.</param>
        /// <returns>An LocationNavigator in case of service type is LocationNavigator, otherwise null.</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Only a request for exactly ILocationNavigator returns the navigator. Any other type,
            // including a concrete navigator class, gives null.
            return serviceType == typeof(ILocationNavigator) ? m_LocationNavigator : null;
        }

        #endregion Implementation of IServiceProvider

        #region Implementation of IPropertyAdapter

        object IPropertyAdapter.PropertyValue
        {
            // Returns an empty value if the navigator's LocationText is null, which the forwarding navigator
            // returns when it has no forward navigator.
            get
            {
                var locationText = m_LocationNavigator.LocationText;
                return locationText == null ? string.Empty : locationText.ToString();
            }
            set { throw new NotSupportedException(); }
        }

        void IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            throw new NotSupportedException();
        }

        TypeConverter IPropertyAdapter.TypeConverter
        {
            get { return null; }
        }

        object IPropertyAdapter.TypeEditor
        {
            get { return null; }
        }

        bool IPropertyAdapter.ReadOnly
        {
            get { return true; }
        }

        bool IPropertyAdapter.Browsable
        {
            get { return true; }
        }

        bool IPropertyAdapter.Enable
        {
            get { return true; }
        }

        string IPropertyAdapter.PropertyName
        {
            get { return m_Name; }
        }

        object IPropertyAdapter.PropertyOwner
        {
            get { return null; }
        }

        Type IPropertyAdapter.PropertyType
        {
            get { return typeof(string); }
        }

        private event EventHandler<PropertyAdapterUpdateEventArgs> PropertyAdapterPropertyChanged;

        event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
        {
            add
            {
                if (value == null)
                {
                    return;
                }
                // A handler already in the invocation list is not added again. It is then called
                // once per change however often it subscribes, and a single remove detaches it
                // fully.
                if (PropertyAdapterPropertyChanged == null || Array.IndexOf(PropertyAdapterPropertyChanged.GetInvocationList(), value) < 0)
                {
                    PropertyAdapterPropertyChanged += value;
                }
                if (m_IsSubscribedWithLocationNavigator)
                {
                    return;
                }
                // Only the first effective subscription hooks the navigator; later adds return at
                // the flag check above.
                m_LocationNavigator.Changed += LocationNavigatorChanged;
                m_IsSubscribedWithLocationNavigator = true;
            }
            remove
            {
                if (value == null)
                {
                    return;
                }
                PropertyAdapterPropertyChanged -= value;
                // Other handlers are still attached, so the navigator subscription stays in place.
                if (PropertyAdapterPropertyChanged != null)
                {
                    return;
                }
                // The last handler is gone, so the adapter detaches from the navigator. Clearing
                // the flag lets a later add subscribe again.
                m_LocationNavigator.Changed -= LocationNavigatorChanged;
                m_IsSubscribedWithLocationNavigator = false;
            }
        }
        #endregion Implementation of IPropertyAdapter

        private void LocationNavigatorChanged(object sender, EventArgs e)
        {
            // Every navigator change is reported with PropertyChangedReason.All, whatever event
            // arguments the navigator sent.
            var eventArgs = new PropertyAdapterUpdateEventArgs
                {
                    PropertyChangedReason = PropertyChangedReason.All
                };
            // The navigator subscription exists only while this event has at least one handler,
            // which keeps the delegate non-null when it is raised here.
            PropertyAdapterPropertyChanged(this, eventArgs);
        }
    }
}
