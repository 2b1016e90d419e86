namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using System.Collections.Generic;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IPropertyContainer holds a collection of IPropertyAdapters. The Index operator
	/// return a property adapter for a specific property name. IPropertyContainerExtender
	/// extends the container or replaces it.
	/// <seealso cref="IPropertyContainerMerger">IPropertyContainerMerger</seealso>
	/// <seealso cref="IPropertyContainer">IPropertyContainer</seealso>
	/// <seealso cref="IPropertyContainerForwarder">IPropertyContainerForwarder</seealso>
	/// <seealso cref="IPropertyContainerExtender">IPropertyContainerExtender</seealso>
	/// </summary>
	[PublicImplements]
	public interface IPropertyContainer
	{
		/// <summary>
		/// Gets the IPropertyAdapter according the the specific property name.
		/// </summary>
		IPropertyAdapter this[string name] { get; }		

		/// <summary>
		/// Gets all property names that's available in the IPropertyContainer.
		/// </summary>
		IList<string> Properties { get; }

		/// <summary>
		/// The event is raise if the object type is changed.
		/// </summary>
		event EventHandler ObjectChanged;
	}
}
