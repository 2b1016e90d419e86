/*
 * A started background process offers three ways to run a command: Create followed by Execute,
 * BeginExecute paired with EndExecute, or ExecuteSync. It also reports its state and id and shuts
 * down with or without a timeout.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle {
    [Private]
    public interface IBackgroundProcess {

        BackgroundProcessState State {get;}
        IBackgroundJob Create(ICommand command);
        void Execute(IBackgroundJob job);
        IBackgroundJobAsyncResult BeginExecute (ICommand command);
        CommandResult EndExecute (IBackgroundJobAsyncResult result);
    
        CommandResult ExecuteSync(ICommand command);

        void ShutDown();
        void ShutDown(int timeout);
        
        void RegisterForErrorCallback(BackgroundProcessErrorCallback callback);
        void UnregisterForErrorCallback();
        
        int BackgroundId {get;}
    }
}
