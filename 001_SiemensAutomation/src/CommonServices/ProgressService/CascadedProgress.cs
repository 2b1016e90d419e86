namespace Siemens.Automation.CommonServices.ProgressService {
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.FeedbackService;

/// <summary>
/// Internal implementation of a cascaded progress.
/// </summary>
internal class CascadedProgress : ICascadedProgress
{
  private readonly ProgressActivityId m_ActivityId;

  private IFeedbackService m_FeedbackService;

  private IDisposable m_ProgressEnabled;

  private object m_PhaseEnabler;

  #region Constructor

  /// <summary>
  /// Creates a new instance of <see cref="CascadedProgress"/>.
  /// </summary>
  /// <param name="activityId">The <see cref="ProgressActivityId"/> that the feedback messages are sent to.</param>
  /// <param name="feedbackService">The feedback service the messages are sent to.</param>
  /// <param name="progressEnabled">An object which reset the <see cref="IProgressService.IsProgressEnabled"/> flag when disposed.</param>
  public CascadedProgress(ProgressActivityId activityId, IFeedbackService feedbackService, IDisposable progressEnabled)
  {
    m_ActivityId = activityId;
    m_FeedbackService = feedbackService;
    m_ProgressEnabled = progressEnabled;
  }
  #endregion

  /// <summary>
  /// Checks whether the user has requested to cancel the progress.
  /// </summary>
  bool ICascadedProgress.IsCancelRequested
  {
    get
    {
      var cancelRequested = false;
      // The cancel state is asked from the feedback service on every read, so each poll costs one
      // logged message.
      var isCancelledParameters = new MessageCellParameters(
        null,
        m_ActivityId.Id);

      var isProgressCancelledResult = m_FeedbackService.DefaultContext.Log(
        "Siemens.Automation.FrameApplication.Progress",
        "IsProgressCancelled",
        DisplayStrategy.MessageBoxForce,
        isCancelledParameters);

      // Only the exact result string "Common.CANCEL" counts as a cancel request; any other result
      // means keep going.
      if (isProgressCancelledResult.Result == "Common.CANCEL")
      {
        cancelRequested = true;
      }

      return cancelRequested;
    }
  }

  /// <summary>
  /// Ends a cascaded progress and closes the user-interface which has been displayed already.
  /// </summary>
  void IDisposable.Dispose()
  {
    var messageCellParameters = new MessageCellParameters(
    null,
    m_ActivityId.Id);

    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         m_ActivityId.IsBackground ? "EndCascadedBackgroundProgress" : "EndCascadedProgress",
                                         DisplayStrategy.MessageBoxForce,
                                         messageCellParameters);
    // The feedback service is dropped after the end message, so phase calls or cancel checks after
    // Dispose fail with a null reference.
    m_FeedbackService = null;

    // The enable handle is disposed at most once and then cleared, so a repeated Dispose does not
    // reset the old service twice.
    if (m_ProgressEnabled != null)
    {
      m_ProgressEnabled.Dispose();
      m_ProgressEnabled = null;
    }
  }

  IDisposable ICascadedProgress.ExecutePhase(ProgressPhase progressPhase)
  {
    var startPhaseParameters = new MessageCellParameters(
    null,
    m_ActivityId,
    progressPhase);

    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         "StartProgressPhase",
                                         DisplayStrategy.MessageBoxForce,
                                         startPhaseParameters);

    // Only the newest phase is remembered; starting a phase while another is open replaces the
    // reference without ending the older one.
    m_PhaseEnabler = new PhaseEnabler(DisposePhase);
    return (IDisposable)m_PhaseEnabler;
  }

  private void DisposePhase()
  {
    // The phase reference is cleared before the end message so a failing log call still leaves no
    // open phase recorded.
    m_PhaseEnabler = null;
    var endPhaseParameters = new MessageCellParameters(
        null,
        m_ActivityId);

    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         "EndProgressPhase",
                                         DisplayStrategy.MessageBoxForce,
                                         endPhaseParameters);
  }

}
}
