using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DelayService
{
    /// <summary>
    /// Interface for getting the result of an asynchronously call of an action
    /// </summary>
    [PublicUse]
    public interface IDelegateInvokationRequest
    {
        /// <summary>
        /// Cancel the request of invoking the delegate before it is invoked
        /// </summary>
        void Cancel();

        /// <summary>
        /// Is this request already canceled?
        /// </summary>
        /// <returns>true: canceled ,false: not cancelled</returns>
        bool IsCanceled();

        /// <summary>
        /// Is the delegate already invoked?
        /// </summary>
        bool IsInvoked { get; }

        /// <summary>
        /// Is the delegate own request already invoked but not finished yet?
        /// </summary>
        /// <remarks>
        /// This means, the action is invoked, but is not yet finished
        /// </remarks>
        bool IsPending { get; } 
    }

    /// <summary>
    /// Delay service are able to call some action after a specific time interval
    /// or when Windows is idle. This service should avoid direct call of Timer 
    /// class or Application.Idle event(must be subscribe and unsubscribe)
    /// </summary>
    [PublicUse]
    public interface IDelayService
    {
        /// <summary>
        /// Invoke some action after given time interval
        /// </summary>
        /// <param name="action">action to be delayed</param>
        /// <param name="delayInterval">time in msec</param>
        /// <returns>The result from the call (async request)</returns>
        IDelegateInvokationRequest Invoke(Action action, int delayInterval);

        /// <summary>
        /// Invoke some action when the UI/IO is idle, the message pump of this thread is ready to take request
        /// Windows message pump may take longer than expected to handover(scheduling)
        /// the request, see the result of IDelayedInvocation.Until, which tells you when
        /// such a message is expected to be processed.
        /// </summary>
        /// <param name="args"></param>
        [Obsolete("Not ready to use yet.")]
        IDelayedInvocation InvokeWhenIdle<T>(InvokeWhenIdleParams<T> args);

        /// <summary>
        /// Invoke some action when the UI/IO is idle, the message pump of this thread is ready to take request
        /// Windows message pump may take longer than expected to handover(scheduling)
        /// the request, see the result of IDelayedInvocation.Until, which tells you when
        /// such a message is expected to be processed.
        /// </summary>
        /// <param name="args"></param>
        [Obsolete("Not ready to use yet.")]
        IDelayedInvocation InvokeWhenIdle(InvokeWhenIdleParams args);

    }
}
