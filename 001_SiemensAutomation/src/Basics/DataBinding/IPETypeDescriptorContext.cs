namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using System.ComponentModel;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IPETypeDescriptorContext extends ITypeDescriptorContext.
	/// </summary>
	[PublicImplements]
	public interface IPETypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
	{
		/// <summary>
		/// Gets the IPropertyContainer of the object.
		/// </summary>
		IPropertyContainer PropertyContainer { get; }

		/// <summary>
		/// Gets the current IPropertyAdapter of the object.
		/// </summary>
        IPropertyAdapter PropertyAdapter { get; }
	}
}
