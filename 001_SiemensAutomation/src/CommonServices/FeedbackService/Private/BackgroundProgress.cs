/*
 * Forwards progress calls made in a background process to the progress service through a
 * background proxy. Progress is active only between EnableProgress and the disposal of the enabler
 * it returns. While progress is inactive, opening returns a placeholder id, updates are dropped
 * and cancel checks report false. Cancellation is tracked in a local flag: it is reset on open,
 * set from the proxy's asynchronous results in ResultCallback, and also set when the proxy reports
 * that the background job itself was canceled.
 */
namespace Siemens.Automation.CommonServices.FeedbackService.Private
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy;
    using Siemens.Automation.CommonTrace;
    using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;
    using Siemens.Automation.ComponentContracts;

    [InternalUse]
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "correctly implemented.")]
    internal sealed class BackgroundProgress : IProgressService, IDisposable
    {
        /// <summary>
        /// One tracer is shared by every instance, under the same trace name that
        /// ForegroundProgress and FeedbackTracer use.
        /// </summary>
        private static readonly ITrace s_Tracer = TraceManager.Instance.CreateTracer("Siemens.Automation.CommonServices.FeedbackService");

        /// <summary>
        /// The constructor casts the same proxy object to both interfaces. The object must
        /// implement both, or an InvalidCastException surfaces at construction.
        /// </summary>
        private readonly IProgressServiceAsync m_Proxy;
        private readonly IBackgroundProxy m_BackgroundProxy;
        /// <summary>
        /// Last known cancel state for the current progress. It is cleared on open, can be set by
        /// IsCanceled, and is overwritten by ResultCallback.
        /// </summary>
        private bool m_Canceled;
        /// <summary>
        /// Non-null while progress is enabled. The enabler's Dispose calls DisableProgress, which
        /// clears it.
        /// </summary>
        private ProgressEnabler m_ProgressEnabler;

        internal BackgroundProgress(IWorkingContext workingContext)
        {
            var backgroundProxyAccess = (IBackgroundProxyAccess)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxyAccess");
            this.m_Proxy = (IProgressServiceAsync)backgroundProxyAccess.CreateBackgroundProxy("Siemens.Automation.CommonServices.ProgressService", new Type[] { typeof(IProgressServiceAsync), typeof(IBackgroundProxy) });
            this.m_BackgroundProxy = (IBackgroundProxy)this.m_Proxy;

            if (s_Tracer.IsDebugAllowed)
            {
                s_Tracer.Debug("BackgroundProgress(IWorkingContext)", "### Progress #### Background: BackgroundProxy was instanciated");
            }
        }

        ProgressId IProgressService.OpenProgress(ProgressParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            if (IsProgressEnabled)
            {
                ProgressId progressId;

                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IProgressService.OpenProgress(ProgressParameters)", "### Progress #### Background: Progress was opened.");
                }

                // Clearing the flag first keeps a cancel seen for an earlier progress from
                // carrying over into the new one.
                this.m_Canceled = false;
                // The caller's parameters object is changed in place. It is marked as background
                // and stamped with the proxy's background id before being sent.
                parameters.IsInBackground = true;
                parameters.BackgroundId = this.m_BackgroundProxy.BackgroundId;
                progressId = this.m_Proxy.OpenProgress(parameters);
                return progressId;
            }

            // Placeholder id used while progress is disabled. Later calls with it are ignored for
            // as long as progress stays disabled.
            return new ProgressId(-1, true, -1);
        }

        void IProgressService.UpdateProgress(ProgressId progressId, ProgressUpdateParameters parameters)
        {
            if (progressId == null)
            {
                throw new ArgumentNullException("progressId");
            }

            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // Once a cancel has been seen, further updates are not sent.
            if (this.IsProgressEnabled && !this.m_Canceled)
            {
                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IProgressService.UpdateProgress(ProgressId, ProgressUpdateParameters)", string.Format("### Progress #### Background: The progess Id:{0} was updated.", progressId.UniqueValue));
                }

                // The update runs asynchronously and its result arrives later through
                // ResultCallback. A cancel made on the other side therefore reaches m_Canceled
                // only after that callback has run.
                this.m_Proxy.UpdateProgress(new BackgroundProxyAsyncCallback(this.ResultCallback), progressId, parameters);
            }
        }

        bool IProgressService.IsCanceled(ProgressId progressId)
        {
            if (progressId == null)
            {
                throw new ArgumentNullException("progressId");
            }

            if (this.IsProgressEnabled)
            {
                var result = this.m_Canceled;

                // A cancel that was already seen is returned without asking the proxy again.
                // Otherwise a new asynchronous query starts, and its answer lands in m_Canceled
                // only later. So this call can still return false for a cancel that has already
                // been requested, unless the proxy reports that the whole job was canceled.
                if (result == false)
                {
                    if (s_Tracer.IsDebugAllowed)
                    {
                        s_Tracer.Debug("IProgressService.IsCanceled(ProgressId)", string.Format("### Progress #### Background: The progess Id:{0} was checked for IsCanceld. ReturnValue:{1}.", progressId.UniqueValue, this.m_Canceled));
                    }

                    this.m_Proxy.IsCanceled(new BackgroundProxyAsyncCallback(this.ResultCallback), progressId);

                    // Check the BackgroundContext if the BackgroundJob was Canceled Before the Progress was Instantiated
                    if (this.m_BackgroundProxy.IsBackgroundJobCanceld)
                    {
                        result = true;

                        this.m_Canceled = true;
                    }
                }

                return result;
            }

            return false;
        }

        void IProgressService.CloseProgress(ProgressId progressId)
        {
            if (progressId == null)
            {
                throw new ArgumentNullException("progressId");
            }

            if (this.IsProgressEnabled)
            {
                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IProgressService.CloseProgress(ProgressId )", string.Format("### Progress #### Background: The progess Id:{0} was closed", progressId.UniqueValue));
                }

                // The close call carries no result callback, unlike the update and cancel queries.
                this.m_Proxy.CloseProgress(progressId);
            }
            else
            {
                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("IProgressService.CloseProgress(ProgressId )", "### Disabled Progress #### Background: The progess Id:{0} was closed", progressId.UniqueValue);
                }
            }
        }

        void IProgressService.RegisterProgressInfo(ProgressInfo progressInfo)
        {
            if (s_Tracer.IsDebugAllowed)
            {
                // Apart from the trace, registration does nothing here. Progress descriptions are
                // kept only by the foreground side, in ForegroundProgress.
                s_Tracer.Debug("RegisterProgressInfo", "Progress meta data are allowed to be loaded only in the foreground process.\r\nThe progress meta loading in background process is not supported.");
            }
        }

        IDisposable IProgressService.EnableProgress()
        {
            // check what happens if accidental nesting ocurrs, i.e. someone calls this method again
            if (this.m_ProgressEnabler != null)
            {
                // Calling EnableProgress again before the first enabler is disposed throws, so
                // enabling cannot nest.
                throw new InvalidOperationException("Progress has already been enabled. Unsupported nesting detected.");
            }

            this.m_ProgressEnabler = new ProgressEnabler(this.DisableProgress);
            return this.m_ProgressEnabler;
        }

        bool IProgressService.IsProgressEnabled
        {
            get
            {
                return this.IsProgressEnabled;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "correctly implemented.")]
        public void Dispose()
        {
            // Disposing the enabler runs DisableProgress and turns progress off. The proxy is not
            // released here.
            if (this.m_ProgressEnabler != null)
            {
                this.m_ProgressEnabler.Dispose();
            }
        }

        private bool IsProgressEnabled
        {
            get
            {
                return this.m_ProgressEnabler != null;
            }
        }

        private void DisableProgress()
        {
            this.m_ProgressEnabler = null;
        }

        private void ResultCallback(object result)
        {
            if (result != null)
            {
                if (s_Tracer.IsDebugAllowed)
                {
                    s_Tracer.Debug("ResultCallback(object)", "### Progress #### Background: The progess received a result callback");
                }

                // The result is cast to bool, so a result of another type throws. The flag can
                // change in either direction, so a later false result clears a cancel seen
                // earlier; only an actual change is traced.
                if (this.m_Canceled != (bool)result)
                {
                    this.m_Canceled = (bool)result;

                    if (s_Tracer.IsDebugAllowed)
                    {
                        s_Tracer.Debug("ResultCallback(object)", "### Progress #### Background: The progress result has changed.");
                    }
                }
            }
        }
    }
}
