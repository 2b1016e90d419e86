/*
 * The same modes as TargetUndoBehavior shifted up by one, with Dynamic at zero, so converting
 * between the two needs a mapping by name, not a cast.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    [PublicUse]
    public enum UndoBehavior {
        CanUndo = 2,
        IgnoreUndo = 1,
        BreakUndo = 3,
        BreakUndoSilently = 4,
        Dynamic = 0,
    }
}
