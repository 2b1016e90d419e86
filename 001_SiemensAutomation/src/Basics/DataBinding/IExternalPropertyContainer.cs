namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The External Property Container is an interface used by the IPropertyContainerMerger.
	/// </summary>
	[PublicImplements]
	public interface IExternalPropertyContainer
	{
		/// <summary>
		/// Gets the IPropertyAdapter for the specific propertyName.
		/// </summary>
		IPropertyAdapter this[string name]{ get; }
	}
}
