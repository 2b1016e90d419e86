/*
 * Runs a task-producing delegate and blocks the caller until the task ends, while the progress
 * service shows a cancelable finite progress of 100 steps. The delegate gets the cancel token and
 * progress sink of a TaskAdapter. TaskSynchronization.Wait polls the task, passes the user's
 * cancel on to it and copies the reported step back into the progress. A wait that fails only
 * through cancellation becomes a single OperationCanceledException.
 */
using Siemens.Automation.Basics.Multilingual;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.CommonServices.ProgressService;

namespace Siemens.Automation.Basics.Threading.Tasks
{
    internal class TaskRunner : ITaskRunner
    {
        private readonly IProgressService m_ProgressService;

        public TaskRunner(IProgressService progressService)
        {
            if (progressService == null)
            {
                throw new ArgumentNullException(nameof(progressService));
            }

            m_ProgressService = progressService;
        }

        public TResult RunTask<TResult>(MultilingualText taskName,
            Func<CancellationToken, IProgress<int>, Task<TResult>> taskFactory)
        {
            using (IProgress progress = BeginFiniteCancelableProgress(taskName))
            {
                using (TaskAdapter ta = TaskSynchronization.CreateTaskAdapter())
                {
                    Task<TResult> task = taskFactory(ta.GetCancellationToken(), ta.GetSystemProgress());
                    try
                    {
                        var td = new TaskDeclaration {Task = task, TaskControl = ta};
                        // Blocks until the task ends; a faulted or cancelled task surfaces here as
                        // an AggregateException.
                        TaskSynchronization.Wait(td, progress);
                    }
                    catch (AggregateException ae) when (ContainsOnlyOperationCanceledExceptions(ae))
                    {
                        // Reached only when every flattened inner exception is a cancellation, so
                        // real faults keep propagating as the AggregateException.
                        throw new OperationCanceledException(GetDefaultOperationCanceledMessage(), ae);
                    }

                    // Wait has already thrown for a faulted or cancelled task, so Result here only
                    // reads a completed value.
                    return task.Result;
                }
            }
        }

        private static string GetDefaultOperationCanceledMessage()
        {
            // A fresh exception is created only to read the framework's default cancellation
            // message.
            return new OperationCanceledException().Message;
        }

        private static bool ContainsOnlyOperationCanceledExceptions(AggregateException ae)
        {
            // All returns true for an empty set, so an AggregateException without inner exceptions
            // also counts as a cancellation.
            return ae.Flatten().InnerExceptions.All(e => e is OperationCanceledException);
        }

        private IProgress BeginFiniteCancelableProgress(MultilingualText text)
        {
            // Steps is 100 and WaitOneInterval forwards the reported value unchanged as the step,
            // so a report of 50 shows as half done.
            return m_ProgressService
                .BeginProgress(new BeginProgressParameters
                {
                    ProgressType = ProgressType.Finite,
                    Text = text,
                    Steps = 100,
                    Cancelable = true
                });
        }
    }
}
