/*
 * Waits for running tasks, either in a blocking loop or from a Windows Forms timer, and passes
 * cancel requests from a platform progress on to the task. It also copies the task's reported step
 * back into that progress. TaskAdapter pairs one CancellationTokenSource with one step value: the
 * task side gets the token and an IProgress<int>, and the waiting side reads and cancels through
 * ITaskControl. Several weighted declarations can be merged into one, whose task waits for all
 * sub-tasks and whose step is their weighted average. Every wait path goes through
 * WaitOneInterval, which forwards cancellation before each wait and updates progress after each
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.ProgressService;
using Timer = System.Windows.Forms.Timer;

namespace Siemens.Automation.Basics.Threading.Tasks
{
    internal sealed class TaskAdapter : ITaskControl
    {
        /// <summary>
        /// One object serves both sides: the task reports through IProgress&lt;int&gt; or
        /// IProgress.Update, and the waiting side reads Value and cancels through Cts.
        /// </summary>
        private sealed class State : IProgress<int>, IProgress, IDisposable
        {
            public CancellationTokenSource Cts { get; } = new CancellationTokenSource();
            public int Value { get; private set; }

            public void Report(int value)
            {
                // Only the latest value is kept, so several reports between two polls overwrite
                // each other.
                Value = value;
            }

            public void Dispose()
            {
                Cts.Dispose();
            }

            public void Update(UpdateParameters parameters)
            {
                Value = parameters.Step;
            }

            public bool IsCancelRequested
            {
                get { return Cts.IsCancellationRequested; }
            }
        }

        private readonly State m_State = new State();

        public IProgress GetPlatformProgress()
        {
            return m_State;
        }

        /// <summary>
        /// Create the adapter for the task side.
        /// </summary>
        public IProgress<int> GetSystemProgress()
        {
            return m_State;
        }

        /// <summary>
        /// Create the cancel token for the task side.
        /// </summary>
        public CancellationToken GetCancellationToken()
        {
            return m_State.Cts.Token;
        }

        /// <summary>
        ///     Method related to ITaskControl.
        /// </summary>
        int ITaskControl.Step
        {
            // Returns the last value the task reported; WaitOneInterval copies it into the
            // platform progress after each interval that timed out.
            get { return m_State.Value; }
        }

        /// <summary>
        ///     Method related to ITaskControl.
        /// </summary>
        void ITaskControl.RequestCancel()
        {
            m_State.Cts.Cancel();
        }


        public void Dispose()
        {
            m_State.Dispose();
        }
    }

    /// <summary>
    /// Pairs a task with an optional control; without a control the task is still waited on but
    /// receives no cancel and shows no step.
    /// </summary>
    internal class TaskDeclaration
    {
        public Task Task { get; set; }
        public ITaskControl TaskControl { get; set; }
    }

    internal class TaskDeclarationWeighted : TaskDeclaration
    {
        /// <summary>
        /// Relative share of this declaration in the combined step; Combine requires it above zero
        /// whenever a control is set.
        /// </summary>
        public int Weight { get; set; }
    }

    internal static class TaskSynchronization
    {
        private static bool WaitOneInterval(TaskDeclaration taskDeclaration, IProgress progress,
                                            int millisecondsPollingDelay)
        {
            // Cancellation is forwarded before each wait, so a cancel request reaches the task
            // within one polling interval.
            if (progress != null && progress.IsCancelRequested && taskDeclaration.TaskControl != null)
            {
                taskDeclaration.TaskControl.RequestCancel();
            }

            // Task.Wait returns true on completion and throws AggregateException when the task
            // faulted or was cancelled; with a delay of 0 it only checks and does not block.
            if (taskDeclaration.Task.Wait(millisecondsPollingDelay))
            {
                return true;
            }

            if (progress != null && taskDeclaration.TaskControl != null)
            {
                progress.Update(new UpdateParameters
                {
                    Step = taskDeclaration.TaskControl.Step
                });
            }
            return false;
        }

        private sealed class CombinedProgress : ITaskControl
        {
            /// <summary>
            /// Holds the lazy filter built in Combine, so each access enumerates the declarations
            /// again and reads every control's current step.
            /// </summary>
            private readonly IEnumerable<TaskDeclarationWeighted> m_taskDeclarations;

            public CombinedProgress(IEnumerable<TaskDeclarationWeighted> declarations)
            {
                m_taskDeclarations = declarations;
            }

            int ITaskControl.Step
            {
                get
                {
                    // With no controlled declarations the sum is zero and the step is reported
                    // as zero.
                    int weightSum = m_taskDeclarations.Select(p => p.Weight).Sum();
                    if (weightSum == 0)
                    {
                        return 0;
                    }

                    // Integer weighted average, truncated: steps 50 and 100 with weights 1 and 3
                    // give (50 + 300) / 4 = 350 / 4 = 87.
                    return
                        m_taskDeclarations
                            .Select(p => p.TaskControl.Step*p.Weight)
                            .Sum()
                        /weightSum;
                }
            }

            void ITaskControl.RequestCancel()
            {
                foreach (ITaskControl tc in m_taskDeclarations.Select(p => p.TaskControl))
                {
                    tc.RequestCancel();
                }
            }

            void IDisposable.Dispose()
            {
                foreach (ITaskControl tc in m_taskDeclarations.Select(p => p.TaskControl))
                {
                    tc.Dispose();
                }
            }
        }

        private static ITaskControl CombineProgress(IEnumerable<TaskDeclarationWeighted> taskDeclarations)
        {
            return new CombinedProgress(taskDeclarations);
        }

        private static Task CombineTasks(IEnumerable<Task> enumTasks)
        {
            // The combined task runs on the thread pool and blocks there on the sub-tasks, not on
            // the caller's thread.
            return Task.Factory.StartNew(() =>
            {
                // Names the pool thread only when it has no name yet.
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = "TaskSynchronzation Combine Thread";
                }

                Task[] tasks = enumTasks.ToArray();
                var cancelledTasks = new List<Task>();

                try
                {
                    for (;;)
                    {
                        // Each pass waits only on the tasks not yet known to be cancelled.
                        Task[] runningTasks = tasks.Where(t => !cancelledTasks.Contains(t)).ToArray();

                        if (runningTasks.Length == 0)
                        {
                            // Reached when every sub-task was cancelled; the combined task then
                            // ends with this exception.
                            throw new OperationCanceledException("all sub tasks were cancelled");
                        }

                        try
                        {
                            // WaitAll returns only after all the given tasks have ended, and
                            // throws if any of them faulted or was cancelled.
                            Task.WaitAll(runningTasks);
                            return; //nicht mehr notfalls manuell canceln
                        }
                        catch (AggregateException)
                        {
                            var excList = new List<Exception>();
                            // Cancelled tasks are dropped and the loop waits again on the rest,
                            // which have already ended, so the next WaitAll returns at once. For
                            // example, three tasks with one cancelled and two completed succeed on
                            // the second pass.
                            cancelledTasks.AddRange(runningTasks.Where(tsk => tsk.IsCanceled));
                            excList.AddRange(runningTasks.Where(tsk => tsk.IsFaulted).Select(tsk => tsk.Exception));
                            if (excList.Count > 0)
                            {
                                // Any fault outweighs the cancellations: the faults are thrown
                                // together and the combined task fails.
                                throw new AggregateException(excList);
                            }
                        }
                    }
                }
                finally
                {
                    // The sub-tasks passed in are disposed once the combined task ends, on every
                    // exit path.
                    foreach (Task task in tasks)
                    {
                        task.Dispose();
                    }
                }
            });
        }

        private static TaskDeclaration Combine(IEnumerable<TaskDeclarationWeighted> taskDeclarations)
        {
            // The list is built once, so the checks and the later lazy filters all see the same
            // declarations.
            List<TaskDeclarationWeighted> tds = taskDeclarations.ToList();

            if (tds.Count <= 0)
            {
                throw new ArgumentException("no TaskDeclaration passed", "taskDeclarations");
            }

            // Declarations without a control may have any weight, because they do not enter the
            // weighted step.
            if (tds.Where(d => d.TaskControl != null).Any(p => p.Weight <= 0))
            {
                throw new ArgumentException("Weight must be greater zero if Control is set", "taskDeclarations");
            }

            if (tds.Any(d => d.Task == null))
            {
                throw new ArgumentException("Task properties must be set", "taskDeclarations");
            }

            // A single declaration is returned unchanged, so its own task and control are waited
            // on directly, without an extra pool task.
            if (tds.Count == 1)
            {
                return tds[0];
            }

            // The combined control is built even when no declaration has a control; its step is
            // then 0 and a cancel reaches nothing.
            return new TaskDeclaration
            {
                Task = CombineTasks(tds.Select(d => d.Task)),
                TaskControl = CombineProgress(tds.Where(d => d.TaskControl != null))
            };
        }

        /// <summary>
        /// Freeze the caller until the task has ended.
        /// </summary>
        public static void Wait(TaskDeclaration taskDeclaration, IProgress progress)
        {
            Wait(taskDeclaration, progress, PollingDelay);
        }

        /// <summary>
        /// Freeze the caller until the task has ended.
        /// </summary>
        public static void Wait(TaskDeclaration taskDeclaration, IProgress progress, int millisecondsPollingDelay)
        {
            if (taskDeclaration.Task == null)
            {
                throw new ArgumentException("Task property must be set", "taskDeclaration");
            }
            // The loop body is empty: each call waits one interval, so the caller stays blocked
            // until the task ends or throws. With the default 100 ms and a task that needs 250 ms,
            // three intervals run, and progress is updated after the first two.
            do
            {
            } while (!WaitOneInterval(taskDeclaration, progress, millisecondsPollingDelay));
        }

        /// <summary>
        /// Freeze the caller until all tasks have ended.
        /// </summary>
        public static void WaitAll(TaskDeclarationWeighted[] taskDeclarations, IProgress progress)
        {
            WaitAll(taskDeclarations, progress, PollingDelay);
        }

        /// <summary>
        /// Freeze the caller until all tasks have ended.
        /// </summary>
        public static void WaitAll(TaskDeclarationWeighted[] taskDeclarations, IProgress progress,
                                   int millisecondsPollingDelay)
        {
            // Combine validates and merges first, so an empty array or a bad weight throws before
            // any waiting starts.
            Wait(Combine(taskDeclarations), progress, millisecondsPollingDelay);
        }

        /// <summary>
        /// Start an asynchronous freezing of the caller until the task has ended. Get a C# event to signal that the wait is completed.
        /// </summary>
        public static IWaitAsync WaitAsync(TaskDeclaration taskDeclaration, IProgress progress)
        {
            return WaitAsync(taskDeclaration, progress, PollingDelay);
        }

        /// <summary>
        /// Start an asynchronous freezing of the caller until the task has ended. Get a C# event to signal that the wait is completed.
        /// </summary>
        public static IWaitAsync WaitAsync(TaskDeclaration taskDeclaration, IProgress progress,
                                           int millisecondsPollingDelay)
        {
            return new WaitAsyncImpl(taskDeclaration, progress, millisecondsPollingDelay);
        }

        private sealed class WaitAsyncImpl : IWaitAsync
        {
            /// <summary>
            /// A Windows Forms timer raises Tick through the message loop of the thread that
            /// created it, so Completed is raised on that thread and needs a running message pump.
            /// </summary>
            private Timer m_timer;
            private readonly TaskDeclaration m_taskDeclaration;

            private event EventHandler<WaitCompletedEventArgs> Completed;

            public WaitAsyncImpl(TaskDeclaration taskDeclaration, IProgress progress, int millisecondsPollingDelay)
            {
                m_timer = new Timer
                {
                    Enabled = true,
                    Interval = millisecondsPollingDelay
                };

                m_timer.Tick += (s, e) =>
                {
                    bool completed;
                    try
                    {
                        // A delay of 0 makes each tick a check that does not block, so the timer's
                        // thread is not held.
                        completed = WaitOneInterval(taskDeclaration, progress, 0);
                    }
                    catch (AggregateException)
                    {
                        // A faulted or cancelled task also ends the wait, instead of throwing out
                        // of the tick handler.
                        completed = true;
                    }
                    if (completed)
                    {
                        // The timer is disposed before the event is raised, so no further tick
                        // runs.
                        m_timer.Dispose();
                        if (Completed != null)
                        {
                            Completed(this, new WaitCompletedEventArgs(taskDeclaration.Task));
                        }
                    }
                };
                m_taskDeclaration = taskDeclaration;
            }

            event EventHandler<WaitCompletedEventArgs> IWaitAsync.Completed
            {
                add { Completed += value; }
                remove { Completed -= value; }
            }

            TaskDeclaration IWaitAsync.TaskDeclaration
            {
                get { return m_taskDeclaration; }
            }

            void IDisposable.Dispose()
            {
                if (m_timer != null)
                {
                    m_timer.Dispose();
                }
                m_timer = null;

                // Clears Task and TaskControl on the declaration object itself, which is the
                // object passed in and the one exposed as TaskDeclaration.
                if (m_taskDeclaration.Task != null)
                {
                    m_taskDeclaration.Task.Dispose();    
                }
                m_taskDeclaration.Task = null;

                if (m_taskDeclaration.TaskControl != null)
                {
                    m_taskDeclaration.TaskControl.Dispose();
                }
                m_taskDeclaration.TaskControl = null;
            }
        }

        /// <summary>
        /// Create the task proxy for the caller side.
        /// </summary>
        public static TaskAdapter CreateTaskAdapter()
        {
            return new TaskAdapter();
        }

        /// <summary>
        /// Start an asynchronous freezing of the caller until all tasks have ended. Get a C# event to signal that the wait is completed.
        /// </summary>
        public static IWaitAsync WaitAllAsync(TaskDeclarationWeighted[] taskDeclarations, IProgress progress,
                                              int millisecondsPollingDelay)
        {
            return WaitAsync(Combine(taskDeclarations), progress, millisecondsPollingDelay);
        }

        /// <summary>
        /// Default polling interval in milliseconds, used by the overloads that take no delay.
        /// </summary>
        private const int PollingDelay = 100;

        internal static class Test
        {
            /// <summary>
            /// Exposes the private Combine to other code in the assembly.
            /// </summary>
            public static TaskDeclaration Combine(IEnumerable<TaskDeclarationWeighted> taskDeclarations)
            {
                return TaskSynchronization.Combine(taskDeclarations);
            }
        }
    }

    internal class WaitCompletedEventArgs : EventArgs
    {
        private readonly Task m_task;

        internal WaitCompletedEventArgs(Task task)
        {
            m_task = task;
        }

        private Task Task
        {
            get { return m_task; }
        }
    }
}
