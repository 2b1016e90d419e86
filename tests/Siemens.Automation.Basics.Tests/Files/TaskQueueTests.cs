/*
 * Checks a task queue created with a number and a sink object that every task receives. Tasks
 * queued in order reach the sink in that order. Disposing the queue is expected to finish the
 * queued work, and a task's failure comes out of Dispose as a TaskQueueException wrapping the
 * original exception.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Threading;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class TaskQueueTests
    {
        [Fact]
        public void Queued_tasks_run_in_order_on_the_sink()
        {
            var sink = new List<int>();
            // The list is not locked, so the expected count and order rely on the tasks reaching
            // it one at a time.
            using (var queue = TaskQueue.Create(2, sink))
            {
                for (int i = 0; i < 20; i++)
                {
                    // The copy gives each lambda its own number instead of the shared loop
                    // variable.
                    int n = i;
                    queue.QueueTask(s => s.Add(n));
                }
            }

            Assert.Equal(20, sink.Count);
            for (int i = 0; i < 20; i++)
            {
                Assert.Equal(i, sink[i]);
            }
        }

        [Fact]
        public void A_failing_task_is_reported_when_the_queue_is_disposed()
        {
            var queue = TaskQueue.Create(4, new List<int>());
            queue.QueueTask(s => throw new InvalidOperationException("task failed"));

            // The failure is not raised by QueueTask but surfaces at Dispose, with the task's
            // exception as the inner exception.
            var e = Assert.Throws<TaskQueueException>(() => queue.Dispose());
            Assert.Equal("task failed", e.InnerException.Message);
        }
    }
}
