/*
 * Runs each delegate once after a delay, keeping every scheduled request in a lock-guarded pending
 * list until it is invoked or canceled. A request captures the caller's synchronization context,
 * and a one-shot timer calls Dispatch, which posts Invoke to that context or runs it on the timer
 * thread. Invoke and Cancel both try to move a state field away from pending, so only the first of
 * them takes effect. The winner disposes the timer and removes the request from the list, and
 * Detach cancels the requests still listed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DelayService
{
    /// <summary>
    ///     The DLC "Siemens.Automation.Basics.DelayService": invokes delegates after a delay. A
    ///     delegate is invoked in the synchronization context of the thread that asked for it (if
    ///     that thread has one), else on a thread-pool thread.
    /// </summary>
    [InternalUse]
    internal sealed class DelayService : IDlc, IDelayService
    {
        /// <summary>
        /// Guards m_Pending, which Schedule changes on the caller's thread and Remove changes from
        /// timer or context threads.
        /// </summary>
        private readonly object m_Lock = new object();
        private readonly List<DelayedInvocation> m_Pending = new List<DelayedInvocation>();
        private IWorkingContext m_WorkingContext;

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
            DelayedInvocation[] pending;
            lock (m_Lock)
            {
                // Copies the list, because Cancel calls Finish, which removes the entry, and
                // enumerating m_Pending while it shrinks would throw.
                pending = m_Pending.ToArray();
            }

            // Nothing runs after the service is gone.
            foreach (var invocation in pending)
            {
                invocation.Cancel();
            }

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

        #region IDelayService Members

        IDelegateInvokationRequest IDelayService.Invoke(Action action, int delayInterval)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Zero is allowed and fires the timer at once; a negative interval throws before
            // anything is scheduled.
            if (delayInterval < 0)
            {
                throw new ArgumentOutOfRangeException("delayInterval");
            }

            return Schedule(action, TimeSpan.FromMilliseconds(delayInterval));
        }

        IDelayedInvocation IDelayService.InvokeWhenIdle<T>(InvokeWhenIdleParams<T> args)
        {
            if (args == null || args.Action == null)
            {
                throw new ArgumentNullException("args");
            }

            // Reads Action and Data now, so the closure uses the values as they are at scheduling
            // time.
            var action = args.Action;
            var data = args.Data;
            return Schedule(() => action(data), args.DelayInterval);
        }

        IDelayedInvocation IDelayService.InvokeWhenIdle(InvokeWhenIdleParams args)
        {
            if (args == null || args.Action == null)
            {
                throw new ArgumentNullException("args");
            }

            return Schedule(args.Action, args.DelayInterval);
        }

        #endregion

        private DelayedInvocation Schedule(Action action, TimeSpan delay)
        {
            // SynchronizationContext.Current is read here on the scheduling thread; on the timer
            // thread it would usually differ.
            var invocation = new DelayedInvocation(this, action, System.Threading.SynchronizationContext.Current);
            lock (m_Lock)
            {
                // The entry is added before Start, so even a zero delay cannot fire Finish before
                // the entry is in the list, which would leave it listed forever.
                m_Pending.Add(invocation);
            }

            invocation.Start(delay);
            return invocation;
        }

        private void Remove(DelayedInvocation invocation)
        {
            lock (m_Lock)
            {
                m_Pending.Remove(invocation);
            }
        }

        /// <summary>
        ///     One delegate waiting for its time.
        /// </summary>
        private sealed class DelayedInvocation : IDelegateInvokationRequest, IDelayedInvocation
        {
            private readonly DelayService m_Owner;
            private readonly Action m_Action;
            private readonly System.Threading.SynchronizationContext m_Context;
            private readonly ManualResetEvent m_Done = new ManualResetEvent(false);
            private Timer m_Timer;
            /// <summary>
            /// The state only ever moves from 0 to 1 or from 0 to 2, through compare-exchange.
            /// </summary>
            private int m_State; // 0 pending, 1 invoked, 2 canceled

            public DelayedInvocation(DelayService owner, Action action, System.Threading.SynchronizationContext context)
            {
                m_Owner = owner;
                m_Action = action;
                m_Context = context;
            }

            public void Start(TimeSpan delay)
            {
                // An infinite period makes the timer fire once; keeping it in m_Timer lets Finish
                // dispose it.
                m_Timer = new Timer(_ => Dispatch(), null, delay, Timeout.InfiniteTimeSpan);
            }

            private void Dispatch()
            {
                if (m_Context != null)
                {
                    // A Cancel that runs after the post but before the context runs Invoke still
                    // wins, since Invoke checks the state first.
                    m_Context.Post(_ => Invoke(), null);
                }
                else
                {
                    Invoke();
                }
            }

            /// <summary>
            ///     Invokes the delegate now, unless it was invoked or canceled before.
            /// </summary>
            public void Invoke()
            {
                // Only a call that finds the state at 0 goes on; a repeated call, or one after
                // Cancel, returns without running the action.
                if (Interlocked.CompareExchange(ref m_State, 1, 0) != 0)
                {
                    return;
                }

                // Finish comes before the action, so the timer is disposed and the entry removed
                // even if the action throws; the finally still sets m_Done.
                Finish();
                try
                {
                    m_Action();
                }
                finally
                {
                    m_Done.Set();
                }
            }

            public bool Cancel()
            {
                // Returns false when the request already ran or was already canceled, for example
                // a second call to Cancel.
                if (Interlocked.CompareExchange(ref m_State, 2, 0) != 0)
                {
                    return false;
                }

                Finish();
                m_Done.Set();
                return true;
            }

            void IDelegateInvokationRequest.Cancel()
            {
                Cancel();
            }

            public bool IsCanceled
            {
                get { return m_State == 2; }
            }

            bool IDelegateInvokationRequest.IsCanceled()
            {
                return IsCanceled;
            }

            public bool IsInvoked
            {
                get { return m_State == 1; }
            }

            public bool IsPending
            {
                get { return m_State == 0; }
            }

            private void Finish()
            {
                // Exchange hands the timer to only one caller, so it is disposed at most once.
                var timer = Interlocked.Exchange(ref m_Timer, null);
                if (timer != null)
                {
                    timer.Dispose();
                }

                m_Owner.Remove(this);
            }
        }
    }
}
