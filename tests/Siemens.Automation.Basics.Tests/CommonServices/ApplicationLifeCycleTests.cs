/*
 * Drives the hibernate service's window procedure directly with power messages, without a real
 * window or system event. A subclass reaches the protected WndProc and sends one message per power
 * event, and the test counts the start and resume events that follow.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.ApplicationLifeCycle.PowerManagement;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    // The hibernate service turns the power broadcasts of the system into its events.
    public sealed class ApplicationLifeCycleTests
    {
        /// <summary>
        /// Subclassing is needed only to call the protected WndProc of the service.
        /// </summary>
        private sealed class PowerBroadcasts : HibernateService
        {
            public PowerBroadcasts() : base(new AutoResetEvent(false)) { }

            public void Send(int powerEvent)
            {
                // The power event travels in wParam; no window handle is needed because the
                // procedure is called directly.
                Message message = Message.Create(IntPtr.Zero, 0x218, (IntPtr)powerEvent, IntPtr.Zero);
                WndProc(ref message);
            }
        }

        [Fact]
        public void SuspendStandbyAndItsQueryStartTheHibernationAndResumingEndsIt()
        {
            int started = 0, resumed = 0;
            using (var service = new PowerBroadcasts())
            {
                service.InternalHibernateStartEvent += (s, e) => started++;
                service.InternalHibernateResumeEvent += (s, e) => resumed++;

                // PBT_APMSUSPEND, PBT_APMSTANDBY, PBT_APMQUERYSUSPEND, PBT_APMPOWERSTATUSCHANGE, PBT_APMRESUMEAUTOMATIC
                foreach (int powerEvent in new[] { 0x4, 0x5, 0x0, 0xA, 0x12 })
                {
                    service.Send(powerEvent);
                }
            }

            // Of the five events, the two suspend events and the suspend query each start
            // hibernation, the status change starts nothing, and the automatic resume ends it
            // once: 3 and 1.
            Assert.Equal(3, started);
            Assert.Equal(1, resumed);
        }
    }
}
