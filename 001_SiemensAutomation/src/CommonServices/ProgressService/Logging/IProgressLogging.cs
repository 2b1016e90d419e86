/*
 * Logging hooks for the progress scopes. There is one entry for creating each kind of scope with
 * its behaviours, one for an update and one for a percentage change, plus disposal by scope type,
 * free debug text and a Timestamp string.
 */
using System;

namespace Siemens.Automation.CommonServices.ProgressService.Logging
{
    internal interface IProgressLogging
    {
        void NewCascadeScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour);
        void NewPhaseScope(int percentage, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour);
        void NewProgressScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour);
        void ProgressScopeUpdate(UpdateParameters parameters);
        void UpdateProgressPercentage(int percentage);
        void DisposeScopeBase(Type scopeBaseType);
        void DebugOutput(string message);
        string Timestamp { get; }
    }
}
