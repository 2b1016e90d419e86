using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Synchronizer
{
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Interface for thread synchronization.
    /// </summary>
    [PublicUse]
    public interface ISynchronizer
    {
        /// <summary>
        /// Indicates whether the synchronizer is operational.
        /// </summary>
        bool IsOperational { get; }

        /// <summary>
        /// Main thread of synchronizer.
        /// </summary>
        System.Threading.Thread MainThread { get; }

        /// <summary>
        /// Runs synchronizer.
        /// </summary>
        /// <param name="mainForm">Main form.</param>
        void Run(Form mainForm);

        /// <summary>
        /// Runs synchronizer.
        /// </summary>
        void Run();

        /// <summary>
        /// Exits synchronizer.
        /// </summary>
        void Exit();

        /// <summary>
        /// Waits for synchronizer run.
        /// </summary>
        /// <param name="millisecondsTimeout">Timeout in milliseconds.</param>
        /// <returns>true if message loop was started and initialized within timeout, otherwise false.</returns>
        bool WaitForRun(int millisecondsTimeout);

        /// <summary>
        /// Shows given dialog from job.
        /// </summary>
        /// <param name="jobId">Job identifier.</param>
        /// <param name="dialog">Dialog form.</param>
        /// <param name="owner">Owner window.</param>
        /// <returns>Result.</returns>
        DialogResult ShowDialog(int jobId, Form dialog, IWin32Window owner);

        /// <summary>
        /// Shows given dialog from job.
        /// </summary>
        /// <param name="jobIds">Job identifiers.</param>
        /// <param name="dialog">Dialog form.</param>
        /// <param name="owner">Owner window.</param>
        /// <returns>Result.</returns>
        DialogResult ShowDialog(int[] jobIds, Form dialog, IWin32Window owner);

        /// <summary>
        /// Creates new job id.
        /// </summary>
        /// <returns>New job id.</returns>
        int CreateJobId();

        /// <summary>
        /// Barriers exclude the given job or jobs from running while the barrier is held.
        /// </summary>
        IJobBarrier CreateJobBarrierExclusion(int jobId);
        /// <summary>
        /// Array overload covers several jobs with one barrier.
        /// </summary>
        IJobBarrier CreateJobBarrierExclusion(int[] jobIds);

        /// <summary>
        /// Waits for job to be finished.
        /// </summary>
        /// <param name="jobId">Job id.</param>
        void WaitForJob(int jobId);

        /// <summary>
        /// Waits for job to be finished. Raises an exception when the specified time has elapsed before the job completed. 
        /// </summary>
        /// <param name="jobId">Job id.</param>
        /// <param name="timeout">Timeout.</param>
        void WaitForJob(int jobId, int timeout);

        /// <summary>
        /// Registers a delegate to wait for a WaitHandle. The registered delegate
        /// is queued into the thread synchronizer and called after state object
        /// became signaled or timeout expired the wait.
        /// </summary>
        /// <param name="waitObject">Kernel object.</param>
        /// <param name="callback">Callback delegate.</param>
        /// <param name="state">Parameter passed to callback delegate.</param>
        /// <param name="millisecondsTimeOutInterval">Timeout in milliseconds.</param>
        /// <param name="executeOnlyOnce">True to call callback only once even if kernel object became signaled or timeout expired.</param>
        /// <returns>Registered wait handle.</returns>
        RegisteredWaitHandle RegisterWaitForSingleObject(WaitHandle waitObject, WaitOrTimerCallback callback, object state, long millisecondsTimeOutInterval = -1, bool executeOnlyOnce = true);
    }
}
