/*
 * Checks threads that the thread factory builds from a configuration. A thread with a Run action
 * runs it on a thread of its own, in a working context of its own with the Application
 * environment. A thread without Run serves calls through ISynchronizeInvoke: it runs them on
 * itself and hands their exceptions back to EndInvoke. An exception thrown by Setup reaches the
 * caller of Create, wrapped in a ThreadActionException.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.Basics.Threading;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class ThreadFactoryTests
    {
        [Fact]
        public void A_thread_from_the_factory_runs_in_a_working_context_of_its_own()
        {
            // Each Run action fills one slot, and the arrays are read only after Stop and Dispose.
            var contexts = new IWorkingContext[2];
            var environments = new WorkingContextEnvironment[2];
            var runThreads = new Thread[2];
            for (int i = 0; i < 2; i++)
            {
                int n = i;
                var thread = ThreadFactory.Create().Create(new ThreadConfiguration
                {
                    Name = "files test thread " + n,
                    Run = wc =>
                    {
                        contexts[n] = wc;
                        environments[n] = wc.WorkingContextEnvironment;
                        runThreads[n] = Thread.CurrentThread;
                    }
                });
                // The test expects Run to have finished once Stop and Dispose return, since the
                // assertions read its results afterwards.
                thread.Stop();
                thread.Dispose();
            }

            Assert.NotNull(contexts[0]);
            Assert.NotSame(contexts[0], contexts[1]);
            Assert.Equal(WorkingContextEnvironment.Application, environments[0]);
            Assert.NotSame(Thread.CurrentThread, runThreads[0]);
            Assert.NotSame(runThreads[0], runThreads[1]);
        }

        [Fact]
        public void A_thread_without_run_action_dispatches_calls_through_its_thread_synchronizer()
        {
            using (var thread = ThreadFactory.Create().Create(new ThreadConfiguration { Name = "files synchronizer thread" }))
            {
                var synchronizer = ((ISynchronizeInvoke)thread);
                Assert.True(synchronizer.InvokeRequired);

                // The call returns the name of the thread it runs on, which proves it ran on the
                // factory thread.
                Func<int, string> call = n => Thread.CurrentThread.Name + ":" + n;
                Assert.Equal("files synchronizer thread:7", synchronizer.Invoke(call, new object[] { 7 }));

                Func<int> failing = () => throw new InvalidOperationException("failed on the thread");
                // EndInvoke rethrows the exception raised on the thread, with its message
                // unchanged.
                var e = Assert.Throws<InvalidOperationException>(() => synchronizer.EndInvoke(synchronizer.BeginInvoke(failing, null)));
                Assert.Equal("failed on the thread", e.Message);
            }
        }

        [Fact]
        public void A_failing_setup_is_reported_to_the_creator()
        {
            // Setup throws, so Create is expected to throw instead of returning a thread.
            var e = Assert.Throws<ThreadActionException>(() => ThreadFactory.Create().Create(new ThreadConfiguration
            {
                Setup = wc => throw new InvalidOperationException("setup failed"),
                Run = wc => { }
            }));

            Assert.Equal("setup failed", e.InnerException.Message);
        }
    }
}
