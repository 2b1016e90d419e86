/*
 * Exposes one property of an arbitrary object as a property adapter by delegating value access,
 * type, converter, editor, read-only and browsable state to the object's component-model
 * PropertyDescriptor. The container supplies the owner and the working context. The descriptor is
 * resolved once in the constructor, which fails if the name is unknown. While the adapter has
 * listeners, change notification uses the descriptor's value-changed mechanism.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using System;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public class PropertyDescriptor2PropertyAdapter : PropertyAdapterBase
	{
		private PropertyDescriptorPropertyContainer m_PropertyContainer;
		private PropertyDescriptor m_PropertyDescriptor;

		public PropertyDescriptor2PropertyAdapter(PropertyDescriptorPropertyContainer propertyContainer, string propertyName)
			: base(propertyName)
		{
			if (propertyContainer == null) {
				throw new ArgumentNullException("propertyContainer");
			}
			if (string.IsNullOrEmpty(propertyName)) {
				throw new ArgumentNullException("propertyName");
			}

			m_PropertyContainer = propertyContainer;
			// Resolved once and kept, so every later call uses this same descriptor.
			m_PropertyDescriptor = propertyContainer.GetPropertyDescriptor(propertyName);
			if (m_PropertyDescriptor == null) {
				throw new InvalidOperationException("No property descriptor available for property '" + propertyName + "'.");
			}
		}

		protected override object DoGetPropertyValue()
		{
			return m_PropertyDescriptor.GetValue(PropertyOwner);
		}

		protected override void DoSetPropertyValue(object value)
		{
			m_PropertyDescriptor.SetValue(PropertyOwner, value);
		}

		protected override Type DoGetPropertyType()
		{
			return m_PropertyDescriptor.PropertyType;
		}

		protected override object DoGetPropertyOwner()
		{
			return m_PropertyContainer.PropertyOwner;
		}

		protected override IWorkingContext DoGetWorkingContext()
		{
			return m_PropertyContainer.WorkingContext;
		}

		protected override TypeConverter DoGetTypeConverter()
		{
			return m_PropertyDescriptor.Converter;
		}

		protected override object DoGetTypeEditor()
		{
			return m_PropertyDescriptor.GetEditor(typeof(object));
		}

		protected override bool DoGetReadOnly()
		{
			return m_PropertyDescriptor.IsReadOnly;
		}

		protected override bool DoGetBrowsable()
		{
			return m_PropertyDescriptor.IsBrowsable;
		}

		protected override bool DoGetIsDefaultValue()
		{
			// The default is the DefaultValueAttribute value if present, otherwise a new instance
			// of a value type, otherwise null. For example, an int property without the attribute
			// and a current value of 0 compares 0 with 0 and counts as default. A reference-type
			// property without the attribute is default only when it is null.
			DefaultValueAttribute defaultValue = m_PropertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
			object value = null;
			if (defaultValue != null) {
				value = defaultValue.Value;
			}
			// create default value for value types
			else if (m_PropertyDescriptor.PropertyType.IsValueType) {
				value = Activator.CreateInstance(m_PropertyDescriptor.PropertyType, null);
			}

			object currentValue = DoGetPropertyValue();
			if (currentValue == null) {
				return (value == null);
			}

			return (currentValue.Equals(value));
		}

		protected override bool DoGetService(Type serviceType, out object service)
		{
			// A request for IPropertyContainer returns the container that created this adapter.
			if (serviceType == typeof(IPropertyContainer)) {
				service = m_PropertyContainer;
				return true;
			}

			// When the owner is a service provider it answers first; a null answer falls back
			// to the base defaults.
			IServiceProvider serviceProvider = PropertyOwner as IServiceProvider;
			if (serviceProvider != null) {
				service = serviceProvider.GetService(serviceType);
				if (service != null) {
					return true;
				}
			}

			return base.DoGetService(serviceType, out service);
		}

		protected override void DoFirstPropertyChangedListenerAdded()
		{
			// Hooks the descriptor's value-changed notification for the owner. The removal below
			// passes an equal delegate, so it detaches this same handler.
			m_PropertyDescriptor.AddValueChanged(PropertyOwner, new EventHandler(HandlePropertyChanged));
		}

		protected override void DoLastPropertyChangedListenerRemoved()
		{
			m_PropertyDescriptor.RemoveValueChanged(PropertyOwner, new EventHandler(HandlePropertyChanged));
		}

		private void HandlePropertyChanged(object sender, EventArgs args)
		{
			// Only the full-refresh notification is raised, without a control-state update.
			OnPropertyChanged(null, false, PropertyChangedReason.All);
		}

	}
}
