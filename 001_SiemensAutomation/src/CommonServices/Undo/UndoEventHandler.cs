/*
 * Public delegate carrying UndoEventArgs, used by the Executing, DataChangesExecuted and Executed
 * events of IUndoManager.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	[PublicUse]
	public delegate void UndoEventHandler(object sender, UndoEventArgs e);
}
