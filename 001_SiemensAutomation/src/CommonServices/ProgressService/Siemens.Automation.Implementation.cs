/*
 * Holds the root of the progress scope tree and the scope base that all scopes share. Each scope
 * has at most one child. The root copies its direct child's data whenever a change reaches it and
 * turns that into start, update and end notifications for subscribed consumers, tracked by
 * m_LogState. Creating the first child under an idle root also enables the legacy adapter, and
 * that enable scope is released when the child is disposed. Scopes built with DisposesParent
 * dispose their parent in turn, so closing the innermost progress unwinds the chain up to the
 * root.
 */
namespace Siemens.Automation.CommonServices.ProgressService {
  using System;
  using System.Linq;
  using Siemens.Automation.CommonServices.ProgressService.Logging;
  using Siemens.Automation.Features;

  internal sealed class RootProgressScope : ScopeBase, IProgressService, Siemens.Automation.CommonServices.FeedbackService.IProgressService {
    /// <summary>
    /// Close means consumers have not been sent a start for the current run. Open means they have,
    /// so later changes become updates and disposal sends an end.
    /// </summary>
    private enum LogState {
      Open = 0,
      Close = 1
    }

    private readonly ProgressConsumerManager m_Consumers;
    private readonly LegacyProgressServiceAdapter m_LegacyProgressAdapter;
    private LogState m_LogState;
    private IDisposable m_LegacyProgressEnabledScope;
    private readonly bool m_UseDelayedProgressService;

    /// <summary>
    /// The factory is called with this before the constructor finishes: after the consumers and log
    /// state are set, but before the feature flag is read.
    /// </summary>
    public RootProgressScope(Func<RootProgressScope, LegacyProgressServiceAdapter> legacyProgressFactory)
      : base(null, new ProgressData(), UpdateBehaviour.NotifyParent) {
      if (legacyProgressFactory == null) {
        throw new ArgumentNullException("legacyProgressFactory");
      }

      this.m_Consumers = new ProgressConsumerManager();
      this.m_LogState = LogState.Close;
      this.m_LegacyProgressAdapter = legacyProgressFactory(this);
      // Read once per root. When it is on, a change whose originator is not a progress scope does
      // not open the run.
      this.m_UseDelayedProgressService = FeatureSet.Current.IsEnabled("Platform-ProgressHandling-UseDelayedProgressService");
      
      if (this.m_LegacyProgressAdapter == null) {
        throw new ArgumentNullException("legacyProgressFactory");
      }
    }

    /// <summary>
    /// Cancel is reported only while a run is open. ScopeBase.IsCancelRequested asks the parent, so
    /// scopes that keep that behaviour end up here.
    /// </summary>
    public override bool IsCancelRequested {
      get {
        return this.m_LogState == LogState.Open && this.m_Consumers.IsProgressCanceled();
      }
    }

    public override void NotifyChildDataChanged(IScope changeOriginator) {
      // Copies the direct child's data, not the originator's. The originator only decides whether
      // the run starts.
      this.Data = ChildScope.Data.Clone();

      if (this.m_LogState == LogState.Close) {
        if (this.m_UseDelayedProgressService) {
          if(changeOriginator is IProgressScope) {
            this.m_Consumers.NotifyStartProgress(this.Data);
            this.m_LogState = LogState.Open;
          }
        } else {
          this.m_Consumers.NotifyStartProgress(this.Data);
          this.m_LogState = LogState.Open;
        }
      } else if (this.m_LogState == LogState.Open) {
        this.m_Consumers.NotifyUpdateProgress(this.Data);
      }
    }

    /// <summary>
    /// With no child, the cascade hangs directly under the root. Otherwise it goes under the
    /// deepest existing scope. Below a cascade, a 0-percent phase is created first, and the new
    /// cascade disposes that phase when it is disposed.
    /// </summary>
    public ICascadeScope CreateCascade(ProgressData data) {
      if (ChildScope == null) {

        // Legacy calls count as enabled while new-API progress runs. The scope is kept so that
        // NotifyChildDisposed can release it.
        if (!this.m_LegacyProgressAdapter.IsProgressEnabled) {
          this.m_LegacyProgressEnabledScope = this.m_LegacyProgressAdapter.EnableProgress();
        }

        var cascade = new CascadeScope(this, data, UpdateBehaviour);
        ChildScope = cascade;
        return cascade;
      } else {
        var deepestChild = GetDeepestChild(ChildScope);
        if (deepestChild is ICascadeScope) {
          return ((ICascadeScope)deepestChild).CreatePhase(0, data).CreateCascade(data, DisposeBehaviour.DisposesParent);
        } else if (deepestChild is IProgressScope) {
          return ((IProgressScope)deepestChild).CreateCascade(data, DisposeBehaviour.Default);
        } else if (deepestChild is IPhaseScope) {
          return ((IPhaseScope)deepestChild).CreateCascade(data, DisposeBehaviour.Default);
        } else {
          throw new NotImplementedException();
        }
      }
    }

