namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using System.Collections.Generic;
	using Siemens.Automation.ComponentContracts;
	
	/// <summary>
	/// The IPropertyContainerExtender extends the IPropertyContainer or replaces it.
	/// <seealso cref="IPropertyContainerMerger">IPropertyContainerMerger</seealso>
	/// <seealso cref="IPropertyContainer">IPropertyContainer</seealso>
	/// <seealso cref="IPropertyContainerForwarder">IPropertyContainerForwarder</seealso>
	/// </summary>
	[PublicImplements]
	public interface IPropertyContainerExtender
	{
		/// <summary>
		/// Index into the IPropertyAdapter.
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
