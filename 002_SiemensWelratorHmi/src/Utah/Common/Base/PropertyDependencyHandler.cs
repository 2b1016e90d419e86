using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Utilities;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Represents a Property of a HMI Object, by encapsulating all properties and events being required for property refreshes, 
    /// when any of its related properties have been changed.
    /// </summary>
	public class PropertyDependencyHandler
	{
        #region Constructors
        //================================================================================
		public static PropertyDependencyHandler CreateInstance(IHmiObject hmiObject, string propertyName)
		{
			// Returns null when the property has no DependsOn dependencies, so callers must check
			// the result for null.
			if (hmiObject == null)
			{
				throw new ArgumentNullException("hmiObject");
			}
			if (string.IsNullOrEmpty(propertyName))
			{
				throw new ArgumentNullException("propertyName");
			}

			PropertyDependencyHandler propertyDependency = new PropertyDependencyHandler(hmiObject, propertyName);
			if (false == propertyDependency.HasDependentProperties)
			{
				return null;
			}

			return propertyDependency;
		}
		private PropertyDependencyHandler(IHmiObject hmiObject, string propertyName)
		{
			m_HmiObject = hmiObject;
			PropertyName = propertyName;
			// PropertyName must be set before GetDependencies runs, because PropertyDescriptor
			// reads it. The HMI object must implement IPropertyAccess; otherwise this throws
			// NullReferenceException.
			GetDependencies();
		}

		#endregion Constructors


		#region Properties
		//================================================================================
		/// <summary>
		/// Determines, whether the corresponding property of a HMI Object has any dependent properties
		/// linked by the PropertyAttribute "DependsOn".
		/// </summary>
		public bool HasDependentProperties
		{
			get
			{
				// DependsOn and MonitoredObjects are set together, and only when at least one
				// dependency exists. Therefore a true result here also means MonitoredObjects is
				// non-null.
				return (null != DependsOn);
			}
		}
        /// <summary>
        /// Gets set, when the dependency handler is connected to listen at PropertyChanged - Event. Otherwise 
        /// the dependency handler doesn't have to listen to the linked properties.
        /// </summary>
        private bool IsListenerConnected		
        {
            get
            {
                // True while at least one external handler is subscribed to PropertyChanged.
                return (null != m_PropertyChanged);
            }
        }
		private IPropertyAccess PropertyAccess
		{
			get
			{
				return (m_HmiObject as IPropertyAccess);
			}
		}
		private IHmiObjectEvents HmiObjectEvents
		{
			get
			{
				return (m_HmiObject as IHmiObjectEvents);
			}
		}
		private Type PropertyType
		{
			get
			{
				PropertyDescriptor propertyDescriptor = PropertyDescriptor;
				if (null == propertyDescriptor)
				{
					return null;
				}

				return propertyDescriptor.PropertyType;
			}
		}
		private PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return PropertyAccess.GetPropertyDescriptor(PropertyName);
			}
		}
		private string PropertyName { get; set; }

		private Dictionary<string, IList<string>> DependsOn
		{
			get
			{
				return m_DependsOn;
			}
		}
		private Dictionary<string, IHmiObjectEvents> MonitoredObjects
		{
			get
			{
				return m_MonitoredObjects;
			}
		}

		#endregion Properties


        #region Events
		//================================================================================
		/// <summary>
		/// Establishes a connection in order to receive
		/// information about the changes of the corresponding property and all of its dependent properties.
		/// </summary>
		public event EventHandler PropertyChanged
		{
			add
			{
				// Source events are hooked only when the first subscriber arrives and unhooked
				// when the last one leaves. This prevents duplicate registrations.
				bool attachListeners = (null == m_PropertyChanged);

				// The handler is added before hooking, so IsListenerConnected is already true when
				// ConnectReferencedHmiObjectEvents runs. Otherwise the referenced object would be
				// recorded without being hooked.
				m_PropertyChanged += value;

				if (attachListeners)
				{
					// The HMI object must also implement IHmiObjectEvents. Otherwise this throws
					// NullReferenceException.
					HmiObjectEvents.ObjectChangedEvent += new ObjectChangedEventHandler(HandleObjectChanged);
					HmiObjectEvents.ObjectRenamedEvent += new ObjectRenamedEventHandler(HandleObjectRenamed);
					AttachEventsOfAdditionalProperties();

                    // Check, if the related dependency properties contain references to HMI objects.
                    // If so, register to their event changed to update the dependency properties, when the referenced HMI Object changes
                    ConnectReferencedHmiObjectEvents();
				}
			}
			remove
			{
				m_PropertyChanged -= value;

				// Events are unhooked only once the last subscriber has been removed.
				if (null == m_PropertyChanged)
				{
					HmiObjectEvents.ObjectChangedEvent -= new ObjectChangedEventHandler(HandleObjectChanged);
					HmiObjectEvents.ObjectRenamedEvent -= new ObjectRenamedEventHandler(HandleObjectRenamed);
					DetachEventsOfAllMonitoredObjects();

                    // Check, if the related dependency properties contain references to HMI objects.
                    // If so, unregister from their event changed, when all listeners are disconnected, because there are no clients to notify.
                    DisconnectReferencedHmiObjectEvents();
				}
			}
		}

        /// <summary>
        /// Event List of events, that have to be delegated, when the corresponding propertychanged event has occurred.
        /// </summary>
        private event EventHandler m_PropertyChanged;

		private void FirePropertyChanged()
		{
			if ( null != m_PropertyChanged )
			{
				m_PropertyChanged( this, EventArgs.Empty );
			}
		}

		private void ConnectReferencedHmiObjectEvents()
		{
			// Only applies when the property itself holds a HmiObjectHandle. A missing descriptor
			// gives a null PropertyType, and IsAssignableFrom(null) returns false.
			if ( typeof( HmiObjectHandle ).IsAssignableFrom( PropertyType ) )
			{
				PropertyResults result = PropertyResults.PropertyNotExist;
				// The read result is not checked. A failed read yields null, which drops any
				// earlier reference.
				HmiObjectHandle referencedHmiObject = PropertyAccess.GetProperty( PropertyName, out result ) as HmiObjectHandle;

				// When the handle differs from the stored one, the old hooks are removed first, so
				// no referenced object is ever hooked twice.
				if ( referencedHmiObject != m_ReferencedHmiObject )
				{
					DisconnectReferencedHmiObjectEvents();

					if ( false == HmiObjectHandle.IsNullOrEmpty( referencedHmiObject ) )
					{
						if ( IsListenerConnected )
						{
							HookReferencedHmiObjectEvents( referencedHmiObject.GetHmiBaseObject( ), true );
						}
						m_ReferencedHmiObject = referencedHmiObject;
					}
				}
			}
		}

		private void DisconnectReferencedHmiObjectEvents()
		{
			if ( false == HmiObjectHandle.IsNullOrEmpty( m_ReferencedHmiObject ) )
			{
				HookReferencedHmiObjectEvents( m_ReferencedHmiObject.GetHmiBaseObject( ), false );
				// Cleared so the next ConnectReferencedHmiObjectEvents sees any handle as a
				// change.
				m_ReferencedHmiObject = null;
			}
		}

		/// <summary>
		/// Delegates compare equal by target and method, so unhooking with a new delegate instance
		/// removes the one added earlier.
		/// </summary>
		private void HookReferencedHmiObjectEvents( IHmiObject referencedHmiObject, bool doHook )
		{
			IHmiObjectEvents referencedHmiObjectEvents = referencedHmiObject as IHmiObjectEvents;
			if ( null != referencedHmiObjectEvents )
			{
				if ( doHook )
				{
					referencedHmiObjectEvents.ObjectChangedEvent += new ObjectChangedEventHandler( HandleReferencedHmiObjectChanged );
					referencedHmiObjectEvents.ObjectRenamedEvent += new ObjectRenamedEventHandler( HandleReferencedHmiObjectRenamed );
				}
				else
				{
					referencedHmiObjectEvents.ObjectChangedEvent -= new ObjectChangedEventHandler( HandleReferencedHmiObjectChanged );
					referencedHmiObjectEvents.ObjectRenamedEvent -= new ObjectRenamedEventHandler( HandleReferencedHmiObjectRenamed );
				}
			}
		}

        private void HandleReferencedHmiObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            HandleReferenceHmiObjectChanged();
        }

        private void HandleReferencedHmiObjectChanged(object sender, ObjectChangedEventArgs args)
        {
             HandleReferenceHmiObjectChanged();
        }

        private void HandleReferenceHmiObjectChanged()
        {
            if (IsListenerConnected)
            {
                FirePropertyChanged();
            }
        }

		/// <summary>
		/// Recieves the event whenever a property of the corresponding instance changed and checks, if the property is linked to the original property.
		/// The event occurs, when a property top level object changes
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="Siemens.Automation.Basics.DataBinding.ObjectChangedEventArgs"/> instance containing the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]   // It is safe to assume the object the event was registered for is an IHmiObject. Otherwise there's a wrong assumption in the design and it should have been noticed.
		private void HandleObjectChanged(object sender, ObjectChangedEventArgs args)
		{
			HandleObjectChanged(args.PropertyName);
		}

		private void HandleObjectRenamed( object sender, ObjectRenamedEventArgs args )
		{
            // A rename is treated as a change of the "Name" property.
            HandleObjectChanged("Name");
		}

		private void HandleObjectChanged( string propertyName)
		{
			if ( IsListenerConnected && IsAffected( propertyName ) )
			{
                if (HasDependentProperties)
                {
				    IHmiObjectEvents monitoredHmiObjectEvents;
                    if (false == string.IsNullOrEmpty( propertyName))
                    {
                        // When a monitored property gets a new value, the old referenced object is
                        // unhooked and removed before the new one is attached.
                        // MonitoredObjects.Add would throw on a duplicate key.
                        if (null != MonitoredObjects && MonitoredObjects.TryGetValue(propertyName, out monitoredHmiObjectEvents))
				        {
					        MonitoredObjects.Remove( propertyName );
					        DetachEventsOfMonitoredObject( monitoredHmiObjectEvents );
				        }
                    }

                    if (false == string.IsNullOrEmpty(propertyName))
                    {
                        IList<string> monitoredProperties = null;
                        if (this.DependsOn.TryGetValue(propertyName, out monitoredProperties))
                        {
                            // The change event is hooked only if sub-properties are listed. The
                            // rename event is always hooked.
                            bool monitorSubproporties = false;
                            if (null != monitoredProperties && monitoredProperties.Count > 0)
                            {
                                monitorSubproporties = true;
                            }
                            AttachEventsOfAdditionalProperty(propertyName, monitorSubproporties);
                        }
                    }
                }

                // Check, if the related dependency properties contain references to HMI objects.
                // If so, register to their event changed to update the dependency properties, when the referenced HMI Object changes
                ConnectReferencedHmiObjectEvents();
                FirePropertyChanged();
			}
		}

        /// <summary>
        /// Checks, if a change of a property value affects the value of the corresponding Display Object Property represented by this dependency handler.
        /// Is the case, if the corresponding property has been changed or 
        /// list of dependent properties contains the property name, the property of the corresponding display object depends on.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
		private bool IsAffected( string propertyName )
		{
			// A null or empty name means an unspecified change, and that counts as affecting this
			// property.
			if ( string.IsNullOrEmpty( propertyName ) )
			{
				return true;
			}

			// Case-sensitive ordinal comparison.
			if ( PropertyName.Equals( propertyName ))
			{
				return true;
			}

            // DependsOn is non-null here because CreateInstance only hands out instances that have
            // dependencies.
            if (this.DependsOn.ContainsKey(propertyName))
            {
                return true;
            }
            
			return false;
		}

		private void AttachEventsOfAdditionalProperties()
		{
			if ( null != DependsOn )
			{
				foreach ( KeyValuePair<string, IList<string>> dependancy in DependsOn )
				{
					bool monitorSubproperties = false;
					if ( null != dependancy.Value && dependancy.Value.Count > 0 )
					{
						monitorSubproperties = true;
					}
					AttachEventsOfAdditionalProperty( dependancy.Key, monitorSubproperties );
				}
			}
		}

		private void AttachEventsOfAdditionalProperty( string propertyName, bool monitorSubproperties )
		{
			PropertyResults result = PropertyResults.PropertyNotExist;
			object monitoredProperty = PropertyAccess.GetProperty( propertyName, out result );

			// Only properties that hold a HmiObjectHandle resolving to an IHmiObjectEvents are
			// monitored. Other dependencies are still detected by name through IsAffected.
			if ( PropertyResults.Successfull == result && monitoredProperty is HmiObjectHandle )
			{
				IHmiObjectEvents monitoredHmiObjectEvents = ( (HmiObjectHandle)monitoredProperty ).GetHmiBaseObject() as IHmiObjectEvents;
				if ( null != monitoredHmiObjectEvents )
				{
					AttachEventsOfMonitoredObject( monitoredHmiObjectEvents, monitorSubproperties );
					// Add throws ArgumentException for a key that is already present. Callers
					// remove the old entry first.
					MonitoredObjects.Add( propertyName, monitoredHmiObjectEvents );
				}
			}
		}

		private void AttachEventsOfMonitoredObject( IHmiObjectEvents monitoredHmiObjectEvents, bool monitorSubproperties )
		{
			if ( monitorSubproperties )
			{
				monitoredHmiObjectEvents.ObjectChangedEvent += new ObjectChangedEventHandler( HandleMonitoredHmiObjectChanged );
			}
			monitoredHmiObjectEvents.ObjectRenamedEvent += new ObjectRenamedEventHandler( HandleMonitoredHmiObjectRenamed );
		}

		private void DetachEventsOfAllMonitoredObjects()
		{
			Dictionary<string, IHmiObjectEvents> monitoredObjects = MonitoredObjects;
			if ( null != monitoredObjects && 0 < monitoredObjects.Count )
			{
				foreach ( IHmiObjectEvents monitoredObject in monitoredObjects.Values )
				{
					DetachEventsOfMonitoredObject( monitoredObject );
				}
				// Cleared so the next first subscriber starts from an empty set.
				monitoredObjects.Clear();
			}
		}

		private void DetachEventsOfMonitoredObject( IHmiObjectEvents monitoredHmiObjectEvents )
		{
            // Both events are removed whatever monitorSubproperties was. With standard event
            // accessors, removing a handler that was never added has no effect.
            monitoredHmiObjectEvents.ObjectChangedEvent -= new ObjectChangedEventHandler( HandleMonitoredHmiObjectChanged );
			monitoredHmiObjectEvents.ObjectRenamedEvent -= new ObjectRenamedEventHandler( HandleMonitoredHmiObjectRenamed );
		}

		/// <summary>
		/// Recieves the event whenever a property of the corresponding monitored object changed.
		/// </summary>
		/// <param name="sender">The object, which has created the event</param>
		/// <param name="args">The arguments, which helps to determine exactly, which property changed and if the changed property is relevant for
        /// refreshing the corresponding property value.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]   // It is safe to assume the object the event was registered for is an IHmiObject. Otherwise there's a wrong assumption in the design and it should have been noticed.
		private void HandleMonitoredHmiObjectChanged( object sender, ObjectChangedEventArgs args )
		{
            string changedPropertyName = args.PropertyName;

            bool isAffected = false;
			// An empty or null changed name counts as a change to every sub-property.
			if ( string.IsNullOrEmpty( changedPropertyName ) )
			{
                isAffected = true;
			}
            else
            {
                IHmiObject baseHmiObject = sender as IHmiObject;
                if (baseHmiObject != null)
                {
                    foreach (KeyValuePair<string, IHmiObjectEvents> monitoredPropertyEntry in MonitoredObjects)
                    {
                        object property = monitoredPropertyEntry.Value;
						string monitoredPropertyName = monitoredPropertyEntry.Key;

                        // Reference match between the sender's base object and the stored events
                        // interface of each monitored property.
                        if ((object)baseHmiObject.BaseHmiObject == property)
                        {
                            // Cannot throw KeyNotFoundException, because MonitoredObjects keys are
                            // only ever taken from DependsOn keys.
                            IList<string> dependentProperties = this.DependsOn[monitoredPropertyName];
                            if (null != dependentProperties)
                            {
                                // "*" matches any changed sub-property of the referenced object.
                                if (dependentProperties.Contains(changedPropertyName) || dependentProperties.Contains("*"))
                                {
                                    isAffected = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
			
            if ( isAffected )
			{
                // Check, if the related dependency properties contain references to HMI objects.
                // If so, unregister at the old referenced object and register to their event changed to update the dependency properties, 
                // when the new referenced HMI Object changes
                ConnectReferencedHmiObjectEvents();
                FirePropertyChanged();
            }
        }

		private void HandleMonitoredHmiObjectRenamed( object sender, ObjectRenamedEventArgs args )
		{
            // Check, if the related dependency properties contain references to HMI objects.
            // If so, unregister at the old referenced object and register to their event changed to update the dependency properties, 
            // when the new referenced HMI Object changes
            ConnectReferencedHmiObjectEvents();
			FirePropertyChanged();
		}
		#endregion Events


        #region Methods
		//================================================================================

        /// <summary>
        /// Gather detailed information about dependencies of the corresponding propertyname - PropertyDependency object is representing
        /// and save them in a list. The information about dependencies are gathered, by examining the property descriptor of the
        /// property for "dependent attributes" (like "DependentOn").
        /// </summary>
        private void GetDependencies()
		{
			PropertyDescriptor propertyDescriptor = PropertyDescriptor;
			if ( null != propertyDescriptor )
			{
				// Only one DependsOn attribute is read from the descriptor.
				DependsOn dependancy = propertyDescriptor.Attributes[typeof( DependsOn )] as DependsOn;
				if ( null != dependancy && null != dependancy.Dependencies && 0 < dependancy.Dependencies.Count )
				{
					m_DependsOn = dependancy.Dependencies;
					m_MonitoredObjects = new Dictionary<string, IHmiObjectEvents>();
				}
			}
		}
		#endregion Methods



        #region Members
		//================================================================================
		private IHmiObject m_HmiObject;
		private HmiObjectHandle m_ReferencedHmiObject;

		private Dictionary<string, IList<string>> m_DependsOn;
		/// <summary>
		/// Key: name of a property of this HMI object that holds a handle. Value: the events
		/// interface of the object that handle refers to.
		/// </summary>
		private Dictionary<string, IHmiObjectEvents> m_MonitoredObjects;
		#endregion Members

	}
}
