/*
 * Tracks import progress as a percentage and forwards it to an IProgress as an integer step. Work
 * can be split by opening one sublevel that owns a fixed share of this level. While the sublevel
 * is open, this level's value is computed from the sublevel's value scaled into that share, and
 * direct updates are refused. Close finishes any open sublevel and then reports 100.
 */
using System;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// A progress level for implementing the IHmiImportProgress and IHmiImportProgressInternal interfaces.
    /// This class only allows one sublevel per level.
    /// </summary>
    internal class HmiImportProgress : IHmiImportProgressInternal, IHmiImportProgress
    {
        private readonly IProgress m_Progress;
        /// <summary>
        /// Last percentage reached on this level. Update only raises it, but CalculateProgress
        /// overwrites it while a sublevel is open.
        /// </summary>
        private double m_CurrentProgress;
        private SubLevel m_SubLevel;

        public HmiImportProgress(IProgress progress)
        {
            m_Progress = progress;
        }

        #region Implementation of IHmiImportProgressInternal

        void IHmiImportProgressInternal.Update(int newProgress)
        {
            if (m_SubLevel != null)
            {
                throw new InvalidOperationException("It is not possible to call Update on a HMI progress level that contains a sublevel!");
            }

            // Values below 0, above 100 or not above the current value are ignored, so progress
            // never moves backwards; at 30, for example, Update(30) and Update(20) report nothing.
            if (newProgress < 0) return;
            if (newProgress <= m_CurrentProgress) return;
            if (newProgress > 100) return;

            m_CurrentProgress = newProgress;
            ((IHmiImportProgress) this).Update();
        }

        IHmiImportProgressInternal IHmiImportProgressInternal.OpenSubLevel(int progressForSubLevel)
        {
            if (m_SubLevel != null)
            {
                throw new InvalidOperationException("It is not possible to open more than one HMI progress sublevel on the same level!");
            }

            // Records the percentage already reached, so the sublevel's share is added on top of
            // it.
            m_SubLevel = new SubLevel
            {
                ProgressSubLevel = new HmiImportProgressSubLevel( this ),
                ProgressInParentLevel = progressForSubLevel,
                StartProgressInParentLevel = m_CurrentProgress
            };

            return m_SubLevel.ProgressSubLevel;
        }

        void IHmiImportProgressInternal.CloseSubLevel()
        {
            if (m_SubLevel == null)
            {
                throw new InvalidOperationException("There is no HMI progress sublevel to close!");
            }

            // Close the sublevel first to ensure the sublevel is at 100%.
            m_SubLevel.ProgressSubLevel.Close();
            m_SubLevel = null;
        }

        void IHmiImportProgressInternal.Close()
        {
            if (m_SubLevel != null)
            {
                ((IHmiImportProgressInternal)this).CloseSubLevel();
            }

            ((IHmiImportProgressInternal)this).Update( 100 );
        }

        double IHmiImportProgressInternal.CurrentProgress
        {
            get
            {
                return CalculateProgress();
            }
        }
        
        IHmiImportProgressInternal IHmiImportProgressInternal.ParentProgressLevel
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Implementation of IHmiImportProgress

        void IHmiImportProgress.Update()
        {
            if (m_Progress == null) return;
            // Convert.ToInt32 rounds to the nearest integer with halves going to even, so 42.5 is
            // reported as 42.
            m_Progress.Update(new UpdateParameters { Step = Convert.ToInt32(((IHmiImportProgressInternal)this).CurrentProgress) });
        }

        #endregion

        private double CalculateProgress()
        {
            if (m_SubLevel != null)
            {
                // Scales the sublevel's 0 to 100 into its share: with start 20 and share 50, a
                // sublevel at 40 gives 40 / 100 * 50 + 20 = 40.
                m_CurrentProgress = ( m_SubLevel.ProgressSubLevel.CurrentProgress / 100.0 ) * m_SubLevel.ProgressInParentLevel + m_SubLevel.StartProgressInParentLevel;
            }
            return m_CurrentProgress;
        }
    }
}
