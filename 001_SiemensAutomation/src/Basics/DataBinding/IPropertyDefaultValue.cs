namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Indicates whether a property holds its default value.
	/// </summary>
	[PublicImplements]
	public interface IPropertyDefaultValue
	{
		/// <summary>
		/// Gets if the property value is the default value.
		/// </summary>
		bool IsDefaultValue { get; }
	}
}
