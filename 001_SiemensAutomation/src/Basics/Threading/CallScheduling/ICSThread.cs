namespace Siemens.Automation.Basics.Threading.CallScheduling
{
    using System;
    using System.Threading;
    using Siemens.Automation.Basics.Threading.CallScheduling.Api;

    /// <summary>
    /// Provides the capability to stop a CSThread.
    /// </summary>
    [ComponentContracts.PublicUseAttribute]
    internal interface ICSThread : IDisposable
    {
        /// <summary>
        /// Get the wait handle which is signaled when the call scheduler gets stopped
        /// </summary>
        WaitHandle Stopped { get; }

        /// <summary>
        /// Immediately not allow further thread execution.
        /// </summary>
        void Stop();

        /// <summary>
        /// Gets the call scheduler context associated with this call scheduling managed thread.
        /// </summary>
        /// <value>
        /// The call scheduling context.
        /// </value>
        ICSContext CallSchedulerContext { get; }
    }
}
