/*
 * Tracks progress for one nested level in a tree of import progress levels, as a value from 0 to
 * 100. A level either reports its own progress through Update or hands it to a single open
 * sublevel, whose 0–100 value is scaled into the share of this level's range set aside when that
 * sublevel was opened. Every change is pushed to the parent through its public Update. Close
 * drives the level to 100 and detaches it, after which every call throws.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
  internal class HmiImportProgressSubLevel : IHmiImportProgressInternal, IHmiImportProgress
  {
    /// <summary>
    /// Progress of this level, 0 to 100. It is also rewritten from the sublevel whenever
    /// CurrentProgress is read while one is open.
    /// </summary>
    private double m_CurrentProgress = 0.0;
    /// <summary>
    /// Becomes null only in Close, which is how CeckIsCLosed recognises a closed level.
    /// </summary>
    private IHmiImportProgressInternal m_Parent = null;
    private SubLevel m_SubLevel = null;

    public HmiImportProgressSubLevel(IHmiImportProgressInternal parent)
    {
      if (parent == null)
        throw new ArgumentNullException("parent");

      m_Parent = parent;
    }

    #region IHmiImportProgressInternal Members

    /// <summary>
    /// Values outside 0..100 or not above the current value are ignored, so progress only moves
    /// forward. For example, at 30, Update(20) does nothing, while Update(45) stores 45 and
    /// notifies the parent.
    /// </summary>
    void IHmiImportProgressInternal.Update(int newProgress)
    {
      CeckIsCLosed();
      if (m_SubLevel != null)
        throw new InvalidOperationException("It is not possible to call Update on a HMI progress level that contains a sublevel!");

      if (newProgress >= 0 && newProgress > m_CurrentProgress && newProgress <= 100)
      {
        m_CurrentProgress = newProgress;
        TriggerParentUpdate();
      }
    }

    IHmiImportProgressInternal IHmiImportProgressInternal.OpenSubLevel(int progressForSubLevel)
    {
      CeckIsCLosed();

      if (m_SubLevel != null)
        throw new InvalidOperationException("It is not possible to open more than one HMI progress sublevel on the same level!");

      // Stores this level's progress at the moment of opening and the child's share, so
      // CalculateProgress can map the child's 0–100 onto that span.
      m_SubLevel = new SubLevel { ProgressSubLevel = new HmiImportProgressSubLevel(this), ProgressInParentLevel = progressForSubLevel, StartProgressInParentLevel = m_CurrentProgress };
      return m_SubLevel.ProgressSubLevel;
    }

    void IHmiImportProgressInternal.CloseSubLevel()
    {
      CeckIsCLosed();

      if (m_SubLevel == null)
        throw new InvalidOperationException("There is no HMI progress sublevel to close!");

      // Closing the child pushes it to 100 while it is still attached, so its full share is
      // reported before it is dropped.
      m_SubLevel.ProgressSubLevel.Close();
      m_SubLevel = null;
    }

    void IHmiImportProgressInternal.Close()
    {
      CeckIsCLosed();

      if (m_SubLevel != null)
      {
        ((IHmiImportProgressInternal)this).CloseSubLevel();
      }

      ((IHmiImportProgressInternal)this).Update(100);
      m_Parent = null;
    }

    double IHmiImportProgressInternal.CurrentProgress
    {
      get { return CalculateProgress(); }
    }

    IHmiImportProgressInternal IHmiImportProgressInternal.ParentProgressLevel
    {
      get { return m_Parent; }
    }

    #endregion

    #region IHmiImportProgress Members

    void IHmiImportProgress.Update()
    {
      CeckIsCLosed();

      TriggerParentUpdate();
    }

    #endregion

    #region private method

    private void CeckIsCLosed()
    {
      if(m_Parent == null)
        throw new InvalidOperationException("It is not possible to use a closed HMI progress level!");
    }

    private double CalculateProgress()
    {
      if (m_SubLevel != null)
      {
        // Example: a start of 20, a share of 40 and a child at 50 give 50/100*40+20 = 40. The
        // value is stored, so it persists after the child is closed.
        m_CurrentProgress = ((m_SubLevel.ProgressSubLevel.CurrentProgress/100) * m_SubLevel.ProgressInParentLevel) + m_SubLevel.StartProgressInParentLevel;
      }

      return m_CurrentProgress;
    }

    private void TriggerParentUpdate()
    {
      ((IHmiImportProgress)m_Parent).Update();
    }

    #endregion
  }

  /// <summary>
  /// Bookkeeping for the single open child level: the child itself, its share of the parent's
  /// range, and the parent's progress when it was opened.
  /// </summary>
  internal class SubLevel
  {
    public IHmiImportProgressInternal ProgressSubLevel { get; set; }
    public int ProgressInParentLevel { get; set; }
    public double StartProgressInParentLevel { get; set; }
  }
}
