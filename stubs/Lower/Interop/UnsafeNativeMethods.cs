// Stand-in for the host's Siemens.Automation.Basics.Interop.UnsafeNativeMethods: the Win32 wait
// calls (kernel32) that NonPumpingSynchronizationContext.Wait makes. Mono does not route waits
// through SynchronizationContext.Wait, so no native stand-in is needed for them.
using System;
using System.Runtime.InteropServices;

namespace Siemens.Automation.Basics.Interop
{
    /// <summary>Win32 wait calls.</summary>
    [CLSCompliant(false)]
    public static class UnsafeNativeMethods
    {
        /// <summary>WaitForMultipleObjectsEx.</summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WaitForMultipleObjectsEx(uint nCount, IntPtr[] pHandles, int bWaitAll, uint dwMilliseconds, int bAlertable);

        /// <summary>GetThreadId: the id of the thread of a handle, 0 if the handle is no thread.</summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetThreadId(IntPtr thread);
    }
}
