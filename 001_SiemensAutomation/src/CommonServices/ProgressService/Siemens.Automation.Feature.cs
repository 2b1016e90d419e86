/*
 * Hosts the progress service as a Dlc component. PostAttach builds one RootProgressScope that
 * serves both the new progress API and the legacy FeedbackService progress API, and each interface
 * member forwards to it or to a lazily built background emitter. The thread that runs PostAttach,
 * and whether the application runs as a background process, decide which background progress
 * enabler is used and whether a feedback consumer is subscribed. Attach and PostAttach must come
 * before any progress call. PreDetach releases the open background scope, the emitter and the
 * root.
 */
namespace Siemens.Automation.CommonServices.ProgressService {
  using System;
  using System.Collections.Generic;
  using Siemens.Automation.Basics;
  using Siemens.Automation.CommonServices.ApplicationLifeCycle;
  using Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy;
  using Siemens.Automation.CommonServices.FeedbackService;
  using Siemens.Automation.Features;

  /// <summary>
  /// Central service component for progress.
  /// </summary>
  internal class ProgressServiceDlc : IDlc, IProgressService, Siemens.Automation.CommonServices.FeedbackService.IProgressService, IServiceProvider, IProgressInfoRetriever, IBackgroundProgressEmitter {
    /// <summary>
    /// Set to the root scope in PostAttach. The new-API members use it without a null check, so
    /// PostAttach must have run before they are called.
    /// </summary>
    private IProgressService m_ProgressServiceImplementation;
    private IWorkingContext m_WorkingContext;
    private RootProgressScope m_RootProgressScope;
    /// <summary>
    /// Also the root scope, assigned last in PostAttach. While it is null, the legacy members
    /// return a dummy id, false or nothing instead of forwarding.
    /// </summary>
    private Siemens.Automation.CommonServices.FeedbackService.IProgressService m_OldProgressService;
    private IBackgroundProgressEmitter m_EmitterService = null;
    private IProgressInfoRetriever m_ProgressInfoRetriever = null;
    private IFeedbackService m_FeedbackService = null;
    private IBackgroundAccess m_BackgroundAccess = null;
    private IBackgroundProgressEnabler m_BackgroundProgressEnabler = null;
    /// <summary>
    /// Background progress scope that legacy OpenProgress opens for callers that never call
    /// EnableProgress. It is released in CloseProgress once no progress runs, or in PreDetach.
    /// </summary>
    private IDisposable m_LegacyBackgroundProgressEnableScope = null;

    bool IDlc.Attach(IWorkingContext workingContext) {
      if (workingContext == null) {
        throw new ArgumentNullException("workingContext");
      }

      this.m_WorkingContext = workingContext;

      return true;
    }

