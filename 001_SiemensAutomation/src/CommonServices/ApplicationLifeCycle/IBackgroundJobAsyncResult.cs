/*
 * Handle returned by IBackgroundProcess.BeginExecute and passed back to EndExecute for the
 * CommandResult; it also exposes job and process state, Cancel and a settable Retry.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices.ApplicationLifeCycle;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public interface IBackgroundJobAsyncResult {
        void Cancel();
        int Retry { get;set;}
        BackgroundJobState State {get;}
        BackgroundProcessState ProcessState {get;}
    }
}
