/*
 * Defines the progress scope: the leaf of the scope tree that takes step and text updates and can
 * hold one nested cascade or progress of its own. Updates reach the parent only when the scope was
 * built with UpdateBehaviour.NotifyParent. Its own children are built with Nop, so their updates
 * stay local.
 */
namespace Siemens.Automation.CommonServices.ProgressService {
  using System;
  using System.Linq;
  using Siemens.Automation.CommonServices.ProgressService.Logging;

  internal class ProgressScope : ScopeBase, IProgressScope {
    public ProgressScope(IScope parent, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour = DisposeBehaviour.Default)
      : base(parent, data, updateBehaviour, disposeBehaviour) {
      if (parent == null) {
        throw new ArgumentNullException("parent");
      }

      ProgressLogging.Instance.NewProgressScope(data, updateBehaviour, disposeBehaviour);
    }

    public override void NotifyChildDataChanged(IScope changeOriginator) {
    }

    public void Update(UpdateParameters parameters) {
      ProgressLogging.Instance.ProgressScopeUpdate(parameters);

      if (UpdateBehaviour != UpdateBehaviour.NotifyParent) {
        return;
      }

      this.Data.Text = parameters.Text;
      this.Data.DetailedText = parameters.DetailedText;
      // Step is capped at Steps and never moves backwards. With Steps 10 and Step 4, an update to
      // 12 gives 10 and an update to 2 keeps 4.
      this.Data.Step = Math.Max(this.Data.Step, Math.Min(parameters.Step, this.Data.Steps));

      Parent.NotifyChildDataChanged(this);
    }

    public ICascadeScope CreateCascade(ProgressData data, DisposeBehaviour disposeBehaviour) {
      this.ThrowIfActiveChild();

      CascadeScope cascade = new CascadeScope(this, data, UpdateBehaviour.Nop, disposeBehaviour);
      this.ChildScope = cascade;
      return cascade;
    }

    public IProgressScope CreateProgress(ProgressData data, DisposeBehaviour disposeBehaviour) {
      this.ThrowIfActiveChild();

      var progress = new ProgressScope(this, data, UpdateBehaviour.Nop, disposeBehaviour);
      this.ChildScope = progress;
      progress.Start();
      return progress;
    }

    public void Start() {
      if (UpdateBehaviour != UpdateBehaviour.NotifyParent) {
        return;
      }

      Parent.NotifyChildDataChanged(this);
    }

    public override void Dispose() {
      // Forces Step to Steps so the data reads as finished once the scope is disposed.
      this.Data.Step = this.Data.Steps;
      base.Dispose();
    }
  }
}
