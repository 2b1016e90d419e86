using System;
using System.ComponentModel;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
	/// <summary>
	/// The IPropertyAdapter interface is the heart of this framework. An IPropertyProvider,
	/// where the IPropertyAdapter is located in, must implement the IServiceProvider interface
	/// to return a IPropertyAdapter for an ITypeDescriptorContext.
	/// </summary>
	[PublicImplements]
	public interface IPropertyAdapter : IServiceProvider
	{
		/// <summary>
		/// Gets and sets the actual PropertyValue.
		/// </summary>
		object PropertyValue { get; set; }

		/// <summary>
		/// Gets the TypeConverter, which is used as the underlaying TypeConverter for Property
		/// grid and this framework.
		/// </summary>
		TypeConverter TypeConverter { get; }

		/// <summary>
		/// Gets the optional Type Editor
		/// <remarks>If Type Editor establishes the still used DataBinding object like an IPropertyAdpter.
		/// </remarks>
		/// </summary>
		///
		object TypeEditor { get; }

		/// <summary>
		/// Gets the state if the property is read only, where the User isn't able to change the value.
		/// </summary>
		bool ReadOnly { get; }

		/// <summary>
		/// Gets the state if the property is browsable, where the user is able to see.
		/// Note: At this moment not all UI renderer implements this properity correctly.
		/// This should be fixed in future and then all implementing IPropertAdapter should 
		/// set this property correctly.
		/// </summary>
		bool Browsable { get; }

		/// <summary>
		/// Gets the state if the property is enabled or not. Property is enable, where the user 
		/// can change the property. Note: At the moment not all UI's implement this functionality
		/// completely.
		/// Note: At this moment not all UI renderer implements this property correctly.
		/// This should be fixed in future and then all implementing IPropertAdapter should 
		/// set this property correctly.
		/// </summary>
		bool Enable { get; }

		/// <summary>
		/// Gets the the Property name.
		/// </summary>
		string PropertyName { get; }

		/// <summary>
		/// Gets the the Property owner.
		/// </summary>
		object PropertyOwner { get; }

		/// <summary>
		/// Gets the Type of the Property.
		/// </summary>
		Type PropertyType { get; }

		/// <summary>
		/// Sets the value without calling the PropertyChanged event.
		/// </summary>
		void SetValueWithoutCommand(object value);

		/// <summary>
		/// The event is raised when the PropertyValue changes.
		/// </summary>
		event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
	}
}
