namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Provides formatting information for numeric inputs.
	/// </summary>
	[PublicImplements]
	public interface INumericFormatServiceProvider
	{
		/// <summary>
		/// Gets the type of the numeric input.
		/// </summary>
		InputType InputType { get; }

		/// <summary>
		/// Gets the number of decimal places.
		/// </summary>
		int DecimalPlaces { get; }
	}
}
