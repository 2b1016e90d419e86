/*
 * Internal contracts for carrying progress from background threads to the progress service.
 * IBackgroundProgressEmitter reports start, update, end and cancel checks keyed by a background
 * id, and IBackgroundProgressEmitterProxy exposes the same calls through the background proxy.
 * IProgressConsumer has the same four operations without an id. IBackgroundProgressEnabler and
 * IBackgroundThreadConnector share the public ProgressService's DlcServiceId.
 * IProgressInfoRetriever and its proxy fetch progress information by service number and message
 * id.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Each call carries a backgroundId, which keeps several background progresses apart.
    /// ActiveBackgroundIds lists the ids currently known.
    /// </summary>
    internal interface IBackgroundProgressEmitter
    {
        void NotifyStartProgress(int backgroundId, ProgressData data);
        bool NotifyUpdateProgress(int backgroundId, ProgressData data);
        void NotifyEndProgress(int backgroundId);
        bool IsProgressCanceled(int backgroundId);
        IEnumerable<int> ActiveBackgroundIds { get; }
    }

    /// <summary>
    /// All four entries are asynchronous and return void, including the two whose targets return
    /// bool. The callback is passed first, ahead of the target's parameters.
    /// </summary>
    internal interface IBackgroundProgressEmitterProxy
    {
        [BackgroundProxy(BackgroundProxyBehaviour.Asynchronous, "Siemens.Automation.CommonServices.ProgressService.IBackgroundProgressEmitter", nameof(IBackgroundProgressEmitter.NotifyStartProgress))]
        void NotifyStartProgress(BackgroundProxyAsyncCallback callback, int backgroundId, ProgressData data);

        [BackgroundProxy(BackgroundProxyBehaviour.Asynchronous, "Siemens.Automation.CommonServices.ProgressService.IBackgroundProgressEmitter", nameof(IBackgroundProgressEmitter.NotifyUpdateProgress))]
        void NotifyUpdateProgress(BackgroundProxyAsyncCallback callback, int backgroundId, ProgressData data);

        [BackgroundProxy(BackgroundProxyBehaviour.Asynchronous, "Siemens.Automation.CommonServices.ProgressService.IBackgroundProgressEmitter", nameof(IBackgroundProgressEmitter.NotifyEndProgress))]
        void NotifyEndProgress(BackgroundProxyAsyncCallback callback, int backgroundId);

        [BackgroundProxy(BackgroundProxyBehaviour.Asynchronous, "Siemens.Automation.CommonServices.ProgressService.IBackgroundProgressEmitter", nameof(IBackgroundProgressEmitter.IsProgressCanceled))]
        void IsProgressCanceled(BackgroundProxyAsyncCallback callback, int backgroundId);
    }

    /// <summary>
    /// Carries the same service id as the public IProgressService, so it is reached as part of that
    /// service.
    /// </summary>
    [DlcServiceId("Siemens.Automation.CommonServices.ProgressService.ProgressService")]
    internal interface IBackgroundProgressEnabler
    {
        IDisposable CreateBackgroundProgressScope();
        bool IsEnabled { get; }
        bool IsProgressRunning { get; }
    }

    [DlcServiceId("Siemens.Automation.CommonServices.ProgressService.ProgressService")]
    internal interface IBackgroundThreadConnector
    {
        void Connect(IProgressInBackgroundThreadEnvironment env);
    }

    /// <summary>
    /// Same operations as IBackgroundProgressEmitter without the backgroundId, for a consumer that
    /// handles one progress.
    /// </summary>
    internal interface IProgressConsumer
    {
        void NotifyStartProgress(ProgressData data);
        bool NotifyUpdateProgress(ProgressData data);
        void NotifyEndProgress();
        bool IsProgressCanceled();
    }

    internal interface IProgressInfoRetriever
    {
        SerializableProgressInfo GetProgressInfo(int serviceNumber, int messageId);
    }

    /// <summary>
    /// Unlike the emitter proxy, this entry is synchronous and keeps the return type, so the caller
    /// receives the SerializableProgressInfo directly.
    /// </summary>
    internal interface IProgressInfoRetrieverProxy
    {
        [BackgroundProxy(BackgroundProxyBehaviour.Synchronous, "Siemens.Automation.CommonServices.ProgressService.IProgressInfoRetriever", nameof(IProgressInfoRetriever.GetProgressInfo))]
        SerializableProgressInfo GetProgressInfo(int serviceNumber, int messageId);
    }
}
