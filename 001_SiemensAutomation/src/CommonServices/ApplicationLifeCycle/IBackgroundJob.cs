/*
 * A job created by IBackgroundProcess.Create and run by Execute; it exposes its state and a
 * cancellation flag, accepts state-change and finished callbacks, and can be cancelled.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices.ApplicationLifeCycle;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public interface IBackgroundJob {
        BackgroundJobState State { get;}
        bool IsCancellationPending { get;}
        void RegisterForStateChange(BackgroundJobStateChangedCallBack caller);
        void RegisterForJobFinished(BackgroundJobFinishedCallBack caller);
        void Cancel();

    }
}
