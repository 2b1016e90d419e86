namespace Siemens.Automation.Basics.DataBinding
{
	using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// The AutoCompletionSolutionProvider is used to create a list of solutions shown on an autocompletion
	/// editing. AutoCompletionSolutionProvider is the list.
	/// </summary>
	[PublicImplements]
	public interface IAutoCompletionSolutionProvider 
	{
		/// <summary>
		/// Gets the number or list items.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets if the list can contain IntermediateSolutions.
		/// </summary>
		bool CanContainIntermediateSolution { get; }

		/// <summary>
		/// Gets the IAutoCompleteSolution for a specific index.
		/// </summary>
		IAutoCompleteSolution this[int index] { get; }

		/// <summary>
		/// Frees all resources of objects that have been used by the Solutions the list contains.
		/// </summary>
		void FreeResources();

		/// <summary>
		/// Listener for solution available event.
		/// </summary>
		event System.EventHandler SolutionsAvailable;

		/// <summary>
		/// Interface to Set Filter text from proxy
		/// </summary>
		/// <param name="filterInfo">Filter detail send by proxy</param>
		void SetFilter(AutoCompletionFilterInfo filterInfo);
	}
}
