/*
 * Calls the wait of a non-pumping synchronization context on the raw handles of two manual-reset
 * events, one unset and one set. Waiting for any handle returns the index of a signalled handle.
 * Once both events are unset, a short wait returns WaitHandle.WaitTimeout.
 */
using System;
using System.Threading;
using Siemens.Automation.Basics.SynchronizationContext;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Files
{
    // The non-pumping wait answers as the runtime's wait does.
    public class NonPumpingSynchronizationContextTests
    {
        [Fact]
        public void AWaitReturnsTheIndexOfTheSignalledHandleOrATimeout()
        {
            var context = new NonPumpingSynchronizationContext(null);
            using (var unset = new ManualResetEvent(false))
            using (var set = new ManualResetEvent(true))
            {
                // DangerousGetHandle gives raw handles without adding references, so the using
                // blocks must keep both events open through both waits.
                IntPtr[] handles = { unset.SafeWaitHandle.DangerousGetHandle(), set.SafeWaitHandle.DangerousGetHandle() };

                // With false, any one signalled handle ends the wait, and index 1 is the set
                // event.
                Assert.Equal(1, context.Wait(handles, false, 1000));
                set.Reset();
                // No handle is signalled now, so the 10 ms wait runs out.
                Assert.Equal(WaitHandle.WaitTimeout, context.Wait(handles, false, 10));
            }
        }
    }
}
