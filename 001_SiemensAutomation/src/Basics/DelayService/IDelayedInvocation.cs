using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DelayService
{
    /// <summary>
    /// This interface is not ready for proper generation of documentation, since
    /// there are some design question left open. If this is your first usage,
    /// ask the component maintainer first, if it is syte for your scenario.
    /// </summary>
    [PublicUse]
    public interface IDelayedInvocation: ICancelableAsyncResult
    {
        /// <summary>
        /// Already Invoked
        /// </summary>
        bool IsInvoked { get; }

        /// <summary>
        /// Invoke the action that was given to DelayService
        /// warning: this method should not be used on UI thread,
        /// the thread is blocked till action is really invoked.
        /// </summary>
        void Invoke();
        
    }
}
