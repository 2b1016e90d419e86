/*
 * Runs the progress service both as the working context loads it and as a bare RootProgressScope
 * observed by a RecordingConsumer. A cascaded progress splits 100 percent into phases. A progress
 * begun inside a phase maps its steps into that phase's share, which the consumer sees as
 * step/100. A cancel set on the consumer shows up through IsCancelRequested, and requesting a
 * phase while a progress is still open throws. The constructor builds a context for each test, and
 * Dispose closes it.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.ProgressService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Progress
{
    // The progress service as the program loads it, and its root scope with a consumer that
    // records what a progress dialog would show.
    // PlatformEnvironment builds its paths lazily without locks: these classes do not run in parallel.
    [Collection("Installation")]
    public class ProgressServiceTests : IDisposable
    {
        private readonly WorkingContext m_Context;

        public ProgressServiceTests()
        {
            m_Context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            m_Context.AutoLoadDlcs();
        }

        public void Dispose()
        {
            m_Context.Close();
        }

        /// <summary>
        /// Records each notification as a short string, in call order. Cancel is returned from
        /// update and from the cancel query, so setting it makes the consumer report a cancel.
        /// </summary>
        private sealed class RecordingConsumer : IProgressConsumer
        {
            public readonly List<string> Events = new List<string>();
            public bool Cancel;

            public void NotifyStartProgress(ProgressData data) => Events.Add("start " + data.Step + "/" + data.Steps);
            public bool NotifyUpdateProgress(ProgressData data) { Events.Add("update " + data.Step + "/" + data.Steps + " " + data.Text); return Cancel; }
            public void NotifyEndProgress() => Events.Add("end");
            public bool IsProgressCanceled() => Cancel;
        }

        [Fact]
        public void AProgressIsBegunUpdatedCascadedAndEndedThroughTheLoadedService()
        {
            var service = ProgressServiceAccess.GetFromWorkingContext(m_Context);

            using (var cascade = service.BeginCascadedProgress(new BeginCascadedProgressParameters { Caption = "Copy" }))
            {
                using (cascade.ExecutePhase(new ProgressPhase { Percent = 50, Text = "first half" }))
                {
                    using (var progress = service.BeginProgress(new BeginProgressParameters { Steps = 4, Text = "files" }))
                    {
                        progress.Update(new UpdateParameters { Step = 2, Text = "file 2" });
                        Assert.False(progress.IsCancelRequested);
                    }
                }
                Assert.False(cascade.IsCancelRequested);
            }
            // Once every scope is disposed, the service no longer reports progress as enabled.
            Assert.False(service.IsProgressEnabled);
        }

        [Fact]
        public void PhasesAddUpAndACancelReachesTheProgress()
        {
            var consumer = new RecordingConsumer();
            // The factory gives the root scope a legacy adapter. The consumer is subscribed before
            // any progress begins, so the start appears as its first event.
            var root = new RootProgressScope(r => new LegacyProgressServiceAdapter(r, new ProgressInfoRetriever()));
            root.SubscribeConsumer(consumer);
            IProgressService service = root;

            using (var cascade = service.BeginCascadedProgress(new BeginCascadedProgressParameters()))
            {
                // The empty first phase still uses up its 40 percent, so the second phase starts
                // at 40.
                using (cascade.ExecutePhase(new ProgressPhase { Percent = 40, Text = "a" }))
                {
                }
                using (cascade.ExecutePhase(new ProgressPhase { Percent = 60, Text = "b" }))
                {
                    using (var progress = service.BeginProgress(new BeginProgressParameters { Steps = 10 }))
                    {
                        // Step 5 of 10 is half of phase b's 60 percent, that is 30. Added to phase
                        // a's 40, this gives the 70 of 100 asserted below.
                        progress.Update(new UpdateParameters { Step = 5, Text = "half of b" });
                        // The flag is set after the last update, yet IsCancelRequested already
                        // reports it.
                        consumer.Cancel = true;
                        Assert.True(progress.IsCancelRequested);
                    }
                }
            }

            // The cascade starts at 0 of 100, and the end event comes last, after all scopes have
            // closed.
            Assert.Equal("start 0/100", consumer.Events[0]);
            Assert.Contains("update 70/100 half of b", consumer.Events);
            Assert.Equal("end", consumer.Events[consumer.Events.Count - 1]);
        }

        [Fact]
        public void StartingAPhaseWhileAnotherRunsIsAnError()
        {
            IProgressService service = new RootProgressScope(r => new LegacyProgressServiceAdapter(r, new ProgressInfoRetriever()));
            // None of these scopes is disposed, so the 100 percent phase is still running, with a
            // progress open inside it, when the next phase is requested.
            var cascade = service.BeginCascadedProgress(new BeginCascadedProgressParameters());
            cascade.ExecutePhase(new ProgressPhase { Percent = 100 });
            service.BeginProgress(new BeginProgressParameters { Steps = 1 });

            Assert.Throws<ProgressServiceException>(() => cascade.ExecutePhase(new ProgressPhase { Percent = 10 }));
        }
    }
}
