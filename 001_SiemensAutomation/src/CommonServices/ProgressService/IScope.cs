/*
 * Models a running progress as a tree of scopes. A cascade creates phases, each with a percentage.
 * A phase or a progress scope can create a nested cascade or progress. Each scope knows its parent
 * and its child, has an update behaviour and a dispose behaviour, and notifies its parent when it
 * is disposed or its data changes.
 */
using System;

namespace Siemens.Automation.CommonServices.ProgressService
{
    internal enum DisposeBehaviour
    {
        Default = 0,
        DisposesParent = 1,
    }

    internal enum UpdateBehaviour
    {
        Nop = 0,
        NotifyParent = 1,
    }

    internal interface IScope : IDisposable
    {
        IScope Parent { get; }
        IScope ChildScope { get; }
        UpdateBehaviour UpdateBehaviour { get; }
        DisposeBehaviour DisposeBehaviour { get; }
        ProgressData Data { get; }
        bool IsCancelRequested { get; }
        bool IsDisposed { get; }
        /// <summary>
        /// These are calls from child to parent. changeOriginator identifies the scope whose data
        /// changed, which may lie deeper than the direct child.
        /// </summary>
        void NotifyChildDisposed();
        void NotifyChildDataChanged(IScope changeOriginator);
    }

    /// <summary>
    /// Also implements the public ICascadedProgress, so it can be handed out as one. IProgressScope
    /// does the same with IProgress.
    /// </summary>
    internal interface ICascadeScope : IScope, ICascadedProgress
    {
        /// <summary>
        /// Leaving out disposeBehaviour passes Default (0).
        /// </summary>
        IPhaseScope CreatePhase(int percentage, ProgressData data, DisposeBehaviour disposeBehaviour = DisposeBehaviour.Default);
        int PercentageUsed { get; }
    }

    internal interface IPhaseScope : IScope
    {
        int Percentage { get; }
        ICascadeScope CreateCascade(ProgressData data, DisposeBehaviour disposeBehaviour);
        IProgressScope CreateProgress(ProgressData data, DisposeBehaviour disposeBehaviour);
    }

    internal interface IProgressScope : IScope, IProgress
    {
        ICascadeScope CreateCascade(ProgressData data, DisposeBehaviour disposeBehaviour);
        IProgressScope CreateProgress(ProgressData data, DisposeBehaviour disposeBehaviour);
    }
}
