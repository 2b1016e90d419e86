/*
 * Keeps the progress consumers in a list under a lock. Each notification runs over a copy of the
 * list, so consumers are called outside the lock and a subscribe or unsubscribe during a
 * notification doesn't change the loop that is running.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// The consumers (progress dialog, background proxy, ...) that the root scope reports to.
    /// </summary>
    internal sealed class ProgressConsumerManager
    {
        private readonly List<IProgressConsumer> m_Consumers = new List<IProgressConsumer>();
        private readonly object m_Lock = new object();

        public void SubscribeConsumer(IProgressConsumer consumer)
        {
            lock (m_Lock)
            {
                // A consumer subscribed twice stays in the list once, so it is notified once.
                if (!m_Consumers.Contains(consumer))
                {
                    m_Consumers.Add(consumer);
                }
            }
        }

        public void UnSubscribeConsumer(IProgressConsumer consumer)
        {
            lock (m_Lock)
            {
                m_Consumers.Remove(consumer);
            }
        }

        public void NotifyStartProgress(ProgressData data)
        {
            foreach (var consumer in Snapshot())
            {
                consumer.NotifyStartProgress(data);
            }
        }

        /// <summary>
        /// Returns whether a consumer asked to cancel.
        /// </summary>
        public bool NotifyUpdateProgress(ProgressData data)
        {
            bool canceled = false;
            foreach (var consumer in Snapshot())
            {
                // Combined with |= rather than ||, so every consumer still gets the update after
                // one of them asked to cancel.
                canceled |= consumer.NotifyUpdateProgress(data);
            }
            return canceled;
        }

        public void NotifyEndProgress()
        {
            foreach (var consumer in Snapshot())
            {
                consumer.NotifyEndProgress();
            }
        }

        /// <summary>
        /// Whether any consumer had the progress cancelled.
        /// </summary>
        public bool IsProgressCanceled()
        {
            // Stops asking at the first consumer that reports a cancel.
            return Snapshot().Any(consumer => consumer.IsProgressCanceled());
        }

        private IProgressConsumer[] Snapshot()
        {
            lock (m_Lock)
            {
                // Copies the list, so callers can iterate it after the lock is released.
                return m_Consumers.ToArray();
            }
        }
    }
}
