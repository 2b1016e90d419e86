namespace Siemens.Automation.CommonServices.ProgressService {
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.Basics.Resources;

/// <summary>
/// Implementation of the <see cref="IProgressService"/> using the <see cref="IFeedbackService"/>.
/// </summary>
internal class ForegroundProgressService : IProgressService
{
  private readonly Siemens.Automation.CommonServices.FeedbackService.IProgressService m_OldProgressService;

  private readonly IFeedbackService m_FeedbackService;

  private readonly ProgressActivityId m_ActivityId;

  /// <summary>
  /// Prevents multiple instances of an active progress within an <see cref="ActivityId"/>.
  /// </summary>
  private bool m_ProgressExists;

  #region Constructor

  /// <summary>
  /// Creates a new instance or <see cref="ForegroundProgressService"/>.
  /// </summary>
  /// <param name="oldProgressService">The old progress service instance.</param>
  /// <param name="feedbackService">The feedback service instance.</param>
  /// <param name="activityId">The <see cref="ActivityId"/> wrapper for every progress displayed using this instance of the progress service.</param>
  public ForegroundProgressService(Siemens.Automation.CommonServices.FeedbackService.IProgressService oldProgressService, IFeedbackService feedbackService, ProgressActivityId activityId)
  {
    if (oldProgressService == null)
    {
      throw new ArgumentNullException("oldProgressService");
    }

    if (feedbackService == null)
    {
      throw new ArgumentNullException("feedbackService");
    }

    m_OldProgressService = oldProgressService;
    m_FeedbackService    = feedbackService;
    m_ActivityId         = activityId;
  }
  #endregion

  #region IProgressService Members

  /// <summary>
  /// Begins an active progress and returns its progress instance used to notify updates on the user-interface.
  /// </summary>
  /// <returns>The progress instance used to update the displayed text and the title as well as to display the nested progress.
  /// </returns>
  /// <param name="parameters">The parameters used to initialize the displayed user-interface elements.</param>
  IProgress IProgressService.BeginProgress(BeginProgressParameters parameters)
  {
    // Only one plain progress may be active per instance; a second request gets a no-op progress,
    // so nothing is shown twice and ending it leaves the first progress untouched.
    if (m_ProgressExists)
    {
      return new NopProgress();
    }

    // Null caption and texts become empty multilingual text so the message cell never carries
    // nulls; the step starts at zero and runs up to the requested step count.
    var messageCellParameters = new MessageCellParameters(
      null,
      m_ActivityId,
      parameters.ProgressType == ProgressType.Finite,
      parameters.Cancelable,
      parameters.Caption == null ? (MultilingualText)string.Empty : parameters.Caption,
      parameters.Text == null ? (MultilingualText)string.Empty : parameters.Text,
      parameters.DetailedText == null ? (MultilingualText)string.Empty : parameters.DetailedText,
      0,
      parameters.Steps);

    // The message key picks the background or foreground variant from the activity id, so the same
    // service instance drives either kind of display.
    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         m_ActivityId.IsBackground ? "StartBackgroundProgress" : "StartProgress",
                                         DisplayStrategy.MessageBoxForce,
                                         messageCellParameters);
    // The flag is set only after the start message was logged; if logging throws, later calls can
    // still begin a progress.
    m_ProgressExists = true;
    // The progress gets OnEndProgress as its end callback, which clears the flag when it is
    // disposed and allows the next progress.
    return new Progress(m_ActivityId, m_FeedbackService, OnEndProgress);
  }

  /// <summary>
  /// Resets the flag of an active progress when the progress has ended.
  /// </summary>
  private void OnEndProgress()
  {
    m_ProgressExists = false;
  }

  /// <summary>
  /// Begins a cascaded progress and returns its cascaded progress instance used to create phases to display a cascaded user-interface.
  /// </summary>
  /// <returns>The cascaded progress instance used to create phases to display a cascaded user-interface.
  /// </returns>
  /// <param name="parameters">The parameters used to initialize the displayed user-interface elements.</param>
  ICascadedProgress IProgressService.BeginCascadedProgress(BeginCascadedProgressParameters parameters)
  {
    IDisposable progressEnabled = null;

    // Progress is enabled on the old service only when it was off; the returned handle travels to
    // the cascaded progress, which disposes it on end and so restores the previous state.
    if (!m_OldProgressService.IsProgressEnabled)
    {
      progressEnabled = m_OldProgressService.EnableProgress();
    }

    // Unlike a plain progress, a cascaded progress carries no text or step count; those come with
    // each phase.
    var messageCellParameters = new MessageCellParameters(
      null,
      m_ActivityId,
      parameters.ProgressType == ProgressType.Finite,
      parameters.Cancelable,
      parameters.Caption == null ? (MultilingualText)string.Empty : parameters.Caption);

    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         m_ActivityId.IsBackground ? "StartCascadedBackgroundProgress" : "StartCascadedProgress",
                                         DisplayStrategy.MessageBoxForce,
                                         messageCellParameters);

    // No single-instance flag guards this path, so several cascaded progresses may be started on
    // one service.
    return new CascadedProgress(m_ActivityId, m_FeedbackService, progressEnabled);
  }

  bool IProgressService.IsProgressEnabled
  {
    get { return m_OldProgressService.IsProgressEnabled; }
  }
  #endregion
}
}