    public IProgressScope CreateProgress(ProgressData data) {
      if (this.ChildScope == null) {

        if (!this.m_LegacyProgressAdapter.IsProgressEnabled) {
          this.m_LegacyProgressEnabledScope = this.m_LegacyProgressAdapter.EnableProgress();
        }

        var cascade = new CascadeScope(this, data, UpdateBehaviour);
        this.ChildScope = cascade;
        // A fresh progress is wrapped in a cascade with one 100-percent phase. The progress and
        // the phase both dispose their parent, so disposing the returned progress unwinds to the
        // root.
        return cascade.CreatePhase(100, data, DisposeBehaviour.DisposesParent).CreateProgress(data, DisposeBehaviour.DisposesParent);
      } else {
        var deepestChild = GetDeepestChild(ChildScope);
        if (deepestChild is ICascadeScope) {
          var scope = (ICascadeScope)deepestChild;
          // The new phase takes the cascade's remaining share: with 70 percent used it gets 30,
          // and with 120 used it gets 0.
          return scope.CreatePhase(Math.Max(100 - scope.PercentageUsed, 0), data).CreateProgress(data, DisposeBehaviour.DisposesParent);
        } else if (deepestChild is IProgressScope) {
          return ((IProgressScope)deepestChild).CreateProgress(data, DisposeBehaviour.Default);
        } else if (deepestChild is IPhaseScope) {
          return ((IPhaseScope)deepestChild).CreateProgress(data, DisposeBehaviour.Default);
        } else {
          throw new NotImplementedException();
        }
      }

    }

    public override void NotifyChildDisposed() {
      // The base call clears the child, so IsProgressRunning is already false when consumers are
      // told the run ended.
      base.NotifyChildDisposed();

      if (this.m_LogState == LogState.Open) {
        // An end is sent only if a start was sent. Under the delayed flag, a start may never come
        // for a cascade that has no progress.
        this.m_Consumers.NotifyEndProgress();
      }

      this.m_LogState = LogState.Close;

      if (this.m_LegacyProgressEnabledScope != null) {
        this.m_LegacyProgressEnabledScope.Dispose();
        this.m_LegacyProgressEnabledScope = null;
      }
    }

    /// <summary>
    /// True from the creation of the first child until its disposal reaches the root.
    /// </summary>
    public bool IsProgressRunning {
      get {
        return this.ChildScope != null;
      }
    }

    #region Consumer
    public void SubscribeConsumer(IProgressConsumer consumer) {
      if (consumer == null) {
        throw new ArgumentNullException("consumer");
      }

      this.m_Consumers.SubscribeConsumer(consumer);
    }

    public void UnSubscribeConsumer(IProgressConsumer consumer) {
      if (consumer == null) {
        throw new ArgumentNullException("consumer");
      }

      this.m_Consumers.UnSubscribeConsumer(consumer);
    }
    #endregion

    #region Legacy API
    public IProgressInfoRetriever ProgressInfoRetriever {
      get {
        return this.m_LegacyProgressAdapter.ProgressInfoRetriever;
      }
      set {
        this.m_LegacyProgressAdapter.ProgressInfoRetriever = value;
      }
    }
    #endregion

    #region IProgressService
    IProgress IProgressService.BeginProgress(BeginProgressParameters parameters) {
      var data = ProgressData.From(parameters);
      return this.CreateProgress(data);
    }

    ICascadedProgress IProgressService.BeginCascadedProgress(BeginCascadedProgressParameters parameters) {
      var data = ProgressData.From(parameters);
      return this.CreateCascade(data);
    }

    public bool IsProgressEnabled {
      get {
        return this.m_LegacyProgressAdapter.IsProgressEnabled;
      }
    }
    #endregion

    #region Siemens.Automation.CommonServices.FeedbackService.IProgressService implementation
    Siemens.Automation.CommonServices.FeedbackService.ProgressId Siemens.Automation.CommonServices.FeedbackService.IProgressService.OpenProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressParameters parameters) {
      return this.m_LegacyProgressAdapter.OpenProgress(parameters);
    }

