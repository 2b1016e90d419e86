/*
 * States reported by IBackgroundJob.State and IBackgroundJobAsyncResult.State, from waiting
 * through executing to executed, cancelled or error.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public enum BackgroundJobState {

        WaitForExecution,
        Executing,
        Executed,
        Cancelled,
        CancellationPending,
        Error
    }
}
