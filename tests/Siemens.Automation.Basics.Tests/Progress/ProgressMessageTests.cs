/*
 * Drives ProgressWindow through the feedback service that a real working context loads. Start and
 * continue messages must carry the current ProgressCoreText, and a nested start must keep the
 * running progress ID. ProgressParameters whose text parameters hold null must survive a binary
 * serialization round trip. Each context test closes its context in finally, so a failing
 * assertion still releases the loaded DLCs.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Progress
{
    // The progress messages, logged through the feedback service as the program loads it,
    // read the text the caller gives.
    // PlatformEnvironment builds its paths lazily without locks: these classes do not run in parallel.
    [Collection("Installation")]
    public class ProgressMessageTests
    {
        [Fact]
        public void StartAndContinueMessagesReadTheProgressText()
        {
            var context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            try
            {
                context.AutoLoadDlcs();
                var feedback = (IFeedbackService)context.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
                // The using block disposes the progress window before the finally block closes the
                // context that owns the feedback service.
                using (var progress = new ProgressWindow(feedback) { ProgressCoreText = "Copying files" })
                {
                    Assert.Equal("Copying files", progress.StartProgress().Text.ToString());
                    // The text is read at the time of each call, so changing it between
                    // StartProgress and ContinueProgress changes the next message.
                    progress.ProgressCoreText = "file 2";
                    Assert.Equal("file 2", progress.ContinueProgress().Text.ToString());
                }
            }
            finally
            {
                context.Close();
            }
        }

        [Fact]
        public void ANestedStartKeepsTheIdOfTheRunningProgress()
        {
            var context = new WorkingContext(false, WorkingContextEnvironment.Application, (ApplicationId)"Application", null);
            try
            {
                context.AutoLoadDlcs();
                var feedback = (IFeedbackService)context.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
                using (var progress = new ProgressWindow(feedback, false) { ProgressCoreText = "Copying files" })
                {
                    progress.StartProgress();
                    long outerId = progress.CurrentProgressId;
                    // A start while one is running keeps the ID. The first EndProgress only
                    // unwinds the nested start, so the outer ID remains until the second
                    // EndProgress.
                    progress.StartProgress();
                    Assert.Equal(outerId, progress.CurrentProgressId);
                    progress.EndProgress();
                    Assert.Equal(outerId, progress.CurrentProgressId);
                    progress.EndProgress();
                }
            }
            finally
            {
                context.Close();
            }
        }

        [Fact]
        public void ProgressParametersWithANullTextParameterAreSerialized()
        {
            var parameters = new ProgressParameters(1, 2)
            {
                SuccessCoreTextParams = new object[] { "a", null },
                SuccessDetailedTextParams = new object[] { null }
            };
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();

            formatter.Serialize(stream, parameters);
            // The position goes back to 0 after writing, because Deserialize reads from the
            // current position of the stream.
            stream.Position = 0;
            var copy = (ProgressParameters)formatter.Deserialize(stream);

            // Assert.Equal compares the arrays element by element, so the null entries must come
            // back at the same positions.
            Assert.Equal(new object[] { "a", null }, copy.SuccessCoreTextParams);
            Assert.Equal(new object[] { null }, copy.SuccessDetailedTextParams);
        }
    }
}
