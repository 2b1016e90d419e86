/*
 * Tracks a cascaded progress made of phases that run one after the other, each owning a share of
 * 100 percent. CreatePhase cuts the requested share to what is left, records where the phase
 * starts, and makes it the only child. When the phase reports a change, NotifyChildDataChanged
 * turns its done fraction into steps of the cascade and copies its texts up. When the phase is
 * disposed, the step moves to the end of all shares used so far.
 */
using System;
using Siemens.Automation.CommonServices.ProgressService.Logging;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// A progress made of phases that run one after the other, each taking a share (in percent) of
    /// the whole. The step of the cascade follows the phases: the shares of the finished phases
    /// plus the done part of the running one.
    /// </summary>
    internal sealed class CascadeScope : ScopeBase, ICascadeScope
    {
        /// <summary>
        /// The whole of a cascade in percent; the shares of all phases never add up to more than
        /// this.
        /// </summary>
        private const int c_FullPercentage = 100;

        private int m_PercentageUsed;
        /// <summary>
        /// Where the running phase begins, in percent of the whole.
        /// </summary>
        private int m_CurrentPhaseStart;

        public CascadeScope(IScope parent, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour = DisposeBehaviour.Default)
            : base(parent, data, updateBehaviour, disposeBehaviour)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            ProgressLogging.Instance.NewCascadeScope(data, updateBehaviour, disposeBehaviour);
        }

        /// <summary>
        /// The sum of the shares of the phases created so far.
        /// </summary>
        public int PercentageUsed
        {
            get { return m_PercentageUsed; }
        }

        public IPhaseScope CreatePhase(int percentage, ProgressData data, DisposeBehaviour disposeBehaviour = DisposeBehaviour.Default)
        {
            // Runs before any field changes, so a phase refused here leaves the used share and the
            // phase start as they were.
            this.ThrowIfActiveChild("A phase of this cascaded progress is still running");

            // Cuts the share to the range 0 to what is left: with 70 used, a request of 50 gets
            // 30; a negative request gets 0.
            percentage = Math.Max(0, Math.Min(percentage, c_FullPercentage - m_PercentageUsed));
            var phase = new PhaseScope(this, percentage, data, UpdateBehaviour, disposeBehaviour);
            // Must run before the share is added, so that it holds where this phase begins and not
            // where it ends.
            m_CurrentPhaseStart = m_PercentageUsed;
            m_PercentageUsed += percentage;
            this.ChildScope = phase;
            return phase;
        }

        public override void NotifyChildDataChanged(IScope changeOriginator)
        {
            var phase = this.ChildScope as IPhaseScope;
            if (phase == null)
            {
                return;
            }

            var phaseData = phase.Data;
            // A phase with no steps counts as not started, so there is no division by zero.
            double phaseDone = phaseData.Steps > 0 ? (double)phaseData.Step / phaseData.Steps : 0.0;
            // With the phase starting at 30, a share of 40 and the phase at 50 of 100 steps, this
            // gives (30 + 0.5 × 40) × 100 / 100 = 50 for a cascade of 100 steps.
            UpdateStep((int)((m_CurrentPhaseStart + phaseDone * phase.Percentage) * this.Data.Steps / c_FullPercentage));
            this.Data.Text = phaseData.Text;
            this.Data.DetailedText = phaseData.DetailedText;

            if (UpdateBehaviour == UpdateBehaviour.NotifyParent)
            {
                Parent.NotifyChildDataChanged(changeOriginator);
            }
        }

        public override void NotifyChildDisposed()
        {
            base.NotifyChildDisposed();
            // Moves to the end of the finished phase whatever step it reached: with 70 percent
            // used and 200 steps, the step becomes 140.
            UpdateStep(m_PercentageUsed * this.Data.Steps / c_FullPercentage);
        }

        IDisposable ICascadedProgress.ExecutePhase(ProgressPhase progressPhase)
        {
            // The clone keeps the caption and other settings of the cascade; the phase then counts
            // from 0 to 100.
            var data = this.Data.Clone();
            data.Text = progressPhase.Text;
            data.DetailedText = progressPhase.DetailedText;
            data.Step = 0;
            data.Steps = c_FullPercentage;

            var phase = CreatePhase(progressPhase.Percent, data);
            // Reports at once, so the texts of the phase show before its first update.
            NotifyChildDataChanged(phase);
            return phase;
        }
    }
}
