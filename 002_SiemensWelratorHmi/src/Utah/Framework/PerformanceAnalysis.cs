using System;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Win32;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Static-only helper that keeps one raw performance-counter reading per slot, for up to 100
    /// slots, shared process-wide and with no locking.
    /// </summary>
    public class PerformanceAnalysis
    {
        //allgemeine Funktionalität zum messen von Abläufen
        private const int MaxBenchmarkData = 100;
        private static Int64[] benchmarkData = new Int64[MaxBenchmarkData];


        /// <summary>
        /// Reads the counter now and applies the calc mode to slot index. Index 100 or more throws;
        /// a negative index is not caught by this check.
        /// </summary>
        public static Int64 SetBenchmarkInfo(int index, BenchmarkCalculation fCalcMode, BenchmarkTime fTimeFormat)
        {// erzeugt Benchmarkliste
            Int64 Time = 0;
            if (index < MaxBenchmarkData)
            {
                // aktuelle Zeit auslesen
                Kernel32.QueryPerformanceCounter(ref Time);

                Time = SetBenchmarkInfo(Time, index, fCalcMode, fTimeFormat);
            }
            else
                throw new ArgumentOutOfRangeException("index");

            return Time;
        }

        public static Int64 SetBenchmarkInfo(int index, BenchmarkCalculation fCalcMode)
        { //Overloaded Method, benchmarkTime ist MilliSeconds
            return SetBenchmarkInfo(index, fCalcMode, BenchmarkTime.MilliSeconds);
        }

        /// <summary>
        /// Returns the stored slot converted to the requested unit. After an Init this is a raw
        /// counter value, so the result is time since counter start, not an interval.
        /// </summary>
        public static Int64 GetBenchmarkInfo(int index, BenchmarkTime fTimeFormat)
        { //Eintrag der BenchmarkListe auslesen
            Int64 Time = 0;

            if (index < MaxBenchmarkData)
                Time = TransformBenchmarkTime(benchmarkData[index], fTimeFormat);
            else
                throw new ArgumentOutOfRangeException("index");

            return Time;
        }

        /// <summary>
        /// The Diff bit gives the ticks since the stored value, and StoreDiff stores that
        /// difference. The Init bit is tested afterwards, so when both are set the slot ends up
        /// holding the current time.
        /// </summary>
        private static Int64 SetBenchmarkInfo(Int64 time, int index, BenchmarkCalculation fCalcMode, BenchmarkTime fTimeFormat)
        {// erzeugt Benchmarkliste
            Int64 rTime = time;

            if (index < MaxBenchmarkData)
            {
                // The flag test requires every bit of the Diff mask, so a mode that only partly
                // overlaps it does not count as Diff.
                if (((int)fCalcMode & (int)BenchmarkCalculation.Diff) == (int)BenchmarkCalculation.Diff)
                {
                    rTime = time - benchmarkData[index];

                    if (((int)fCalcMode & (int)BenchmarkCalculation.StoreDiff) == (int)BenchmarkCalculation.StoreDiff)
                        //Intervall neu setzen
                        benchmarkData[index] = rTime;
                }

                if (((int)fCalcMode & (int)BenchmarkCalculation.Init) == (int)BenchmarkCalculation.Init)
                    //Intervall neu setzen
                    benchmarkData[index] = time;

                // fTime umwandeln in ein alternatives Zeitformat
                rTime = TransformBenchmarkTime(rTime, fTimeFormat);
            }

            return rTime;
        }

        /// <summary>
        /// Converts ticks to seconds, ms or µs. With a 10,000,000 Hz frequency, 25,000 ticks in ms
        /// is 25,000*1000/10,000,000 = 2. The multiply comes before the divide so that small tick
        /// counts are not truncated to 0.
        /// </summary>
        private static Int64 TransformBenchmarkTime(Int64 time, BenchmarkTime fTimeFormat)
        {//transformiert Benchmarkzeiteinträge in neues Zeitformat
            int modifier = 1;
            if (BenchmarkTime.MilliSeconds == fTimeFormat)
                modifier = 1000;//(ms)
            else if (BenchmarkTime.MicroSeconds == fTimeFormat)
                modifier = 1000000;//(µs)

            Int64 frequence = 1;
            Kernel32.QueryPerformanceFrequency(ref frequence);

            // The product is Int64, so it overflows only past about 9.2e18. In µs that is about
            // 9.2e12 ticks.
            return time * modifier / frequence;
        }

        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private PerformanceAnalysis()
        {
        }
    }
}
