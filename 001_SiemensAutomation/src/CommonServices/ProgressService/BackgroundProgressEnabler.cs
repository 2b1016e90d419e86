/*
 * Lets a background process open one progress scope at a time. Opening a scope asks the factory
 * for a background proxy of the progress emitter, wraps it in a consumer tagged with the current
 * process id, and subscribes that consumer to the root progress scope. Disposing the returned
 * scope unsubscribes the consumer again, and IsEnabled reports whether one is subscribed.
 */
using System;
using System.Diagnostics;
using Siemens.Automation.CommonServices.ApplicationLifeCycle.BackgroundProxy;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// In a background process: while a background progress scope is open, the progress of the
    /// root scope is sent to the foreground process through a background proxy of the progress
    /// emitter.
    /// </summary>
    internal sealed class BackgroundProgressEnabler : IBackgroundProgressEnabler
    {
        /// <summary>
        /// Service id under which the background proxy of the progress emitter is requested.
        /// </summary>
        private const string c_ProgressServiceId = "Siemens.Automation.CommonServices.ProgressService.ProgressService";

        private readonly RootProgressScope m_RootProgressScope;
        private readonly Func<IBackgroundProxyAccess> m_ProxyAccessFactory;
        private ProxyProgressConsumer m_Consumer;

        public BackgroundProgressEnabler(RootProgressScope rootProgressScope, Func<IBackgroundProxyAccess> proxyAccessFactory)
        {
            if (rootProgressScope == null)
            {
                throw new ArgumentNullException("rootProgressScope");
            }
            if (proxyAccessFactory == null)
            {
                throw new ArgumentNullException("proxyAccessFactory");
            }

            m_RootProgressScope = rootProgressScope;
            m_ProxyAccessFactory = proxyAccessFactory;
        }

        public IDisposable CreateBackgroundProgressScope()
        {
            // Opening a second scope while one is open throws; the field is cleared only when the
            // open scope is disposed.
            if (m_Consumer != null)
            {
                throw new InvalidOperationException("Background progress has already been enabled. Unsupported nesting detected.");
            }

            // The factory is called again for every scope, so each scope gets its own proxy
            // access.
            var emitter = (IBackgroundProgressEmitterProxy)m_ProxyAccessFactory().CreateBackgroundProxy(c_ProgressServiceId, typeof(IBackgroundProgressEmitterProxy));
            var consumer = new ProxyProgressConsumer(Process.GetCurrentProcess().Id, emitter);
            m_RootProgressScope.SubscribeConsumer(consumer);
            // Set only after the subscription succeeded, so a subscription that throws leaves the
            // enabler closed.
            m_Consumer = consumer;

            return new EnabledProgressScope(() =>
                                            {
                                                // Unsubscribes the same consumer that was subscribed
                                                // and frees the enabler for a new scope.
                                                m_RootProgressScope.UnSubscribeConsumer(consumer);
                                                m_Consumer = null;
                                            });
        }

        public bool IsEnabled
        {
            get { return m_Consumer != null; }
        }

        public bool IsProgressRunning
        {
            get { return m_RootProgressScope.IsProgressRunning; }
        }
    }
}
