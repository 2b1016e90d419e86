using System;
using System.Runtime.InteropServices;
using Siemens.Automation.Basics.PlatformExtensions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance
{
    /// <summary>
    /// Provides total physical memory available on the system and the memory status.
    /// </summary>
    [CLSCompliant(false)]
    [PublicUse]
    public static class InstalledRAMInfo
    {
        /// <summary>
        /// Provides the memory status info
        /// </summary>
        /// <param name="memStatEx"></param>
        /// <returns></returns>
        static bool GetMemoryStatus(out NativeMethods.MemoryStatusEx memStatEx)
        {
            // dwLength must be set to the struct size before the call, or GlobalMemoryStatusEx
            // fails.
            memStatEx = new NativeMethods.MemoryStatusEx();
            memStatEx.dwLength = (uint)Marshal.SizeOf(memStatEx);

            if (NativeMethods.GlobalMemoryStatusEx(ref memStatEx))
                return true;
            else
            {
                // This fallback uses the older API, which has 32-bit fields. The extended members
                // are zeroed.
                NativeMethods.MemoryStatus memStat = new NativeMethods.MemoryStatus();

                if (NativeMethods.GlobalMemoryStatus(ref memStat))
                {
                    //copy information from MemoryStatus to MemoryStatusEx, setting extended members to zero
                    memStatEx.dwMemoryLoad = memStat.dwMemoryLoad;
                    memStatEx.ullAvailExtendedVirtual = 0;
                    memStatEx.ullAvailPageFile = memStat.dwAvailPageFile;
                    memStatEx.ullAvailPhys = memStat.dwAvailPhys;
                    memStatEx.ullAvailVirtual = memStat.dwAvailVirtual;
                    memStatEx.ullTotalPageFile = memStat.dwTotalPageFile;
                    memStatEx.ullTotalPhys = memStat.dwTotalPhys;
                    memStatEx.ullTotalVirtual = memStat.dwTotalVirtual;
                    return true;
                }
                else
                {
                    // On total failure the output is reset so callers never see partially filled
                    // data.
                    memStatEx = new NativeMethods.MemoryStatusEx();
                    return false;
                }
            }
        }
  
        /// <summary>
        /// The value is computed once per process. If both APIs fail it becomes ulong.MaxValue,
        /// which makes the RAM look unlimited.
        /// </summary>
        private static readonly Lazy<ulong> s_TotalPhysicalMemory = new Lazy<ulong>(
            () =>
            {
                NativeMethods.MemoryStatusEx memStat;
                return GetMemoryStatus(out memStat) ? memStat.ullTotalPhys : ulong.MaxValue;
            }
        );

        /// <summary>
        /// This function returns value indicating the total available physical memory on the system.
        /// </summary>
        public static ulong InstalledRAM
        {
            get { return s_TotalPhysicalMemory.Value; }
        }

        /// <summary>
        /// Provides various breakpoints of the installed RAM.
        /// </summary>

        private const ulong Ram1GB = 0x40000000;        // 1GB
        private const ulong InstalledRam8GB = 8589934592;          // 8GB
        private const ulong InstalledRam16GB = 17179869184;        // 16GB  
        private const ulong InstalledRam32GB = 34359738368;      //32GB

        public static InstalledRAMType GetInstalledRAMType()
        {
            // One GB is added because the reported physical total lies slightly below the nominal
            // size. Example: a machine reporting 7.9 GB becomes 8.9 GB and is classed as 8 GB or
            // more. With MaxValue, the ulong addition wraps around unless the code runs in a
            // checked context.
            double ramSize = InstalledRAM + Ram1GB;                // GB of actual total RAM lies between xxx.xxx and xxx.xx// + 1GB for correcting this issue
            if (ramSize < InstalledRam8GB)
                return InstalledRAMType.LessThan8GB;    
            else if (ramSize >= InstalledRam8GB && ramSize < InstalledRam16GB)       
                return InstalledRAMType.GreaterThan8GB;     
            else if (ramSize >= InstalledRam16GB && ramSize < InstalledRam32GB)       
                return InstalledRAMType.GreaterThan16GB;       
            else
                return InstalledRAMType.GreaterThan32GB; 
        }

    }

}
