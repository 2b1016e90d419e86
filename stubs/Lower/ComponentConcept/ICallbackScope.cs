// Stand-in for the host's Siemens.Automation.ComponentConcept.ICallbackScope: the lifetime scope
// of a component that runs callbacks only while the component is alive.
using System;

namespace Siemens.Automation.ComponentConcept
{
    /// <summary>A scope that runs a callback only while its owner is alive.</summary>
    public interface ICallbackScope
    {
        /// <summary>Runs the action with the given synchronization if the scope is alive.</summary>
        void ExecuteIfAlive(CallbackSynchronization synchronization, Action action);

        /// <summary>Runs the action as part of the job with the given synchronization if the scope is alive.</summary>
        void ExecuteIfAlive(CallbackSynchronization synchronization, Action action, int jobId);
    }
}
