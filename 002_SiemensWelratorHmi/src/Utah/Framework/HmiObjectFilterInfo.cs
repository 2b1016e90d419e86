using System;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Benchmark calculation must be set in addition.
    /// </summary>
    /// <seealso cref="BenchmarkCalculation">BenchmarkCalculation</seealso>
    [Flags]
    public enum BenchmarkCalculation
    {
        /// <summary>
        /// Init the benchmark at the beginning.
        /// </summary>
        Init = 1,
        /// <summary>
        /// Write the diff to internal list at stream upcounter.
        /// </summary>
        Diff = 2,
        /// <summary>
        /// Write the diff to trace stream.
        /// </summary>
        StoreDiff = 4
    }

    /// <summary>
    /// Represents the time to display.
    /// </summary>
    public enum BenchmarkTime
    {
        /// <summary>
        /// Unit used when a benchmark duration is shown; it affects only the display, not the
        /// measurement itself.
        /// </summary>
        Seconds,
        MilliSeconds,
        MicroSeconds
    }
}
