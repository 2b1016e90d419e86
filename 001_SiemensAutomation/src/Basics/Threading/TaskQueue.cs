/*
 * Runs queued actions one at a time on a single background task, each receiving the same sink
 * object. QueueTask adds to a bounded BlockingCollection and blocks while it is full, and
 * ProcessQueue drains it until adding is completed. If an action throws, the consumer ends and
 * cancels the enqueue token, and later QueueTask or Dispose calls rethrow that failure wrapped in
 * TaskQueueException. Dispose completes adding, waits for pending actions to finish, then releases
 * the collection.
 */
namespace Siemens.Automation.Basics.Threading
{
	using System;
	using System.Collections.Concurrent;
	using System.Threading;
	using System.Threading.Tasks;

	internal static class TaskQueue
	{
		internal static ITaskQueue<T> Create<T>(int capacity, T taskSink)
		{
			return new TaskQueueImpl<T>(capacity, taskSink);
		}

		private class TaskQueueImpl<TSink> : ITaskQueue<TSink>, IDisposable
		{
			private readonly CancellationToken m_cancelEnqueue;
			private readonly Task m_executionTask;
			private readonly BlockingCollection<Action<TSink>> m_queue;
			/// <summary>
			/// Set to 1 once by Dispose through Interlocked.Exchange; any nonzero value makes
			/// QueueTask throw ObjectDisposedException.
			/// </summary>
			private int m_disposed;

			public TaskQueueImpl(int capacity, TSink sink)
			{
				var queue = new BlockingCollection<Action<TSink>>(capacity);
				var cts = new CancellationTokenSource();

				m_queue = queue;
				m_cancelEnqueue = cts.Token;
				// The token source goes only to the consumer, which cancels it when it stops, so a
				// producer blocked on a full queue wakes up instead of waiting forever.
				m_executionTask = Task.Factory.StartNew(ProcessQueue, new ProcessData(queue, sink, cts));
			}

			void ITaskQueue<TSink>.QueueTask(Action<TSink> action)
			{
				if (m_disposed > 0)
				{
					throw new ObjectDisposedException("already disposed");
				}

				try
				{
					// Blocks while the count equals capacity; cancellation comes only once the
					// consumer loop has ended, for example because an action threw.
					m_queue.Add(action, m_cancelEnqueue);
				}
				catch (OperationCanceledException)
				{
					try
					{
						// Waiting makes sure the task is completed so ThrowInnerException can read
						// its exception; the AggregateException from Wait is dropped in favour of
						// the unwrapped one.
						m_executionTask.Wait();
					}
					catch (AggregateException)
					{
					}

					ThrowInnerException(m_executionTask);
				}
			}

			private static void ThrowInnerException(Task task)
			{
				if (!task.IsCompleted)
				{
					throw new ArgumentException("task must be completed", "task");
				}

				AggregateException ex = task.Exception;
				if (ex == null)
				{
					throw new ArgumentException("task did not terminate with AggregateException", "task");
				}

				if (ex.InnerExceptions.Count != 1)
				{
					throw new ArgumentException("task collected more than one exception", "task");
				}

				throw new TaskQueueException(ex.InnerExceptions[0]);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					// Exchange returns the old value, so only the first Dispose call runs Shutdown
					// and later calls return at once.
					if (Interlocked.Exchange(ref m_disposed, 1) > 0) return;

					Shutdown();
				}
			}

			private void Shutdown()
			{
				BlockingCollection<Action<TSink>> queue = m_queue;
				queue.CompleteAdding();
				Task execution = m_executionTask;
				if (execution != null)
				{
					try
					{
						execution.Wait();
						execution.Dispose();
					}
					catch (AggregateException)
					{
						ThrowInnerException(execution);
					}
				}

				queue.Dispose();
			}

			private static void ProcessQueue(object data)
			{
				var context = (ProcessData) data;
				try
				{
					// ReSharper disable once PossibleNullReferenceException
					foreach (var task in context.Queue.GetConsumingEnumerable())
					{
						// Actions run in insertion order on this one task, so they never overlap
						// on the sink.
						task(context.Sink);
					}
				}
				finally
				{
					// Runs even when an action throws, so blocked producers are released while the
					// exception still faults the task.
					context.Cts.Cancel();
				}
			}

			private class ProcessData
			{
				public readonly BlockingCollection<Action<TSink>> Queue;
				public readonly CancellationTokenSource Cts;
				public readonly TSink Sink;

				public ProcessData(BlockingCollection<Action<TSink>> queue, TSink sink, CancellationTokenSource cts)
				{
					Queue = queue;
					Sink = sink;
					Cts = cts;
				}
			}
		}
	}
}
