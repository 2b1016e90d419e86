using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Synchronizer
{
    /// <summary>
    ///     The DLC "Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer": runs the calls that
    ///     other threads hand in, one after the other, on the thread that called <see cref="Run()"/>.
    ///     Calls may belong to a job; a job barrier holds back the calls of its jobs until it is
    ///     disposed.
    /// </summary>
    [InternalUse]
    internal sealed class ThreadSynchronizer : IDlc, ISynchronizer, ISynchronizeInvoke, IJobbasedSynchronizeInvoke
    {
        #region Fields

        private const int c_NoJob = 0;

        private readonly object m_Lock = new object();
        private readonly LinkedList<Invocation> m_Queue = new LinkedList<Invocation>();
        private readonly Dictionary<int, int> m_BarredJobs = new Dictionary<int, int>();
        private readonly ManualResetEvent m_RunStarted = new ManualResetEvent(false);
        private IWorkingContext m_WorkingContext;
        private Thread m_MainThread;
        private int m_LastJobId;
        private bool m_ExitRequested;
        private bool m_PumpMessages;

        #endregion

        #region IDlc Members

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
            Exit();
            m_WorkingContext = null;
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return null;
        }

        PreDetachResults IDlc.CanUnload
        {
            get { return PreDetachResults.CanClose; }
        }

        string IDlc.ClassName
        {
            get { return GetType().FullName; }
        }

        IWorkingContext IDlc.WorkingContext
        {
            get { return m_WorkingContext; }
        }

        #endregion

        #region ISynchronizer Members

        /// <summary>
        ///     Whether the synchronizer runs and takes calls.
        /// </summary>
        public bool IsOperational
        {
            get
            {
                lock (m_Lock)
                {
                    return m_MainThread != null && !m_ExitRequested;
                }
            }
        }

        /// <summary>
        ///     The thread that runs the calls; null before <see cref="Run()"/>.
        /// </summary>
        public Thread MainThread
        {
            get { return m_MainThread; }
        }

        /// <summary>
        ///     Runs the calls on this thread and shows the form, until <see cref="Exit"/> or until
        ///     the form is closed.
        /// </summary>
        public void Run(Form mainForm)
        {
            if (mainForm == null)
            {
                throw new ArgumentNullException("mainForm");
            }

            mainForm.FormClosed += (sender, e) => Exit();
            mainForm.Show();
            m_PumpMessages = true;
            Run();
        }

        /// <summary>
        ///     Runs the calls on this thread until <see cref="Exit"/>.
        /// </summary>
        public void Run()
        {
            lock (m_Lock)
            {
                if (m_MainThread != null)
                {
                    throw new InvalidOperationException("The thread synchronizer runs already.");
                }

                m_MainThread = Thread.CurrentThread;
                m_ExitRequested = false;
            }

            m_RunStarted.Set();
            Invocation invocation;
            while (TakeNext(out invocation))
            {
                invocation.Execute();
                if (m_PumpMessages)
                {
                    Application.DoEvents();
                }
            }

            lock (m_Lock)
            {
                m_MainThread = null;
                m_PumpMessages = false;
                m_RunStarted.Reset();
                foreach (var pending in m_Queue)
                {
                    pending.Cancel();
                }

                m_Queue.Clear();
            }
        }

        /// <summary>
        ///     Ends <see cref="Run()"/> once the call that runs now has returned.
        /// </summary>
        public void Exit()
        {
            lock (m_Lock)
            {
                m_ExitRequested = true;
                Monitor.PulseAll(m_Lock);
            }
        }

        /// <summary>
        ///     Waits until <see cref="Run()"/> has been entered.
        /// </summary>
        public bool WaitForRun(int millisecondsTimeout)
        {
            return m_RunStarted.WaitOne(millisecondsTimeout);
        }

        /// <summary>
        ///     Shows the dialog modally while the calls of the job are held back.
        /// </summary>
        public DialogResult ShowDialog(int jobId, Form dialog, IWin32Window owner)
        {
            return ShowDialog(new[] { jobId }, dialog, owner);
        }

        /// <summary>
        ///     Shows the dialog modally while the calls of the jobs are held back.
        /// </summary>
        public DialogResult ShowDialog(int[] jobIds, Form dialog, IWin32Window owner)
        {
            if (dialog == null)
            {
                throw new ArgumentNullException("dialog");
            }

            using (CreateJobBarrierExclusion(jobIds))
            {
                return dialog.ShowDialog(owner);
            }
        }

        /// <summary>
        ///     Creates a new job id.
        /// </summary>
        public int CreateJobId()
        {
            return Interlocked.Increment(ref m_LastJobId);
        }

        /// <summary>
        ///     Holds back the calls of the job until the returned barrier is disposed.
        /// </summary>
        public IJobBarrier CreateJobBarrierExclusion(int jobId)
        {
            return CreateJobBarrierExclusion(new[] { jobId });
        }

        /// <summary>
        ///     Holds back the calls of the jobs until the returned barrier is disposed.
        /// </summary>
        public IJobBarrier CreateJobBarrierExclusion(int[] jobIds)
        {
            if (jobIds == null)
            {
                throw new ArgumentNullException("jobIds");
            }

            lock (m_Lock)
            {
                foreach (int jobId in jobIds)
                {
                    int count;
                    m_BarredJobs.TryGetValue(jobId, out count);
                    m_BarredJobs[jobId] = count + 1;
                }
            }

            return new JobBarrier(this, (int[])jobIds.Clone());
        }

        /// <summary>
        ///     Waits until no call of the job is pending.
        /// </summary>
        public void WaitForJob(int jobId)
        {
            WaitForJob(jobId, Timeout.Infinite);
        }

        /// <summary>
        ///     Waits until no call of the job is pending, at most the given time.
        /// </summary>
        public void WaitForJob(int jobId, int timeout)
        {
            if (!InvokeRequired)
            {
                // On the synchronizer's own thread the pending calls of the job are run here.
                Invocation invocation;
                while ((invocation = TakeOfJob(jobId)) != null)
                {
                    invocation.Execute();
                }

                return;
            }

            DateTime end = timeout < 0 ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(timeout);
            lock (m_Lock)
            {
                while (HasPendingCallOfJob(jobId))
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        throw new TimeoutException("The calls of job " + jobId + " did not finish in time.");
                    }

                    Monitor.Wait(m_Lock, end == DateTime.MaxValue ? Timeout.Infinite : (int)Math.Min(left.TotalMilliseconds, int.MaxValue));
                }
            }
        }

        /// <summary>
        ///     Waits for the handle on the thread pool and runs the callback on the synchronizer's thread.
        /// </summary>
        public RegisteredWaitHandle RegisterWaitForSingleObject(WaitHandle waitObject, WaitOrTimerCallback callback, object state, long millisecondsTimeOutInterval = -1, bool executeOnlyOnce = true)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            return ThreadPool.RegisterWaitForSingleObject(waitObject,
                (s, timedOut) => BeginInvoke(callback, new[] { s, timedOut }),
                state, millisecondsTimeOutInterval, executeOnlyOnce);
        }

        #endregion

        #region ISynchronizeInvoke Members

        /// <summary>
        ///     Whether the caller is on another thread than the synchronizer's.
        /// </summary>
        public bool InvokeRequired
        {
            get { return m_MainThread != Thread.CurrentThread; }
        }

        /// <summary>
        ///     Queues the call.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            return BeginInvoke(method, args, c_NoJob);
        }

        /// <summary>
        ///     Waits for the call and returns its result; an exception of the call is thrown here.
        /// </summary>
        public object EndInvoke(IAsyncResult result)
        {
            var invocation = result as Invocation;
            if (invocation == null)
            {
                throw new ArgumentException("The result does not come from this synchronizer.", "result");
            }

            if (!invocation.IsCompleted && !InvokeRequired)
            {
                // Waiting on the own thread would never end: run the call here.
                lock (m_Lock)
                {
                    m_Queue.Remove(invocation);
                }

                invocation.Execute();
            }

            return invocation.GetResult();
        }

        /// <summary>
        ///     Runs the call on the synchronizer's thread and returns its result.
        /// </summary>
        public object Invoke(Delegate method, object[] args)
        {
            return Invoke(method, args, c_NoJob);
        }

        #endregion

        #region IJobbasedSynchronizeInvoke Members

        /// <summary>
        ///     Queues the call as part of the job.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, object[] args, int jobId)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            var invocation = new Invocation(this, method, args, jobId);
            lock (m_Lock)
            {
                if (m_ExitRequested)
                {
                    throw new InvalidOperationException("The thread synchronizer has exited.");
                }

                m_Queue.AddLast(invocation);
                Monitor.PulseAll(m_Lock);
            }

            return invocation;
        }

        /// <summary>
        ///     Runs the call as part of the job on the synchronizer's thread and returns its result.
        /// </summary>
        public object Invoke(Delegate method, object[] args, int jobId)
        {
            if (!InvokeRequired)
            {
                return method.DynamicInvoke(args);
            }

            return EndInvoke(BeginInvoke(method, args, jobId));
        }

        /// <summary>
        ///     Holds back the calls of the job until <see cref="EndJob"/>.
        /// </summary>
        public void BeginJob(int jobId)
        {
            lock (m_Lock)
            {
                int count;
                m_BarredJobs.TryGetValue(jobId, out count);
                m_BarredJobs[jobId] = count + 1;
            }
        }

        /// <summary>
        ///     Releases the calls of the job held back since <see cref="BeginJob"/>.
        /// </summary>
        public void EndJob(int jobId)
        {
            ReleaseJobs(new[] { jobId });
        }

        #endregion

        #region Private

        private void ReleaseJobs(int[] jobIds)
        {
            lock (m_Lock)
            {
                foreach (int jobId in jobIds)
                {
                    int count;
                    if (m_BarredJobs.TryGetValue(jobId, out count))
                    {
                        if (count <= 1)
                        {
                            m_BarredJobs.Remove(jobId);
                        }
                        else
                        {
                            m_BarredJobs[jobId] = count - 1;
                        }
                    }
                }

                Monitor.PulseAll(m_Lock);
            }
        }

        private bool TakeNext(out Invocation invocation)
        {
            lock (m_Lock)
            {
                while (true)
                {
                    if (m_ExitRequested)
                    {
                        invocation = null;
                        return false;
                    }

                    for (var node = m_Queue.First; node != null; node = node.Next)
                    {
                        if (!m_BarredJobs.ContainsKey(node.Value.JobId))
                        {
                            invocation = node.Value;
                            m_Queue.Remove(node);
                            return true;
                        }
                    }

                    Monitor.Wait(m_Lock, 100);
                }
            }
        }

        private Invocation TakeOfJob(int jobId)
        {
            lock (m_Lock)
            {
                for (var node = m_Queue.First; node != null; node = node.Next)
                {
                    if (node.Value.JobId == jobId)
                    {
                        m_Queue.Remove(node);
                        return node.Value;
                    }
                }

                return null;
            }
        }

        private bool HasPendingCallOfJob(int jobId)
        {
            foreach (var invocation in m_Queue)
            {
                if (invocation.JobId == jobId)
                {
                    return true;
                }
            }

            return m_Running != null && m_Running.JobId == jobId;
        }

        private Invocation m_Running;

        private void Completed(Invocation invocation)
        {
            lock (m_Lock)
            {
                Monitor.PulseAll(m_Lock);
            }
        }

        /// <summary>
        ///     One queued call and its result.
        /// </summary>
        private sealed class Invocation : IAsyncResult, ICancelableAsyncResult
        {
            private readonly ThreadSynchronizer m_Owner;
            private readonly Delegate m_Method;
            private readonly object[] m_Args;
            private readonly ManualResetEvent m_Done = new ManualResetEvent(false);
            private object m_Result;
            private Exception m_Exception;
            private volatile bool m_IsCompleted;
            private volatile bool m_IsCanceled;

            public Invocation(ThreadSynchronizer owner, Delegate method, object[] args, int jobId)
            {
                m_Owner = owner;
                m_Method = method;
                m_Args = args;
                JobId = jobId;
            }

            public int JobId { get; private set; }

            public void Execute()
            {
                if (m_IsCanceled)
                {
                    return;
                }

                lock (m_Owner.m_Lock)
                {
                    m_Owner.m_Running = this;
                }

                try
                {
                    m_Result = m_Method.DynamicInvoke(m_Args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    m_Exception = e.InnerException ?? e;
                }
                catch (Exception e)
                {
                    m_Exception = e;
                }
                finally
                {
                    lock (m_Owner.m_Lock)
                    {
                        m_Owner.m_Running = null;
                    }

                    m_IsCompleted = true;
                    m_Done.Set();
                    m_Owner.Completed(this);
                }
            }

            public object GetResult()
            {
                m_Done.WaitOne();
                if (m_IsCanceled && !m_IsCompleted)
                {
                    throw new OperationCanceledException("The call was canceled before it ran.");
                }

                if (m_Exception != null)
                {
                    throw m_Exception;
                }

                return m_Result;
            }

            public bool IsCompleted
            {
                get { return m_IsCompleted; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return m_Done; }
            }

            public object AsyncState
            {
                get { return null; }
            }

            public bool CompletedSynchronously
            {
                get { return false; }
            }

            public bool IsCanceled
            {
                get { return m_IsCanceled; }
            }

            public bool Cancel()
            {
                lock (m_Owner.m_Lock)
                {
                    if (m_IsCompleted || m_Owner.m_Running == this)
                    {
                        return false;
                    }

                    m_IsCanceled = true;
                    m_Owner.m_Queue.Remove(this);
                    Monitor.PulseAll(m_Owner.m_Lock);
                }

                m_Done.Set();
                return true;
            }
        }

        /// <summary>
        ///     Holds back the calls of its jobs until disposed.
        /// </summary>
        private sealed class JobBarrier : IJobBarrier
        {
            private ThreadSynchronizer m_Owner;
            private readonly int[] m_JobIds;

            public JobBarrier(ThreadSynchronizer owner, int[] jobIds)
            {
                m_Owner = owner;
                m_JobIds = jobIds;
            }

            public void Dispose()
            {
                var owner = Interlocked.Exchange(ref m_Owner, null);
                if (owner != null)
                {
                    owner.ReleaseJobs(m_JobIds);
                }
            }
        }

        #endregion
    }
}