    void Siemens.Automation.CommonServices.FeedbackService.IProgressService.UpdateProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId, Siemens.Automation.CommonServices.FeedbackService.ProgressUpdateParameters parameters) {
      this.m_LegacyProgressAdapter.UpdateProgress(progressId, parameters);
    }

    bool Siemens.Automation.CommonServices.FeedbackService.IProgressService.IsCanceled(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId) {
      return this.m_LegacyProgressAdapter.IsCanceled(progressId);
    }

    void Siemens.Automation.CommonServices.FeedbackService.IProgressService.CloseProgress(Siemens.Automation.CommonServices.FeedbackService.ProgressId progressId) {
      this.m_LegacyProgressAdapter.CloseProgress(progressId);
    }

    void Siemens.Automation.CommonServices.FeedbackService.IProgressService.RegisterProgressInfo(Siemens.Automation.CommonServices.FeedbackService.Private.ProgressInfo progressInfo) {
      this.m_LegacyProgressAdapter.RegisterProgressInfo(progressInfo);
    }

    IDisposable Siemens.Automation.CommonServices.FeedbackService.IProgressService.EnableProgress() {
      return this.m_LegacyProgressAdapter.EnableProgress();
    }

    bool Siemens.Automation.CommonServices.FeedbackService.IProgressService.IsProgressEnabled {
      get {
        return this.m_LegacyProgressAdapter.IsProgressEnabled;
      }
    }
    #endregion
  }

  internal abstract class ScopeBase : IScope {
    /// <summary>
    /// Parent is null only for the root. Data is required and is stored as a clone rather than the
    /// caller's object.
    /// </summary>
    protected ScopeBase(IScope parent, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour = DisposeBehaviour.Default) {
      if (data == null) {
        throw new ArgumentNullException("data");
      }

      this.Parent = parent;
      this.DisposeBehaviour = disposeBehaviour;
      this.UpdateBehaviour = updateBehaviour;
      this.Data = data.Clone();
    }

    public IScope Parent {
      get;
      private set;
    }

    public IScope ChildScope {
      get;
      protected set;
    }

    public ProgressData Data {
      get;
      protected set;
    }

    public virtual bool IsCancelRequested {
      get {
        return this.Parent.IsCancelRequested;
      }
    }

    public UpdateBehaviour UpdateBehaviour {
      get;
      private set;
    }

    public DisposeBehaviour DisposeBehaviour {
      get;
      private set;
    }

    public bool IsDisposed {
      get;
      private set;
    }

    public abstract void NotifyChildDataChanged(IScope changeOriginator);

    /// <summary>
    /// The child calls this as it is disposed. It throws if there is no child to remove, or if this
    /// scope was already disposed before its child.
    /// </summary>
    public virtual void NotifyChildDisposed() {
      if (ChildScope == null) {
        throw new ProgressServiceException("Cannot unsubscribe while a progress is active");
      }

      if (this.IsDisposed) {
        throw new ProgressServiceException(string.Format("Out of order dispose of Progress phases {0} disposed prior to {1}", this, ChildScope));
      }
      ChildScope = null;
    }

    /// <summary>
    /// Disposal is idempotent. The parent is notified before it is itself disposed, so in a
    /// DisposesParent chain it still holds this child and is not yet disposed, and its
    /// NotifyChildDisposed checks pass.
    /// </summary>
    public virtual void Dispose() {
      if (!IsDisposed) {
        IsDisposed = true;

        if (Parent != null) {
          Parent.NotifyChildDisposed();
        }

        ProgressLogging.Instance.DisposeScopeBase(GetType());

        if (DisposeBehaviour == DisposeBehaviour.DisposesParent) {
          if (Parent != null) {
            Parent.Dispose();
          }
        }
      }
    }

    protected void ThrowIfActiveChild(string message = null) {
      if (this.ChildScope != null) {
        throw new ProgressServiceException(message ?? "Internal error");
      }
    }

    /// <summary>
    /// Follows ChildScope links down to the scope that has no child. A null start throws.
    /// </summary>
    protected static IScope GetDeepestChild(IScope scope) {
      if (scope == null)
        throw new ArgumentNullException("scope");
      while (scope.ChildScope != null)
        scope = scope.ChildScope;
      return scope;
    }

    protected void UpdateStep(int step) {
      // Keeps the step between 0 and Steps and never lowers it. With Steps 10 and Step 5, -3 keeps
      // 5, 7 gives 7 and 15 gives 10.
      Data.Step = Math.Max(Data.Step, Math.Min(Math.Max(step, 0), Data.Steps));
    }
  }


  /// <summary>
  /// Hands out ids from int.MinValue upward. After returning -3, the counter wraps back to
  /// int.MinValue, so every id lies between int.MinValue and -3. The lock makes the read and the
  /// advance one step across threads.
  /// </summary>
  internal static class UniqueProgressIdGenerator {
    private static int s_ForegroundProgressCounter = int.MinValue;
    private static readonly object s_Lock = new object();

    internal static int CreateId() {
      int nextValue;
      lock (s_Lock) {
        nextValue = s_ForegroundProgressCounter;
        if (s_ForegroundProgressCounter == -3) {
          s_ForegroundProgressCounter = int.MinValue;
        } else {
          s_ForegroundProgressCounter += 1;
        }
      }

      return nextValue;
    }
  }

  /// <summary>
  /// Disposing of this object will disable progress.
  /// </summary>
  internal class EnabledProgressScope : IDisposable {
    private readonly Action m_OnDisposeAction;
    private bool m_IsDisposed;

    public EnabledProgressScope(Action onDisposeAction) {
      if (onDisposeAction == null) {
        throw new ArgumentNullException("onDisposeAction");
      }

      this.m_IsDisposed = false;
      this.m_OnDisposeAction = onDisposeAction;
    }

    /// <summary>
    /// Runs the supplied action on the first Dispose. A second Dispose throws
    /// InvalidOperationException instead of running it again.
    /// </summary>
    public void Dispose() {
      if (this.m_IsDisposed) {
        throw new InvalidOperationException("Object already disposed!");
      }

      this.m_IsDisposed = true;
      if (this.m_OnDisposeAction != null) {
        this.m_OnDisposeAction();
      }
    }
  }
}
