/*
 * Undo modes for a target, numbered 0 to 3 with IgnoreUndo first.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    [PublicUse]
    public enum TargetUndoBehavior {
        IgnoreUndo = 0,
        CanUndo = 1,
        BreakUndo = 2,
        BreakUndoSilently = 3,
    }
}
