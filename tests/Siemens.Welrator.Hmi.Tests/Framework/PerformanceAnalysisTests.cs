using System;
using System.Threading;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Framework
{
    // A benchmark slot is started, read again later as the difference, and that difference is
    // stored in the slot when asked for.
    public class PerformanceAnalysisTests
    {
        [Fact]
        public void ASecondReadingGivesTheTimeSinceTheFirstAndCanStoreIt()
        {
            PerformanceAnalysis.SetBenchmarkInfo(7, BenchmarkCalculation.Init);
            Thread.Sleep(50);
            long elapsed = PerformanceAnalysis.SetBenchmarkInfo(7, BenchmarkCalculation.Diff | BenchmarkCalculation.StoreDiff);

            Assert.InRange(elapsed, 40, 10000);
            Assert.Equal(elapsed, PerformanceAnalysis.GetBenchmarkInfo(7, BenchmarkTime.MilliSeconds));
            Assert.Throws<ArgumentOutOfRangeException>(() => PerformanceAnalysis.SetBenchmarkInfo(100, BenchmarkCalculation.Init));
        }
    }
}
