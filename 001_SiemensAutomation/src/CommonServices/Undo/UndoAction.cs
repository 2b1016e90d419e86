/*
 * Undo direction values, where Undef is the first and default (zero) value.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Undo
{
	[PublicUse]
	public enum UndoAction
	{
		Undef,
		Undo,
		Redo
	}
}
