using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Collects and dequeues information about the changes that happened to an IBrowsableCollection.
    /// </summary>
    [PublicUse]
    public sealed class BrowsableCollectionHintCollector
    {
        #region Strategy Pattern internals
        
        /// <summary>
        /// Strategy base class
        /// </summary>
        private abstract class Strategy
        {
            #region Construction

            protected Strategy() { }

            #endregion

            #region Interface

            public abstract void Enqueue(object sender, IEnumerable<BrowsableCollectionEventArgs> hints);

            public abstract void EnqueueUnspecific();

            public abstract IList<BrowsableCollectionEventArgs> DequeueAll();

            #endregion
        }

        /// <summary>
        /// Strategy while the implementing instance of the hint collector is not listening to events that provide information about what changed.
        /// </summary>
        private sealed class InactiveStrategy : Strategy
        {
            #region Duplicate Trap

            /// <summary>
            /// One shared empty array is returned for every dequeue while the collector is
            /// inactive, so no new array is allocated per call.
            /// </summary>
            private static readonly IList<BrowsableCollectionEventArgs> s_NoHints = new BrowsableCollectionEventArgs[] { };

            #endregion

            #region Interface

            /// <summary>
            /// Before Activate is called, all hints are discarded.
            /// </summary>
            public override void Enqueue(object sender, IEnumerable<BrowsableCollectionEventArgs> hints) { }

            public override void EnqueueUnspecific() { }

            public override IList<BrowsableCollectionEventArgs> DequeueAll() { return s_NoHints; }

            #endregion
        }

        /// <summary>
        /// Strategy while the implementing instance of the hint collector is registered for events and collects all information that it receives.
        /// </summary>
        private sealed class ActiveStrategy : Strategy
        {
            #region Implementation

            private readonly PEList<BrowsableCollectionEventArgs> m_CollectedHints = new PEList<BrowsableCollectionEventArgs>();

            #endregion

            #region Interface

            public override void Enqueue(object sender, IEnumerable<BrowsableCollectionEventArgs> hints)
            {
                if (hints == null)
                {
                    throw new ArgumentNullException("hints");
                }

                foreach (var hint in hints)
                {
                    // Each non-null hint is wrapped with its sender so a container can later tell which sub
                    // collection produced it. A null hint stays null as the unspecific marker.
                    m_CollectedHints.Add(hint == null ? null : new BrowsableCollectionEventArgsWithSender(sender, hint));
                }
            }

            public override IList<BrowsableCollectionEventArgs> DequeueAll()
            {
                // The list is copied and then cleared, so hints enqueued after this call go to the
                // next DequeueAll.
                BrowsableCollectionEventArgs[] result = m_CollectedHints.ToArray();
                m_CollectedHints.Clear();

                // A null entry stands for an unspecific change. If any is present, all specific
                // hints are dropped and an empty list is returned, which tells the receiver to
                // treat the change as a whole refresh.
                return result.Contains(null) ? new BrowsableCollectionEventArgs[] { } : result;
            }

            public override void EnqueueUnspecific()
            {
                // Null is used as a marker here. It is detected by DequeueAll.
                m_CollectedHints.Add(null);
            }

            #endregion
        }

        #endregion

        #region Implementation

        private Strategy m_Strategy = new InactiveStrategy();

        #endregion

        #region Interface

        public void Activate()
        {
            // A new strategy starts with an empty queue, so calling Activate again discards every
            // hint not yet dequeued.
            m_Strategy = new ActiveStrategy();
        }

        public void Enqueue(object sender, BrowsableCollectionEventArgs hint)
        {
            // A null hint is wrapped in an array and added as an entry, so it behaves like
            // EnqueueUnspecific.
            m_Strategy.Enqueue(sender, new[] { hint });
        }

        public void EnqueueRange(object sender, IEnumerable<BrowsableCollectionEventArgs> hints)
        {
            m_Strategy.Enqueue(sender, hints);
        }

        public void EnqueueUnspecific()
        {
            m_Strategy.EnqueueUnspecific();
        }

        public IList<BrowsableCollectionEventArgs> DequeueAll()
        {
            return m_Strategy.DequeueAll();
        }

        #endregion
    }
}
