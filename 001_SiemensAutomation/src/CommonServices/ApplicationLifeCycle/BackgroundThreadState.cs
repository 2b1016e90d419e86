/*
 * Thread states numbered in sequence from Unstarted 0 to Aborted 8; these numbers differ from the
 * bit flags of System.Threading.ThreadState, so converting between the two needs a mapping, not a
 * cast.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    /// <summary>
    /// Wrapper for System.Threading.ThreadState
    /// </summary>
    [Private]
    public enum BackgroundThreadState {
        Unstarted = 0,
        Running = 1,
        StopRequested = 2,
        Stopped = 3,
        SuspendRequested = 4,
        Suspended = 5,
        WaitSleepJoin = 6,
        AbortRequested = 7,
        Aborted = 8
    }
}
