// Stand-in for the host's Siemens.Automation.Basics.Interop.UnsafeNativeMethods: the Win32 wait
// calls (kernel32) that NonPumpingSynchronizationContext.Wait makes. Under Mono the handles are the
// runtime's own, which no native library can wait on, so the wait is done here, managed, on the
// handles the caller passes, with the results of the Win32 call.
using System;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Siemens.Automation.Basics.Interop
{
    /// <summary>Win32 wait calls.</summary>
    [CLSCompliant(false)]
    public static class UnsafeNativeMethods
    {
        private const uint WAIT_OBJECT_0 = 0x00000000;
        private const uint WAIT_ABANDONED_0 = 0x00000080;
        private const uint WAIT_TIMEOUT = 0x00000102;
        private const uint INFINITE = 0xFFFFFFFF;

        /// <summary>
        /// WaitForMultipleObjectsEx: waits for any (bWaitAll 0) or all of the first nCount handles.
        /// Returns WAIT_OBJECT_0 plus the index of the signalled handle (0 when all are waited
        /// for), WAIT_ABANDONED_0 plus the index of an abandoned mutex, or WAIT_TIMEOUT.
        /// </summary>
        public static uint WaitForMultipleObjectsEx(uint nCount, IntPtr[] pHandles, int bWaitAll, uint dwMilliseconds, int bAlertable)
        {
            var handles = new WaitHandle[nCount];
            for (int i = 0; i < handles.Length; ++i)
            {
                handles[i] = new HandleWait(pHandles[i]);
            }
            int timeout = dwMilliseconds == INFINITE ? Timeout.Infinite : (int)Math.Min(dwMilliseconds, int.MaxValue);
            try
            {
                if (bWaitAll != 0)
                {
                    return WaitHandle.WaitAll(handles, timeout) ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
                }
                int index = WaitHandle.WaitAny(handles, timeout);
                return index == WaitHandle.WaitTimeout ? WAIT_TIMEOUT : WAIT_OBJECT_0 + (uint)index;
            }
            catch (AbandonedMutexException e)
            {
                return WAIT_ABANDONED_0 + (uint)Math.Max(e.MutexIndex, 0);
            }
        }

        /// <summary>
        /// GetThreadId: the id of the thread of a handle, 0 if the handle is no thread. Mono hands
        /// managed code no thread handles, only those of wait handles, so no handle is a thread's.
        /// </summary>
        public static uint GetThreadId(IntPtr thread)
        {
            return 0;
        }

        /// <summary>A wait handle over a handle that its owner keeps and closes.</summary>
        private sealed class HandleWait : WaitHandle
        {
            public HandleWait(IntPtr handle)
            {
                SafeWaitHandle = new SafeWaitHandle(handle, false);
            }
        }
    }
}
