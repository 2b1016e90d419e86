/*
 * Keeps one progress consumer per background id, created from a factory when a background process
 * starts reporting progress, and forwards update, end and cancel queries to it. Start adds an
 * entry and end removes it. A background process error event ends the progress of a
 * still-registered id. Once disposed, the emitter unsubscribes from that event and clears its
 * table. After that, start calls return without creating consumers, updates report cancellation,
 * and end calls for unknown ids return quietly instead of throwing.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.ApplicationLifeCycle;

namespace Siemens.Automation.CommonServices.ProgressService
{
    internal class BackgroundProgressEmitter : IDisposable, IBackgroundProgressEmitter
    {
        private readonly IBackgroundAccess m_BackgroundAccess;
        private readonly Func<IProgressConsumer> m_ConsumerFactory;
        /// <summary>
        /// Maps each background id to the consumer created for it; an id is present only between
        /// its start and its end or error notification.
        /// </summary>
        private readonly Dictionary<int, IProgressConsumer> m_ActiveBackgrounds;
        private bool m_IsDisposed;

        public BackgroundProgressEmitter(IBackgroundAccess backgroundAccess, Func<IProgressConsumer> consumerFactory)
        {
            if (backgroundAccess == null)
                throw new ArgumentNullException("backgroundAccess");

            if (consumerFactory == null)
                throw new ArgumentNullException("consumerFactory");

            m_ActiveBackgrounds = new Dictionary<int, IProgressConsumer>();
            m_BackgroundAccess = backgroundAccess;
            m_ConsumerFactory = consumerFactory;

            // Pairs with the unsubscribe in Dispose, so the handler runs only until the emitter is
            // disposed.
            m_BackgroundAccess.BackgroundProcessErrorEvent += OnBackgroundError;

            m_IsDisposed = false;
        }

        #region IBackgroundProgressEmitter Members

        public void NotifyStartProgress(int backgroundId, ProgressData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Each id may have only one live consumer, so an id must be ended before it can be
            // started again.
            if (m_ActiveBackgrounds.ContainsKey(backgroundId))
                throw new ProgressServiceException("A Progress with this backgroundId is already registered");

            if (m_IsDisposed)
                return; // nothing to do anymore

            var consumer = m_ConsumerFactory();
            m_ActiveBackgrounds.Add(backgroundId, consumer);

            consumer.NotifyStartProgress(data);
        }

        public bool NotifyUpdateProgress(int backgroundId, ProgressData data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            if (m_IsDisposed)
            {
                // report as canceled (the UI is closed anyway)
                return true;
            }

            IProgressConsumer consumer;
            if (!m_ActiveBackgrounds.TryGetValue(backgroundId, out consumer))
                throw new ProgressServiceException("A Progress with this backgroundId is not registered");

            return consumer.NotifyUpdateProgress(data);
        }

        public void NotifyEndProgress(int backgroundId)
        {
            IProgressConsumer consumer;
            if (!m_ActiveBackgrounds.TryGetValue(backgroundId, out consumer))
            {
                if (m_IsDisposed)
                    return; // nothing to do anymore

                throw new ProgressServiceException("A Progress with this backgroundId is not registered");
            }

            // Removing the entry before notifying the consumer frees the id for a new start even
            // if the consumer's end call throws.
            m_ActiveBackgrounds.Remove(backgroundId);

            if (!m_IsDisposed)
            {
                // only notify lower layer if we are not shut down
                consumer.NotifyEndProgress();
            }
        }

        /// <summary>
        /// Unknown ids, including ids already ended or cleared by Dispose, count as not canceled.
        /// </summary>
        public bool IsProgressCanceled(int backgroundId)
        {
            IProgressConsumer consumer;
            if (!m_ActiveBackgrounds.TryGetValue(backgroundId, out consumer))
            {
                // Background call already finished -> nobody can request canceling this
                return false;
            }

            return consumer.IsProgressCanceled();
        }

        public IEnumerable<int> ActiveBackgroundIds
        {
            // Exposes the live key view, which reflects later starts and ends; changing the table
            // while this view is enumerated makes the enumeration throw.
            get { return m_ActiveBackgrounds.Keys; }
        }

        #endregion

        #region IDispose Members

        /// <summary>
        /// Repeat calls return at once. The first call marks the emitter disposed, detaches it from
        /// error events and drops every consumer without sending them an end notification.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed)
                return;

            m_IsDisposed = true;

            m_BackgroundAccess.BackgroundProcessErrorEvent -= OnBackgroundError;
            m_ActiveBackgrounds.Clear();
        }

        #endregion

        #region BackgroundProcess Error Handling

        /// <summary>
        /// An error for a registered id is handled like a normal end. Unregistered ids are ignored,
        /// so an error that arrives after the end causes no exception.
        /// </summary>
        private void OnBackgroundError(object sender, BackgroundProcessErrorEventArgs e)
        {
            var backgroundId = e.BackgroundId;
            IProgressConsumer consumer;
            if (!m_ActiveBackgrounds.TryGetValue(backgroundId, out consumer))
                return;

            NotifyEndProgress(backgroundId);
        }

        #endregion
    }
}
