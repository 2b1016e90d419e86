using Siemens.Automation.CommonServices;
using Xunit;

namespace Siemens.Automation.Basics.Tests.Progress
{
    // Job 25: the progress messages, logged through the feedback service as the program loads it,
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
                using (var progress = new ProgressWindow(feedback) { ProgressCoreText = "Copying files" })
                {
                    Assert.Equal("Copying files", progress.StartProgress().Text.ToString());
                    progress.ProgressCoreText = "file 2";
                    Assert.Equal("file 2", progress.ContinueProgress().Text.ToString());
                }
            }
            finally
            {
                context.Close();
            }
        }
    }
}
