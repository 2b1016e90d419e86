// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utils.Win32.Kernel32, the host's wrapper of the Win32 kernel
// library: the performance counter and its frequency only, read from the runtime's high-resolution timer
// (System.Diagnostics.Stopwatch), which is the performance counter on Windows.
using System.Diagnostics;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Win32
{
    public static class Kernel32
    {
        /// <summary>Reads the current value of the performance counter; true on success.</summary>
        public static bool QueryPerformanceCounter(ref long performanceCount)
        {
            performanceCount = Stopwatch.GetTimestamp();
            return true;
        }

        /// <summary>Reads the frequency of the performance counter in counts per second; true on success.</summary>
        public static bool QueryPerformanceFrequency(ref long frequency)
        {
            frequency = Stopwatch.Frequency;
            return true;
        }
    }
}
