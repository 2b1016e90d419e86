namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Represents a single solution shown in an autocompletion list.
	/// </summary>
	[PublicImplements]
	public interface IAutoCompleteSolution
	{
		/// <summary>
		/// Gets the solution value.
		/// </summary>
		object Solution { get; }

		/// <summary>
		/// Gets the data displayed for the solution.
		/// </summary>
		IPropertyContainer DisplayData { get; }

		/// <summary>
		/// Gets if the solution is an intermediate solution.
		/// </summary>
		bool IsIntermediate { get; }
	}
}
