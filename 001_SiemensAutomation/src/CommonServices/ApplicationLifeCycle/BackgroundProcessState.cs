/*
 * States reported by IBackgroundProcess.State and IBackgroundJobAsyncResult.ProcessState;
 * QueueOverflow, Dead and Exited are distinct values.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public enum BackgroundProcessState {

        NotRunning,
        Running,
        Idle,
        QueueOverflow,
        Dead,
        Exited
    }
}
