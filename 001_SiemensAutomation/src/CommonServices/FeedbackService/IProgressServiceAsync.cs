/*
 * Mirrors FeedbackService IProgressService for calls made through the background proxy. Each
 * attribute names the target interface as a full string and the target method through nameof, so
 * the string must be updated whenever that interface is moved or renamed. Synchronous entries keep
 * the target's signature.
 */
using Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    interface IProgressServiceAsync
    {
        [BackgroundProxy(BackgroundProxyBehaviour.Synchronous, "Siemens.Automation.CommonServices.FeedbackService.IProgressService", nameof(IProgressService.OpenProgress))]
        ProgressId OpenProgress(ProgressParameters parameters);

        /// <summary>
        /// An asynchronous entry returns void and takes a BackgroundProxyAsyncCallback ahead of the
        /// target's own parameters, even where the target returns bool.
        /// </summary>
        [BackgroundProxy(BackgroundProxyBehaviour.Asynchronous, "Siemens.Automation.CommonServices.FeedbackService.IProgressService", nameof(IProgressService.IsCanceled))]
        void IsCanceled(BackgroundProxyAsyncCallback callback, ProgressId progressId);

        [BackgroundProxy(BackgroundProxyBehaviour.Asynchronous, "Siemens.Automation.CommonServices.FeedbackService.IProgressService", nameof(IProgressService.UpdateProgress))]
        void UpdateProgress(BackgroundProxyAsyncCallback callback, ProgressId progressId, ProgressUpdateParameters parameters);

        [BackgroundProxy(BackgroundProxyBehaviour.Synchronous, "Siemens.Automation.CommonServices.FeedbackService.IProgressService", nameof(IProgressService.CloseProgress))]
        void CloseProgress(ProgressId progressId);
    }
}
