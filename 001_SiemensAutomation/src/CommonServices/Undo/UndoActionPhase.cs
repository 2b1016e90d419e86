using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	/// <summary>
	/// Phases run in declared order; None means idle.
	/// </summary>
	[PublicUse]
	public enum UndoActionPhase
	{
		/// <summary>No undo action is ongoing at the moment.</summary>
		None,

		/// <summary>
		/// Indicates that the current undo action has been requested and checked whether it can 
		/// be performed now and no data changes have been executed yet.
		/// </summary>
		Executing,

		/// <summary>Data changes navigation is executed without commit, no UI navigation has happened yet.</summary>
		NavigatingAfterExecution
	}
}
