namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Defines an interface for listening on a selected solutions.
	/// </summary>
	[PublicImplements]
	public interface ISelectedSolutionListener
	{
		/// <summary>
		/// The method is called when a solution is selected.
		/// </summary>
		/// <param name="selectedSolutionInfo">The selected solution.</param>
		void OnSolutionSelected(SelectedSolutionInfo selectedSolutionInfo);
	}
}
