namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The IAutoCompletionSelectedSolution lets one set the solution which was selected in the autocompletion.
	/// </summary>
	[PublicImplements]
	public interface IAutoCompletionSelectedSolution
	{
		/// <summary>
		/// Sets the selected solution in the sender.
		/// </summary>
		/// <param name="value">the selected solution.</param>
		void SetSolution(object value);
	}
}
