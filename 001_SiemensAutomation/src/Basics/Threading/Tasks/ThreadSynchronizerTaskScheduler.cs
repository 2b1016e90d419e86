using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.Basics.Threading.Tasks
{
	/// <summary>
	///   Executes a task on a synchronization source (e. g. a worker thread or the main thread
	///   of an application).
	/// </summary>
	/// <remarks>
	///   This task scheduler is basically a variation of a <see cref="SynchronizationContextTaskScheduler" />,
	///   but <see cref="TaskScheduler.TryExecuteTaskInline" /> method has been overwriten to exhibit a
	///   behavior closer to a <see cref="System.Windows.Threading.Dispatcher" /> and fit our need.
	/// </remarks>
	internal sealed class ThreadSynchronizerTaskScheduler : TaskScheduler
	{
		/// <summary>
		/// All work is marshalled through this synchronizer; inline execution is allowed only when
		/// it reports that no invoke is required.
		/// </summary>
		private readonly ISynchronizeInvoke m_ThreadSynchronizer;
		private readonly System.Action<Task> m_ExecuteTask;
		/// <summary>
		/// Cached once so each queued task does not allocate new delegates for execution and
		/// completion.
		/// </summary>
		private readonly System.Action<Task, object> m_EnsureEndInvoke;

		/// <summary>
		///   Creates a task scheduler that targets the thread synchronizer from the current
		///   working context.
		/// </summary>
		/// <returns>A new <see cref="ThreadSynchronizerTaskScheduler" />.</returns>
		public static ThreadSynchronizerTaskScheduler FromCurrentWorkingContext()
		{
			// Only the application working context of the business logic is consulted; a thread
			// outside any working context gets an exception rather than a scheduler.
			var workingContext = WorkingContext.ApplicationWorkingContextInBusinessLogic;
			if (workingContext == null)
				throw new System.InvalidOperationException("This thread does not belong to a working context.");

			return FromWorkingContextCore(workingContext);
		}

		/// <summary>
		///   Creates a task scheduler that targets the thread synchronizer from the specified
		///   working context.
		/// </summary>
		/// <param name="workingContext">The working context passed in.</param>
		/// <returns>A new <see cref="ThreadSynchronizerTaskScheduler" />.</returns>
		public static ThreadSynchronizerTaskScheduler FromWorkingContext(IWorkingContext workingContext)
		{
			if (workingContext == null) throw new System.ArgumentNullException("workingContext");

			return FromWorkingContextCore(workingContext);
		}

		/// <summary>
		/// Indicates the maximum concurrency level this
		///            <see cref="T:System.Threading.Tasks.TaskScheduler" /> is able to
		///            support.
		/// </summary>
		/// <value>
		/// Returns an Int32 that represents the maximum concurrency
		///            level. The default scheduler returns <see cref="P:System.Int32.MaxValue" />.
		/// </value>
		public override int MaximumConcurrencyLevel
		{
			// Fixed at 1 because every task runs on the single synchronizing thread.
			get;
		} = 1;

		internal ThreadSynchronizerTaskScheduler(ISynchronizeInvoke threadSynchronizer)
		{
			m_ThreadSynchronizer = threadSynchronizer;
			// The result of TryExecuteTask is discarded; a task already run inline or cancelled
			// simply yields false here.
			m_ExecuteTask = t => TryExecuteTask(t);
			m_EnsureEndInvoke = (_, state) => EnsureEndInvoke((System.IAsyncResult) state);
		}

		private static ThreadSynchronizerTaskScheduler FromWorkingContextCore(IWorkingContext workingContext)
		{
			// The loaded object is cast directly, so a component that does not implement
			// ISynchronizeInvoke fails here with an InvalidCastException.
			return new ThreadSynchronizerTaskScheduler(
				(ISynchronizeInvoke) workingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer", true));
		}

		/// <summary>
		/// Queues a <see cref="T:System.Threading.Tasks.Task" /> to the scheduler.
		/// </summary>
		/// <param name="task">The <see cref="T:System.Threading.Tasks.Task" /> to be
		///            queued.</param>
		/// <exception cref="T:System.ArgumentNullException">The <paramref name="task" /> argument is null.</exception>
		protected override void QueueTask(Task task)
		{
			if (task == null) throw new System.ArgumentNullException("task");

			// Ensure asynchronous execution of the task..
			var asyncResult = m_ThreadSynchronizer.BeginInvoke(m_ExecuteTask, new object[] { task });

			// .. and ensure BeginInvoke is properly completed.
			task.ContinueWith(m_EnsureEndInvoke, asyncResult, Default);
		}

		/// <summary>
		/// Determines whether the provided <see cref="T:System.Threading.Tasks.Task" />
		///            can be executed synchronously in this call, and if it can, executes it.
		/// </summary>
		/// <param name="task">The <see cref="T:System.Threading.Tasks.Task" /> to be
		///            executed.</param>
		/// <param name="taskWasPreviouslyQueued">A Boolean that denotes whether or not task has previously been
		///            queued. If this parameter is True, then the task may have been queued
		///            (scheduled) prior to the call.</param>
		/// <returns>
		/// A Boolean value indicating whether the task was executed inline.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">The <paramref name="task" /> was null.</exception>
		protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
		{
			// Inline execution happens only when the caller already is the synchronizing thread,
			// much like a dispatcher; from any other thread the task stays queued and false is
			// returned.
			return !m_ThreadSynchronizer.InvokeRequired && TryExecuteTask(task);
		}

		/// <summary>
		/// For debugger support only, generates an enumerable of <see cref="T:System.Threading.Tasks.Task" /> instances
		///            currently queued to the scheduler waiting to be executed.
		/// </summary>
		/// <returns>
		/// An enumerable that allows a debugger to traverse the tasks currently queued
		///            to this scheduler.
		/// </returns>
		/// <exception cref="T:System.NotSupportedException">This scheduler is unable to generate a list of queued tasks at this time.</exception>
		protected override IEnumerable<Task> GetScheduledTasks()
		{
			// Queued work lives inside the synchronizer, so the debugger is always shown an empty
			// list.
			return Enumerable.Empty<Task>();
		}

		private void EnsureEndInvoke(System.IAsyncResult asyncResult)
		{
			try
			{
				// The synchronizer is expected to also implement ISynchronizer; otherwise the cast
				// throws and falls into the crash-report handling below.
				var synchronizer = (Siemens.Automation.Basics.Synchronizer.ISynchronizer) m_ThreadSynchronizer;
				// Once the synchronizer has stopped, EndInvoke is skipped so shutdown does not
				// surface errors for work that can no longer finish.
				if (synchronizer.IsOperational == false) return;

				try
				{
					m_ThreadSynchronizer.EndInvoke(asyncResult);
				}
				catch (System.InvalidOperationException)
				{
					// An InvalidOperationException is tolerated only if the synchronizer stopped
					// during the call; while it is still operational it is rethrown.
					if (synchronizer.IsOperational) throw;
				}
			}
			catch (System.Exception exception)
			{
				// Any failure is turned into a crash report when the diagnostic client is
				// available; it is rethrown only when no handler exists or the report could not be
				// produced.
				if (!Siemens.Automation.Diagnostics.Client.DiagnosticServices.IsClientHandlerInitialized() ||
					!Siemens.Automation.Diagnostics.Client.DiagnosticServices.GenerateCrashReport(exception))
					throw;
			}
		}
	}
}
