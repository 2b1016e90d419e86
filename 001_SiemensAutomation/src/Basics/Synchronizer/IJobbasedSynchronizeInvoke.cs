/*
 * Job-tagged counterpart of ISynchronizeInvoke, where each invoke carries a job id and BeginJob
 * and EndJob bracket a job.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Synchronizer
{
    /// <summary>
    /// Jobbased replacement for standard ISynchronizeInvoke interface.
    /// </summary>
    [PublicUse]
    public interface IJobbasedSynchronizeInvoke
    {
        bool InvokeRequired { get; }

        /// <summary>
        /// Pairs with EndInvoke as in ISynchronizeInvoke, adding the job id the call belongs to.
        /// </summary>
        IAsyncResult BeginInvoke(Delegate method, object[] args, int jobId);

        object EndInvoke(IAsyncResult result);

        object Invoke(Delegate method, object[] args, int jobId);

        void BeginJob(int jobId);

        void EndJob(int jobId);
    }
}
