namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Result of validation and commit
    /// </summary>
    public class ValidationAndCommitStatus
    {
        /// <summary>
        /// Property merge status
        /// </summary>
        public bool MergableProperty { get; set; }

        /// <summary>
        /// Property committed status 
        /// </summary>
        public bool ValueCommitted { get; set; }

        /// <summary>
        /// Property writing status
        /// </summary>
        public bool CouldWrite { get; set; }

        /// <summary>
        /// Property invalid reason info
        /// </summary>
        public object InvalidReason { get; set; }

        /// <summary>
        /// Property valid state
        /// </summary>
        public BoolOrUndefined PropertyValidState { get; set; }

        /// <summary>
        /// Suppress the tooltip in case of invalid property
        /// </summary>
        public bool SuppressRolloutTip { get; set; }


        /// <summary>
        /// A new status allows writing but reports nothing committed, nothing mergeable and an
        /// undefined validity until validation fills it in.
        /// </summary>
        public ValidationAndCommitStatus()
        {
            this.MergableProperty = false;
            this.ValueCommitted = false;
            this.InvalidReason = null;
            this.CouldWrite = true;
            this.SuppressRolloutTip = false;
            this.PropertyValidState = BoolOrUndefined.Undefined;
        }
    }
}
