using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    /// <summary>
    /// OpenProgress returns the id that must be passed to UpdateProgress, IsCanceled and
    /// CloseProgress.
    /// </summary>
    [InternalUse]
    public interface IProgressService
    {
        ProgressId OpenProgress(ProgressParameters parameters);

        void UpdateProgress(ProgressId progressId, ProgressUpdateParameters parameters);

        bool IsCanceled(ProgressId progressId);

        /// <summary>
        /// Every successful OpenProgress call should be paired with a CloseProgress call using the
        /// same id.
        /// </summary>
        void CloseProgress(ProgressId progressId);

        /// <summary>
        /// Progress display is disabled by default; use EnableProgress to opt in.
        /// </summary>
        void RegisterProgressInfo(Private.ProgressInfo progressInfo);

        /// <summary>
        /// Enables the progress indicator temporarily within a using block. 
        /// The standard behavior is that progress display is disabled. This is an opt-in function to explicitly enable progress display within a particular scope.
        /// </summary>
        /// <returns>Scope handle that ends the "enable progress scope" context when being disposed.</returns>
        System.IDisposable EnableProgress();

        /// <summary>
        /// Indicates whether the progress indicator is currently enabled or not.
        /// </summary>
        /// <returns>True = current active UI thread progress display, False = no notification</returns>
        bool IsProgressEnabled { get; }
    }
}
