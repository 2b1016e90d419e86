namespace Siemens.Automation.Basics.DataBinding
{
	using System;
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Interface provides the first index of the solution to be preselected in the list.
	/// </summary>
	[PublicImplements]
	public interface IPreselectAutoCompletionSolution
	{
		/// <summary>
		/// Gets the preselected index.
		/// </summary>
		/// <returns>Returns the preselected index.</returns>
		int Index { get; }

		/// <summary>
		/// The event is raised when the preselected index changes.
		/// </summary>
		event EventHandler IndexChanged;
	}
}