    void IDlc.PostAttach() {
      // The factory receives the root while it is being built, so the legacy adapter wraps this
      // same root. The adapter gets its own ProgressInfoRetriever, separate from the lazily
      // created one that answers GetProgressInfo here.
      this.m_RootProgressScope = new RootProgressScope((r) => new LegacyProgressServiceAdapter(r, new ProgressInfoRetriever()));
      this.m_ProgressServiceImplementation = this.m_RootProgressScope;

      // On a non-STA, background or thread-pool thread, this component subscribes no consumer and
      // uses only a dummy enabler.
      if (System.Threading.Thread.CurrentThread.GetApartmentState() != System.Threading.ApartmentState.STA
        || System.Threading.Thread.CurrentThread.IsBackground
        || System.Threading.Thread.CurrentThread.IsThreadPoolThread) {
        this.m_BackgroundProgressEnabler = new BackgroundProgressEnablerDummy(m_RootProgressScope);
      } else {
        // On an STA foreground thread the feedback service is loaded now and subscribed as a
        // consumer. The real enabler is used only in a background process, and it receives a
        // factory that loads the background proxy access component when invoked.
        var feedbackService = GetDlcService<IFeedbackService>(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService"));
        this.m_RootProgressScope.SubscribeConsumer(new FeedbackProgressConsumer(false, feedbackService));

        if (this.IsBackgroundProcess) {
          this.m_BackgroundProgressEnabler = new BackgroundProgressEnabler(this.m_RootProgressScope, () => GetDlcService<IBackgroundProxyAccess>(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxyAccess")));
        } else {
          this.m_BackgroundProgressEnabler = new BackgroundProgressEnablerDummy(this.m_RootProgressScope);
        }
      }

      this.m_OldProgressService = this.m_RootProgressScope;
    }

    void IDlc.PreDetach() {
      // Released before the emitter and the root are disposed.
      if (this.m_LegacyBackgroundProgressEnableScope != null) {
        this.m_LegacyBackgroundProgressEnableScope.Dispose();
        this.m_LegacyBackgroundProgressEnableScope = null;
      }

      (this.m_EmitterService as IDisposable)?.Dispose();
      this.m_RootProgressScope?.Dispose();
    }

    void IDlc.Detach() {
      this.m_WorkingContext = null;
    }

    IDlc IDlc.Clone(IWorkingContext workingContext) {
      return null;
    }

    PreDetachResults IDlc.CanUnload {
      get {
        return PreDetachResults.CanClose;
      }
    }

    #region IContainedService Members

    string IDlc.ClassName {
      get {
        return this.GetType().Name;
      }
    }

    IWorkingContext IDlc.WorkingContext {
      get {
        return this.m_WorkingContext;
      }
    }

    #endregion

    ICascadedProgress IProgressService.BeginCascadedProgress(BeginCascadedProgressParameters parameters) {
      return this.m_ProgressServiceImplementation.BeginCascadedProgress(parameters);
    }

    bool IProgressService.IsProgressEnabled {
      get {
        return this.m_ProgressServiceImplementation.IsProgressEnabled;
      }
    }

    IProgress IProgressService.BeginProgress(BeginProgressParameters parameters) {
      return this.m_ProgressServiceImplementation.BeginProgress(parameters);
    }

    Siemens.Automation.CommonServices.FeedbackService.ProgressId Siemens.Automation.CommonServices.FeedbackService.IProgressService.OpenProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressParameters parameters) {
      // In a background process, a legacy caller gets background progress enabled automatically
      // when no progress is running yet and the enabler is not already on. The scope is kept in a
      // field so that CloseProgress can release it.
      if (this.IsBackgroundProcess && !this.m_RootProgressScope.IsProgressRunning && this.m_BackgroundProgressEnabler != null && !this.m_BackgroundProgressEnabler.IsEnabled) {
        this.m_LegacyBackgroundProgressEnableScope = this.m_BackgroundProgressEnabler.CreateBackgroundProgressScope();
      }

      if (this.m_OldProgressService != null) {
        return this.m_OldProgressService.OpenProgress(parameters);
      } else {
        // Before PostAttach the caller still gets a dummy id with value -1 rather than null.
        return new Siemens.Automation.CommonServices.FeedbackService.ProgressId(-1L);
      }
    }

    void Siemens.Automation.CommonServices.FeedbackService.IProgressService.UpdateProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId, Siemens.Automation.CommonServices.FeedbackService.ProgressUpdateParameters parameters) {
      if (this.m_OldProgressService != null) {
        this.m_OldProgressService.UpdateProgress(progressId, parameters);
      }
    }

    bool Siemens.Automation.CommonServices.FeedbackService.IProgressService.IsCanceled(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId) {
      return this.m_OldProgressService != null && this.m_OldProgressService.IsCanceled(progressId);
    }

    void Siemens.Automation.CommonServices.FeedbackService.IProgressService.CloseProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId) {
      if (this.m_OldProgressService != null) {
        this.m_OldProgressService.CloseProgress(progressId);
      }

      // Released after the close is forwarded and no progress runs any more, so background progress
      // stays enabled for the whole outermost open/close pair.
      if (this.m_LegacyBackgroundProgressEnableScope != null && !this.m_RootProgressScope.IsProgressRunning) {
        this.m_LegacyBackgroundProgressEnableScope.Dispose();
        this.m_LegacyBackgroundProgressEnableScope = null;
      }
    }

    void Siemens.Automation.CommonServices.FeedbackService.IProgressService.RegisterProgressInfo(Siemens.Automation.CommonServices.FeedbackService.Private.ProgressInfo progressInfo) {
      if (this.m_OldProgressService != null) {
        this.m_OldProgressService.RegisterProgressInfo(progressInfo);
      }
    }

    /// <summary>
    /// Same automatic background enabling as OpenProgress, but here the background scope goes back
    /// to the caller instead of into a field. It is combined with the enable scope so one Dispose
    /// releases both, the enable scope first. Without a legacy service, the result is the
    /// background scope alone, which may be null.
    /// </summary>
    IDisposable Siemens.Automation.CommonServices.FeedbackService.IProgressService.EnableProgress() {
      IDisposable backgroundScope = null;
      if (this.IsBackgroundProcess && !this.m_RootProgressScope.IsProgressRunning && this.m_BackgroundProgressEnabler != null && !this.m_BackgroundProgressEnabler.IsEnabled) {
        backgroundScope = this.m_BackgroundProgressEnabler.CreateBackgroundProgressScope();
      }

      if (this.m_OldProgressService != null) {
        IDisposable enableScope = this.m_OldProgressService.EnableProgress();
        return backgroundScope == null ? enableScope : new CombinedDisposable(enableScope, backgroundScope);
      }

      return backgroundScope;
    }

