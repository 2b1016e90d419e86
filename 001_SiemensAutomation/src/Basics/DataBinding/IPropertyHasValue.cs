namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Indicates whether a property has a value.
	/// </summary>
	[PublicImplements]
	public interface IPropertyHasValue
	{
		/// <summary>
		/// Gets if the property has a value.
		/// </summary>
		bool HasValue { get; }
	}
}
