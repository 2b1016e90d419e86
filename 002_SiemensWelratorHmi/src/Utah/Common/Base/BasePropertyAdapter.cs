/*
 * Wraps one property of an owner object behind IPropertyAdapter, leaving how the value, name,
 * type, converter, editor and flags are read to the abstract Do* methods of derived classes.
 * Assigning PropertyValue a different value goes through the command processor as a
 * "Common.SetProperty" command, while SetValueWithoutCommand writes directly through DoSetValue
 * and then raises change notification itself. That notification goes to the owning container first
 * and then to subscribers of this adapter's own PropertyChanged event. Both write paths do nothing
 * when the new value equals the current one, using the same null-aware comparison.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
    /// Base class for all property adapter types.
	/// </summary>
    [Serializable]
    public abstract class BasePropertyAdapter : IPropertyAdapter, IServiceProvider, IPropertyDefaultValue
	{
		#region Fields
		//================================================================================
        private EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChanged;
        /// <summary>
        /// Used only by SetPropertyWithCommand to create and execute the set command.
        /// </summary>
        private readonly ICommandProcessor m_CommandProcessor;
        /// <summary>
        /// Receives every change notification from OnPropertyChanged before this adapter's own
        /// subscribers do.
        /// </summary>
        private readonly IGenericPropertyContainer m_Container;
		#endregion

		#region Constuctors
		//================================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">Container in which this instance is located.</param>
        /// <param name="commandProcessor">Instance of CommandProcessor containing a set of undoable commands.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <c>commandProcessor</c> is a null reference.
        /// </exception>
        protected BasePropertyAdapter(IGenericPropertyContainer container, ICommandProcessor commandProcessor)
        {
            // Both dependencies are checked here because later writes and notifications
            // dereference them without any further null checks.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (commandProcessor == null)
            {
                throw new ArgumentNullException("commandProcessor");
            }

            m_CommandProcessor = commandProcessor;
            m_Container = container;
		}
	
		#endregion
	

		#region Abstract functions
        //================================================================================
        /// <summary>
        /// Gets the property name.
        /// </summary>
        protected abstract string DoGetName();

        /// <summary>
        /// Returns the property value.
        /// </summary>
        protected abstract object DoGetValue();

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="value">The new property value.</param>
        protected abstract void DoSetValue(object value);

        /// <summary>
        /// Returns the type converter object.
        /// </summary>
        protected abstract TypeConverter DoGetTypeConverter();

        /// <summary>
		/// Gets the type content editor for this property
        /// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object" )]
        protected abstract object DoGetTypeEditor();

		/// <summary>
		/// Gets a value indicating whether this <see cref="BasePropertyAdapter"/> is read only.
		/// </summary>
		/// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
        protected abstract bool DoGetReadOnly();

		/// <summary>
		/// Gets a value indicating whether this <see cref="BasePropertyAdapter"/> is browsable.
		/// </summary>
		/// <value><c>true</c> if browsable; otherwise, <c>false</c>.</value>
        protected abstract bool DoGetBrowsable();

		/// <summary>
		/// Gets a value indicating whether this <see cref="BasePropertyAdapter"/> is enable.
		/// </summary>
		/// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        protected abstract bool DoGetEnable();

        /// <summary>
		/// Returns the owner of the property managed by this <see cref="BasePropertyAdapter"/> .
        /// </summary>
        protected abstract object DoGetOwner();

        /// <summary>
        /// Returns the type that is managed by this <see cref="BasePropertyAdapter"/> .
        /// </summary>
        protected abstract Type DoGetPropertyType();
        #endregion


        #region Virtual functions
        //================================================================================
        protected virtual object DoGetService(Type serviceType)
        {
            // Default offers no extra services; IServiceProvider.GetService answers requests for
            // IPropertyDefaultValue before falling back here, so overrides need not handle that
            // type.
            return null;
        }

        /// <summary>
        /// Hook for normalising an incoming value before SetPropertyWithoutCommand compares it with
        /// the current value; that caller passes the invariant culture. The default returns the
        /// value unchanged.
        /// </summary>
        protected virtual object DoPreProcessValue(object value, CultureInfo cultureInfo)
        {
            return value;
        }

        protected void OnPropertyChanged()
        {
            PropertyAdapterUpdateEventArgs args = new PropertyAdapterUpdateEventArgs(PropertyChangedReason.ContentChanged, true, false);

            // The container is told first; for GenericPropertyContainer this re-raises its
            // ObjectChanged event with the container as sender and these same arguments.
            m_Container.OnPropertyChanged(this, args);

            // Adapter-level subscribers are optional; with none attached, the container
            // notification is the only one raised.
            if (m_PropertyChanged != null)
            {
                m_PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Backs IPropertyDefaultValue.IsDefaultValue: unless a derived class overrides this, no
        /// value is ever reported as the default.
        /// </summary>
        protected virtual bool DoGetIsDefaultValue()
        {
            return false;
        }

        #endregion

        #region Functions
        //================================================================================

        #region IPropertyAdapter members
        #region IPropertyAdapter Property PropertyValue [get/set]
		//================================================================================
		object IPropertyAdapter.PropertyValue
        {
            get
            {
                return DoGetValue();
            }
            set
            {
                // Reads the current value through the interface getter, which is DoGetValue, so
                // the comparison sees exactly what readers of PropertyValue see.
                object oldValue = ((IPropertyAdapter)this).PropertyValue;
                // Change test: null against null counts as unchanged, null against a non-null
                // value counts as changed, otherwise the new value's Equals decides. For example,
                // assigning a boxed 5 over a boxed 5 does nothing, while assigning null over "abc"
                // issues the command.
                if ((value != null) ? (!value.Equals(oldValue)) : (oldValue != null))
                {
                    // Only a real change creates and executes a command; re-assigning the current
                    // value creates none.
                    SetPropertyWithCommand(value);
                }
            }
        }
        #endregion

        #region IPropertyAdapter Methods
        //================================================================================
        void IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            // Bypasses the command processor; SetPropertyWithoutCommand still applies the change
            // test and raises notification.
            SetPropertyWithoutCommand( value );
        }
        #endregion

        #region IPropertyAdapter Property TypeConverter [get]
        //================================================================================
        TypeConverter IPropertyAdapter.TypeConverter
        {
            get { return DoGetTypeConverter(); }
        }
        #endregion

        #region IPropertyAdapter Property TypeEditor [get]
        //================================================================================
        object IPropertyAdapter.TypeEditor
        {
            get { return DoGetTypeEditor(); }
        }
        #endregion

        #region IPropertyAdapter Property ReadOnly [get]
        //================================================================================
        bool IPropertyAdapter.ReadOnly
        {
            get { return DoGetReadOnly(); }
        }
        #endregion

        #region IPropertyAdapter Property Browsable [get]
        //================================================================================
        bool IPropertyAdapter.Browsable
        {
            get { return DoGetBrowsable(); }
        }
        #endregion

        #region IPropertyAdapter Property Enable [get]
        //================================================================================
        bool IPropertyAdapter.Enable
        {
            get { return DoGetEnable(); }
        }
        #endregion

        #region IPropertyAdapter Property Name
        //================================================================================
        string IPropertyAdapter.PropertyName
        {
            get { return DoGetName(); }
        }
        #endregion

        #region IPropertyAdapter Property PropertyOwner [get]
        //================================================================================
        object IPropertyAdapter.PropertyOwner
        {
            get { return DoGetOwner(); }
        }
        #endregion

        #region IPropertyAdapter Event PropertyChanged
        //================================================================================
        /// <summary>
        /// This event is available for all clients using an IPropertyAdapter. It will be raised in any case the property changed occurs.
        /// </summary>
        event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
        {
            add
            {
                m_PropertyChanged += value;
            }

            remove
            {
                m_PropertyChanged -= value;
            }
        }
        #endregion

        #region IPropertyAdapter Property PropertyType [get]
        //================================================================================
        Type IPropertyAdapter.PropertyType
        {
            get
            {
                return DoGetPropertyType();
            }
        }
        #endregion
        #endregion

        #region IPropertyDefaultValue members
        //================================================================================
        bool IPropertyDefaultValue.IsDefaultValue
        {
            get
            {
                return DoGetIsDefaultValue();
            }
        }
        #endregion

        #region IServiceProvider members
        //================================================================================
        object IServiceProvider.GetService(Type serviceType)
        {
            // This class implements IPropertyDefaultValue itself, so that request is answered here
            // and never reaches DoGetService.
            if (typeof(IPropertyDefaultValue) == serviceType)
            {
                return this;
            }
            return DoGetService(serviceType);
        }
        #endregion

		#endregion


        #region Private Helpers
        //================================================================================
        private void SetPropertyWithCommand(object value)
        {
            // The command is created by its ID; this adapter and the new value go into its
            // arguments and the owner object into CommandObjects.
            ICommand command = m_CommandProcessor.CreateCommand("Common.SetProperty");

            // Target and working context are not bound to this adapter; choosing them is left to
            // the command processor.
            command.CommandTarget = null;
            command.WorkingContext = null;
            command.Arguments = new PEPropertySetValueCmdArgsCollection(this, value);
            command.CommandObjects = new List<object>(new object[] { DoGetOwner() });

            m_CommandProcessor.Execute(command);

            // NotHandled is accepted just like Handled, so a set command that no target processed
            // returns without error; any other return code raises InvalidOperationException after
            // Execute has already run.
            if ((command.CommandResult.ReturnCode != CommandReturnCodes.Handled) &&
                (command.CommandResult.ReturnCode != CommandReturnCodes.NotHandled))
            {
                throw new InvalidOperationException("Error executing Common.SetProperty");
            }
        }

        /// <summary>
        /// Direct write path: the incoming value is first passed through DoPreProcessValue with the
        /// invariant culture, and that processed value is what gets compared with DoGetValue using
        /// the same null-aware test as the PropertyValue setter.
        /// </summary>
        private void SetPropertyWithoutCommand(object value)
        {
            object newValue = DoPreProcessValue(value, CultureInfo.InvariantCulture);

            object oldValue = DoGetValue();
            if ((newValue != null) ? (!newValue.Equals(oldValue)) : (oldValue != null))
            {
                DoSetValue(value);
                // Notification follows the write, so listeners that read the value see the new
                // one; nothing is raised when the write is skipped or when DoSetValue throws.
                OnPropertyChanged();
            }
        }
		#endregion
    }
}
