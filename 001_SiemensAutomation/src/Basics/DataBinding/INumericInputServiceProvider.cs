namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Provides the range and step of numeric inputs.
	/// </summary>
	[PublicImplements]
	public interface INumericInputServiceProvider
	{
		/// <summary>
		/// Gets the maximum value.
		/// </summary>
		decimal Maximum { get; }

		/// <summary>
		/// Gets the minimum value.
		/// </summary>
		decimal Minimum { get; }

		/// <summary>
		/// Gets the increment.
		/// </summary>
		decimal Increment { get; }
	}
}
