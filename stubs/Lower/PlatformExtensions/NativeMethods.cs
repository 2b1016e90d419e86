// Stand-in for the host's Siemens.Automation.Basics.PlatformExtensions.NativeMethods: the Win32
// memory-status and GUI-resource calls (kernel32, user32). Under Mono, kernel32 and user32 are
// mapped to stubs/native (Siemens.Stubs.Lower.dll.config), which computes the figures on this
// machine.
using System;
using System.Runtime.InteropServices;

namespace Siemens.Automation.Basics.PlatformExtensions
{
    /// <summary>Win32 calls for the memory status and the GUI resources of a process.</summary>
    [CLSCompliant(false)]
    public static class NativeMethods
    {
        /// <summary>MEMORYSTATUSEX.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MemoryStatusEx
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        /// <summary>MEMORYSTATUS (32-bit figures).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MemoryStatus
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public uint dwTotalPhys;
            public uint dwAvailPhys;
            public uint dwTotalPageFile;
            public uint dwAvailPageFile;
            public uint dwTotalVirtual;
            public uint dwAvailVirtual;
        }

        /// <summary>GlobalMemoryStatusEx: the memory status of the machine.</summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalMemoryStatusEx(ref MemoryStatusEx lpBuffer);

        /// <summary>GlobalMemoryStatus: the memory status of the machine, 32-bit figures.</summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalMemoryStatus(ref MemoryStatus lpBuffer);

        /// <summary>GetGuiResources: the GDI (flags 0) or USER (flags 1) objects of a process.</summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetGuiResources(IntPtr hProcess, uint uiFlags);
    }
}