    bool Siemens.Automation.CommonServices.FeedbackService.IProgressService.IsProgressEnabled {
      get {
        // Reports enabled while no legacy service is set.
        return this.m_OldProgressService?.IsProgressEnabled ?? true;
      }
    }

    /// <summary>
    /// Returns this object for the two progress APIs, the emitter and the info retriever.
    /// IBackgroundProgressEnabler yields the enabler chosen in PostAttach, which is null before it
    /// runs. Any other type yields null.
    /// </summary>
    public object GetService(Type serviceType) {
      if (serviceType == typeof(IProgressService)) {
        return this;
      }

      if (serviceType == typeof(Siemens.Automation.CommonServices.FeedbackService.IProgressService)) {
        return this;
      }

      if (serviceType == typeof(IBackgroundProgressEmitter)) {
        return this;
      }

      if (serviceType == typeof(IProgressInfoRetriever)) {
        return this;
      }

      if(serviceType == typeof(IBackgroundProgressEnabler)) {
        return this.m_BackgroundProgressEnabler;
      }

      return null;
    }

    SerializableProgressInfo IProgressInfoRetriever.GetProgressInfo(int serviceNumber, int messageId) {
      return this.ProgressInfoRetriever.GetProgressInfo(serviceNumber, messageId);
    }

    void IBackgroundProgressEmitter.NotifyStartProgress(int backgroundId, ProgressData data) {
      // Each emitter member goes through the Emitter property, so the first call builds the
      // emitter and loads the background access component.
      this.Emitter.NotifyStartProgress(backgroundId, data);
    }

    bool IBackgroundProgressEmitter.NotifyUpdateProgress(int backgroundId, ProgressData data) {
      return this.Emitter.NotifyUpdateProgress(backgroundId, data);
    }

    void IBackgroundProgressEmitter.NotifyEndProgress(int backgroundId) {
      this.Emitter.NotifyEndProgress(backgroundId);
    }

    bool IBackgroundProgressEmitter.IsProgressCanceled(int backgroundId) {
      return this.Emitter.IsProgressCanceled(backgroundId);
    }

    IEnumerable<int> IBackgroundProgressEmitter.ActiveBackgroundIds {
      get {
        return this.Emitter.ActiveBackgroundIds;
      }
    }

    #region Imports

    private bool IsBackgroundProcess {
      get {
        return BackgroundDetection.Instance.IsApplicationRunnningAsBackgroundProcess;
      }
    }

    private IBackgroundProgressEmitter Emitter {
      get {
        // Built on first use and then cached. Its consumer factory creates feedback consumers with
        // the flag set to true, unlike the foreground consumer created in PostAttach. Building it
        // loads components through the working context, which Detach clears.
        return this.m_EmitterService ?? (this.m_EmitterService = new BackgroundProgressEmitter(this.BackgroundAccess, () => new FeedbackProgressConsumer(true, this.FeedbackService)));
      }
    }

    private IProgressInfoRetriever ProgressInfoRetriever {
      get {
        return this.m_ProgressInfoRetriever ?? (this.m_ProgressInfoRetriever = new ProgressInfoRetriever());
      }
    }

    private IFeedbackService FeedbackService {
      get {
        // Loaded and cached on first use. PostAttach loads the same component separately for its
        // consumer and does not fill this field.
        return this.m_FeedbackService ?? (this.m_FeedbackService = GetDlcService<IFeedbackService>(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService")));
      }
    }

    private IBackgroundAccess BackgroundAccess {
      get {
        return this.m_BackgroundAccess ?? (this.m_BackgroundAccess = GetDlcService<IBackgroundAccess>(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.BackgroundAccess")));
      }
    }

    /// <summary>
    /// Asks the component's service provider first, then falls back to casting the component
    /// itself. A null component, or one that offers neither, yields null.
    /// </summary>
    private static T GetDlcService<T>(IDlc dlc) where T : class {
      var provider = dlc as IServiceProvider;
      T result = null;
      if (provider != null) {
        result = provider.GetService(typeof(T)) as T;
      }

      if (result == null) {
        result = dlc as T;
      }
      return result;
    }

    /// <summary>
    /// Disposes two scopes in order, first then second. Both fields are cleared, so a repeated
    /// Dispose does nothing.
    /// </summary>
    private sealed class CombinedDisposable : IDisposable {
      private IDisposable m_First;
      private IDisposable m_Second;

      public CombinedDisposable(IDisposable first, IDisposable second) {
        this.m_First = first;
        this.m_Second = second;
      }

      public void Dispose() {
        this.m_First?.Dispose();
        this.m_First = null;
        this.m_Second?.Dispose();
        this.m_Second = null;
      }
    }
    #endregion
  }
}
