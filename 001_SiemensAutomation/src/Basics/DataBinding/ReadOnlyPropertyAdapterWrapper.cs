using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// <see cref="IPropertyAdapter"/> implementation that wraps an existing <see cref="IPropertyAdapter"/> object and forces the <see cref="ReadOnly"/> property to <code>true</code>
	/// </summary>
	[PublicUse]
	public class ReadOnlyPropertyAdapterWrapper : IPropertyAdapter, IServiceProvider
	{
		private IPropertyAdapter m_WrappedPropertyAdapter;
		
		/// <summary>
		/// the wrapped original adapter
		/// </summary>
		public IPropertyAdapter WrappedPropertyAdapter { get { return m_WrappedPropertyAdapter; } private set { m_WrappedPropertyAdapter = value; } }


		/// <summary>
		/// create new <see cref="ReadOnlyPropertyAdapterWrapper"/> wrapping the <paramref name="wrappedPropertyAdapter"/>
		/// </summary>
		/// <param name="wrappedPropertyAdapter">the wrapped adapter object</param>
		public ReadOnlyPropertyAdapterWrapper(IPropertyAdapter wrappedPropertyAdapter)
		{
			// Every member dereferences the wrapped adapter without a further check, so a null is
			// rejected here once.
			if (wrappedPropertyAdapter == null) { throw new ArgumentNullException("wrappedPropertyAdapter"); }
			this.WrappedPropertyAdapter = wrappedPropertyAdapter;
		}


		/// <summary>
		/// The support class for the 'PropertyValue' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method returns the value of a a property.
		/// </remarks>
		public object PropertyValue
		{
			get { return this.WrappedPropertyAdapter.PropertyValue; }
			// The setter is passed straight through, so a caller that ignores ReadOnly can still
			// change the underlying value.
			set { this.WrappedPropertyAdapter.PropertyValue = value; }
		}


		/// <summary>
		/// Sets a new property value but does not fire an event
		/// </summary>
		/// <param name="value">value to be set</param>
		public void SetValueWithoutCommand(object value)
		{
			this.WrappedPropertyAdapter.SetValueWithoutCommand(value);
		}


		/// <summary>
		/// The support class for the 'TypeConverter' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method queries a type converter for this property.
		/// </remarks>
		public System.ComponentModel.TypeConverter TypeConverter
		{
			get { return this.WrappedPropertyAdapter.TypeConverter; }
		}


		/// <summary>
		/// The support class for the 'TypeEditor' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method queries a type editor for this property.
		/// </remarks>
		public object TypeEditor
		{
			get { return this.WrappedPropertyAdapter.TypeEditor; }
		}


		/// <summary>
		/// The support class for the 'PropertyChanged' event of type 'IPropertyAdapter'.
		/// </summary>
		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
		{
			// Handlers are attached to the wrapped adapter itself, so the sender they receive is
			// whatever that adapter passes, not this wrapper.
			add { this.WrappedPropertyAdapter.PropertyChanged += value; }
			remove { this.WrappedPropertyAdapter.PropertyChanged -= value; }
		}


		/// <summary>
		/// The support class for the 'ReadOnly' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method always returns true, the value of the property can not be changed.
		/// </remarks>
		public bool ReadOnly
		{
			// Only this flag is overridden. Every other member, including the setter of
			// PropertyValue and SetValueWithoutCommand, still reaches the wrapped adapter
			// unchanged, so read-only here is advisory to consumers that check this flag.
			get { return true; } 
		}


		/// <summary>
		/// The support class for the 'Browsable' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method returns true if this property is a browsable property.
		/// </remarks>
		public bool Browsable
		{
			get { return this.WrappedPropertyAdapter.Browsable; }
		}


		/// <summary>
		/// The support class for the 'Enable' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method returns true if this property is visible and not read-only.
		/// </remarks>
		public bool Enable
		{
			// Enable comes from the wrapped adapter as is, so it can report true even though
			// ReadOnly here is always true.
			get { return this.WrappedPropertyAdapter.Enable; }
		}


		/// <summary>
		/// The support class for the 'PropertyName' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method returns the name of the property.
		/// </remarks>
		public string PropertyName
		{
			get { return this.WrappedPropertyAdapter.PropertyName; }
		}


		/// <summary>
		/// The support class for the 'PropertyOwner' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method returns the object that owns the property.
		/// </remarks>
		public object PropertyOwner
		{
			get { return this.WrappedPropertyAdapter.PropertyOwner; }
		}


		/// <summary>
		/// The support class for the 'PropertyType' event of type 'IPropertyAdapter'.
		/// </summary>
		/// <remarks>
		/// This method returns the type of the property.
		/// </remarks>
		public System.Type PropertyType
		{
			get { return this.WrappedPropertyAdapter.PropertyType; }
		}


		/// <summary>
		/// IServiceProvider
		/// </summary>
		/// <remarks>this method is optional an may throw NotSupportedException</remarks>
		public object GetService(Type serviceType)
		{
			// The service request is not intercepted, so a service returned by the wrapped adapter
			// can expose it without the read-only view.
			return this.WrappedPropertyAdapter.GetService(serviceType);
		}
	}
}
