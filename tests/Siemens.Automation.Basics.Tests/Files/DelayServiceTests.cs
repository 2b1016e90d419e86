/*
 * Checks the delay service loaded from a fresh application context. A delayed action runs after
 * its delay, and its request goes from pending to invoked. A request cancelled before its delay
 * has passed never runs. A negative delay and a null context are both refused. The context is
 * closed after each test.
 */
using System;
using System.Threading;
using Siemens.Automation.Basics.DelayService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    public class DelayServiceTests : IDisposable
    {
        private readonly WorkingContext m_Context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);

        public void Dispose()
        {
            m_Context.Close();
        }

        [Fact]
        public void A_delayed_invocation_runs_after_its_delay_and_a_cancelled_one_never()
        {
            IDelayService service = DelayServiceAccess.LoadFromWorkingContext(m_Context);

            var done = new ManualResetEventSlim();
            // The delay is 50 ms. The request is pending right after Invoke, and the wait below
            // allows up to 10 s for the action to run.
            var request = service.Invoke(() => done.Set(), 50);
            Assert.True(request.IsPending);
            Assert.True(done.Wait(10000));
            Assert.True(request.IsInvoked);

            bool ran = false;
            var cancelled = service.Invoke(() => ran = true, 200);
            // The cancel comes well before the 200 ms delay is up, and the 500 ms sleep gives the
            // action more than twice its delay in which it could have run.
            cancelled.Cancel();
            Thread.Sleep(500);
            Assert.False(ran);
            Assert.True(cancelled.IsCanceled());
            Assert.False(cancelled.IsPending);
        }

        [Fact]
        public void A_negative_delay_is_refused()
        {
            IDelayService service = DelayServiceAccess.LoadFromWorkingContext(m_Context);

            // A delay of -1 is out of range, and a null context is refused when the service is
            // loaded.
            Assert.Throws<ArgumentOutOfRangeException>(() => service.Invoke(() => { }, -1));
            Assert.Throws<ArgumentNullException>(() => DelayServiceAccess.LoadFromWorkingContext(null));
        }
    }
}
