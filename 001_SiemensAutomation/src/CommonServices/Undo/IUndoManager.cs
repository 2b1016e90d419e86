using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	/// <summary>
	/// Units added here join the current undo level; event order is Executing, DataChangesExecuted,
	/// Executed.
	/// </summary>
	[PublicUse]
	public interface IUndoManager
	{
		/// <summary>
		/// Registers an undo unit at the CURRENT! undo level. 
		/// Returned bool value should not be used! It is only for internal purposes of the UndoManager 
		/// (eg. when disable/enable mechanism of undo manager is on)
		/// </summary>
        bool Add(IUndoUnit undoUnit);

        /// <summary>
        /// Should be checked to determine, whether model changes are allowed or not.
        /// </summary>
        bool ModelChangesAllowed { get; }

		/// <summary>
		/// Tells handlers which step of an undo action is running, None when idle.
		/// </summary>
		UndoActionPhase UndoActionPhase { get; }
		
		/// <summary>
		/// Event raised after the undo action has been requested and checked whether it can be performed. 
		/// Method should be called at the beginnning of undo unit's Do() method.
		/// </summary>
        event UndoEventHandler Executing;

		/// <summary>
		/// Event raised after the undo action navigated the UI
		/// </summary>
        event UndoEventHandler DataChangesExecuted;

		/// <summary>
		/// Event raised after all data changes are executed and redrawing is done
		/// </summary>
        event UndoEventHandler Executed;
    }
}
