namespace Siemens.Automation.CommonServices.ProgressService {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Siemens.Automation.CommonServices.FeedbackService;
  using Siemens.Automation.CommonServices.FeedbackService.Private;
  using Siemens.Automation.Basics;
  using System.Threading;

  /// <summary>
  /// This class mimics the old feedback progress service in behaviour but uses the new progress service
  /// under the hood.
  /// </summary>
  internal class LegacyProgressServiceAdapter : Siemens.Automation.CommonServices.FeedbackService.IProgressService {
    /// <summary>
    /// Legacy ids start above 10000 and are taken with Interlocked, so they are shared and unique
    /// across adapter instances.
    /// </summary>
    private static int s_idValues = 10000;

    private struct ActiveProgress {
      public ActiveProgress (int serviceNumber, int messageNumber, IProgress progress) {
        this.ServiceNumber = serviceNumber;
        this.MessageNumber = messageNumber;
        this.Progress = progress;
      }

      public int ServiceNumber {
        get;
        private set;
      }

      public int MessageNumber {
        get;
        private set;
      }

      public IProgress Progress {
        get;
        private set;
      }
    }

    /// <summary>
    /// Maps the id's unique value to the resolved message and its live progress. Only ids issued by
    /// OpenProgress are in here.
    /// </summary>
    private readonly Dictionary<long, ActiveProgress> m_ActiveProgressIds;

    private readonly RootProgressScope m_RealProgressService;
    private readonly LegacyProgressDataResolver m_DataResolver;
    private EnabledProgressScope m_EnabledProgressScope;

    public LegacyProgressServiceAdapter(RootProgressScope newProgressService, IProgressInfoRetriever progressInfoRetriever) {
      if (newProgressService == null) {
        throw new ArgumentNullException("newProgressService");
      }

      if (progressInfoRetriever == null) {
        throw new ArgumentNullException("progressInfoRetriever");
      }

      this.m_ActiveProgressIds = new Dictionary<long, ActiveProgress>();
      this.m_RealProgressService = newProgressService;
      this.m_EnabledProgressScope = null;
      this.m_DataResolver = new LegacyProgressDataResolver(progressInfoRetriever);
    }

    public void RegisterProgressInfo(Siemens.Automation.CommonServices.FeedbackService.Private.ProgressInfo progressInfo) {
      if (progressInfo == null) {
        throw new ArgumentNullException("progressInfo");
      }

      this.m_DataResolver.RegisterProgressInfo(progressInfo);
    }

    public Siemens.Automation.CommonServices.FeedbackService.ProgressId OpenProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressParameters parameters) {
      if (parameters == null) {
        throw new ArgumentNullException("parameters");
      }

      // When progress is disabled, an id of -1 is returned that is never registered, so later
      // update and close calls on it are ignored.
      if (!this.IsProgressEnabled) {
        return new Siemens.Automation.CommonServices.FeedbackService.ProgressId(-1L, false, -1);
      }

      if (!this.m_DataResolver.CanResolve(parameters.ServiceNumber, parameters.MessageNumber)) {
        return null;
      }

      var data = this.m_DataResolver.ResolveProgressData(parameters.ServiceNumber, parameters.MessageNumber, parameters);
      // Each legacy open creates a new progress under the deepest scope in the root, so legacy
      // opens nest like new-API calls.
      var progress = this.m_RealProgressService.CreateProgress(data);
      var progressId = new Siemens.Automation.CommonServices.FeedbackService.ProgressId(Interlocked.Increment(ref s_idValues), parameters.IsInBackground, parameters.BackgroundId);
      this.m_ActiveProgressIds[progressId.UniqueValue] = new ActiveProgress(parameters.ServiceNumber, parameters.MessageNumber, progress);
      return progressId;
    }

    public void UpdateProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId, Siemens.Automation.CommonServices.FeedbackService.ProgressUpdateParameters parameters) {
      if (progressId == null) {
        throw new ArgumentNullException("progressId");
      }

      if (parameters == null) {
        throw new ArgumentNullException("parameters");
      }

      ActiveProgress value;
      if (!this.m_ActiveProgressIds.TryGetValue(progressId.UniqueValue, out value)) {
        // This behaviour has been taken over from the old implementation. Keep in mind, that it is
        // common that legacy callers call open and update on a progress even tough they are told to not
        // show progress (in this case the ProgressService will already return a valid dummy id) with the
        // odd behaviour we are able to handle all such cases.
        return;
      }

      var updateParameters = this.m_DataResolver.ResolveUpdateParameters(value.ServiceNumber, value.MessageNumber, parameters);
      // Parameters are re-resolved against the message stored at open, so updates use the same
      // resolved data as the open did.
      value.Progress.Update(updateParameters);
    }

    public bool IsCanceled(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId) {
      if (progressId == null) {
        throw new ArgumentNullException("progressId");
      }

      ActiveProgress value;
      if (!this.m_ActiveProgressIds.TryGetValue(progressId.UniqueValue, out value)) {
        // Unknown or already closed ids never report cancellation.
        return false;
      }

      return value.Progress.IsCancelRequested;
    }

    public void CloseProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId) {
      if (progressId == null) {
        throw new ArgumentNullException("progressId");
      }

      ActiveProgress value;
      if (!this.m_ActiveProgressIds.TryGetValue(progressId.UniqueValue, out value)) {
        // This behaviour has been taken over from the old implementation. Keep in mind, that it is
        // common that legacy callers call open and update on a progress even tough they are told to not
        // show progress (in this case the ProgressService will already return a valid dummy id) with the
        // odd behaviour we are able to handle all such cases.
        return;
      }

      // The progress is disposed before the entry is removed. Closing the same id twice only hits
      // the early return.
      value.Progress.Dispose();
      this.m_ActiveProgressIds.Remove(progressId.UniqueValue);
    }

    public IDisposable EnableProgress() {
      // Only one enable scope may exist at a time. It must be disposed before progress can be
      // enabled again.
      if (this.m_EnabledProgressScope != null) {
        throw new InvalidOperationException("Progress has already been enabled. Unsupported nesting detected.");
      }
      this.m_EnabledProgressScope = new EnabledProgressScope(this.DisableProgressScope);
      return this.m_EnabledProgressScope;
    }

    public bool IsProgressEnabled {
      get {
        return this.m_EnabledProgressScope != null;
      }
    }

    private void DisableProgressScope() {
      // Active progresses that were not closed properly stay registered here.
      this.m_EnabledProgressScope = null;
    }

    public IProgressInfoRetriever ProgressInfoRetriever {
      get {
        return this.m_DataResolver.ProgressInfoRetriever;
      }
      set {
        this.m_DataResolver.ProgressInfoRetriever = value;
      }
    }
  }
}
