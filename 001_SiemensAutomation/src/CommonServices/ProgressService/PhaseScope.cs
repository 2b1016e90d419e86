/*
 * Tracks one phase of a cascade, which holds at most one progress or cascade as its child at a
 * time. A child update is scaled from the child's steps to the phase's steps and the child's texts
 * are copied into the phase. With the NotifyParent behaviour the change is passed on to the
 * cascade, which turns it into its own step.
 */
using System;
using Siemens.Automation.CommonServices.ProgressService.Logging;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// One phase of a cascaded progress; it holds at most one progress or cascade whose done part
    /// becomes the done part of the phase.
    /// </summary>
    internal sealed class PhaseScope : ScopeBase, IPhaseScope
    {
        private readonly int m_Percentage;

        public PhaseScope(IScope parent, int percentage, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour = DisposeBehaviour.Default)
            : base(parent, data, updateBehaviour, disposeBehaviour)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            m_Percentage = percentage;
            ProgressLogging.Instance.NewPhaseScope(percentage, data, updateBehaviour, disposeBehaviour);
        }

        /// <summary>
        /// The share of the cascade that this phase takes, in percent.
        /// </summary>
        public int Percentage
        {
            get { return m_Percentage; }
        }

        public ICascadeScope CreateCascade(ProgressData data, DisposeBehaviour disposeBehaviour)
        {
            // Runs first, so a refused child leaves the current child in place.
            this.ThrowIfActiveChild();

            var cascade = new CascadeScope(this, data, UpdateBehaviour, disposeBehaviour);
            this.ChildScope = cascade;
            return cascade;
        }

        public IProgressScope CreateProgress(ProgressData data, DisposeBehaviour disposeBehaviour)
        {
            this.ThrowIfActiveChild();

            var progress = new ProgressScope(this, data, UpdateBehaviour, disposeBehaviour);
            this.ChildScope = progress;
            // Started only after it is the child, so a change it reports at start is handled by
            // this phase.
            progress.Start();
            return progress;
        }

        public override void NotifyChildDataChanged(IScope changeOriginator)
        {
            var child = this.ChildScope;
            if (child == null)
            {
                return;
            }

            var childData = child.Data;
            // A child at 3 of 4 steps puts a phase of 100 steps at 300 / 4 = 75. The product is
            // taken as long so that large step counts don't overflow; a child with no steps gives
            // 0.
            UpdateStep(childData.Steps > 0 ? (int)((long)childData.Step * this.Data.Steps / childData.Steps) : 0);
            this.Data.Text = childData.Text;
            this.Data.DetailedText = childData.DetailedText;

            if (UpdateBehaviour == UpdateBehaviour.NotifyParent)
            {
                Parent.NotifyChildDataChanged(changeOriginator);
            }
        }
    }
}
