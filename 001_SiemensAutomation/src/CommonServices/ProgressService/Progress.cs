namespace Siemens.Automation.CommonServices.ProgressService {
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.Basics.Resources;
using Siemens.Automation.CommonServices.FeedbackService;

/// <summary>
/// Represents an active progress.
/// </summary>
internal class Progress : IProgress
{
  #region Fields

  /// <summary>
  /// The <see cref="ProgressActivityId"/> that the feedback messages are sent to.
  /// </summary>
  private ProgressActivityId m_ActivityId;

  /// <summary>
  /// The feedback service the messages are sent to.
  /// </summary>
  private readonly IFeedbackService m_FeedbackService;

  /// <summary>
  /// Callback run on Dispose to let the owning service start another progress.
  /// </summary>
  private readonly Action m_EndProgress;

  #endregion

  #region Constructor

  /// <summary>
  /// Creates a new instance of <see cref="Progress"/>.
  /// </summary>
  /// <param name="activityId">The <see cref="ProgressActivityId"/> that the feedback messages are sent to.</param>
  /// <param name="feedbackService">The feedback service the messages are sent to.</param>
  internal Progress(ProgressActivityId activityId, IFeedbackService feedbackService, Action onEndProgress)
  {
    // The end callback is not checked here; a null callback makes Dispose throw after the end
    // message was sent.
    if (feedbackService == null)
    {
      throw new ArgumentNullException("feedbackService");
    }

    m_ActivityId      = activityId;
    m_FeedbackService = feedbackService;
    m_EndProgress     = onEndProgress;
  }
  #endregion

  /// <summary>
  /// Updates the user interface of an active progress with the new values.
  /// </summary>
  /// <param name="parameters">The new values for the corresponding user interface elements.
  /// </param>
  void IProgress.Update(UpdateParameters parameters)
  {
    // Null texts are sent as empty text, matching how the start message is built.
    var updateParameters = new MessageCellParameters(
    null,
    m_ActivityId.Id,
    parameters.Text == null ? (MultilingualText)string.Empty : parameters.Text,
    parameters.DetailedText == null ? (MultilingualText)string.Empty : parameters.DetailedText,
    parameters.Step);

    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         m_ActivityId.IsBackground ? "ContinueBackgroundProgress" : "ContinueProgress",
                                         DisplayStrategy.MessageBoxForce,
                                         updateParameters);
  }

  /// <summary>
  /// Checks whether the user has requested to cancel the progress.
  /// </summary>
  /// <returns>True if the progress shall be cancelled.</returns>
  bool IProgress.IsCancelRequested
  {
    get
    {
      var cancelRequested = false;
      var isCancelledParameters = new MessageCellParameters(
        null,
        m_ActivityId.Id);
      var isProgressCancelledResult = m_FeedbackService.DefaultContext.Log(
      "Siemens.Automation.FrameApplication.Progress",
      "IsProgressCancelled",
      DisplayStrategy.MessageBoxForce,
      isCancelledParameters);

      // Only the exact result "Common.CANCEL" is treated as a cancel request.
      if (isProgressCancelledResult.Result == "Common.CANCEL")
      {
        cancelRequested = true;
      }

      return cancelRequested;
    }
  }

  /// <summary>
  /// Ends an active progress and closes the user-interface which has been displayed already.
  /// </summary>
  void IDisposable.Dispose()
  {
    var endParameters = new MessageCellParameters(
        null,
        m_ActivityId.Id);

    // The end message goes out before the callback, so the display is closed before the service
    // accepts a new progress.
    m_FeedbackService.DefaultContext.Log("Siemens.Automation.FrameApplication.Progress",
                                         m_ActivityId.IsBackground ? "EndBackgroundProgress" : "EndProgress",
                                         DisplayStrategy.MessageBoxForce,
                                         endParameters);
    m_EndProgress();
  }
}
}
