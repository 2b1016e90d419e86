namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using System.Collections.Generic;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IPropertyContainerForwarder forwards the IPropertyAdapters of another container.
	/// <seealso cref="IPropertyContainerMerger">IPropertyContainerMerger</seealso>
	/// <seealso cref="IPropertyContainer">IPropertyContainer</seealso>
	/// <seealso cref="IPropertyContainerExtender">IPropertyContainerExtender</seealso>
	/// </summary>
	[PublicImplements]
	public interface IPropertyContainerForwarder
	{
		/// <summary>
		/// Gets the IPropertyAdapter for the specific property name.
		/// </summary>
		IPropertyAdapter this[string name] { get; }

		/// <summary>
		/// Gets all PropertyNames contained in this container.
		/// </summary>
		IList<string> Properties { get; }

		/// <summary>
		/// The event is raise if the object type is changed.
		/// </summary>
		event EventHandler ObjectChanged;
	}
}
