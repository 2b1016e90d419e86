namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Provides additional IPropertyAdapters for a browsable.
	/// </summary>
	[PublicImplements]
	public interface IPropertyContainerExtension
	{
		/// <summary>
		/// Gets the IPropertyAdapter with the given property name for the parent browsable.
		/// </summary>
		/// <param name="parentBrowsable">Browsable the adapter belongs to.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>The IPropertyAdapter for the property.</returns>
		IPropertyAdapter GetAdapter(IBrowsable parentBrowsable, string propertyName);
	}
}
