using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A hint together with the collection that raised it, so a container can tell which of its
    /// sub collections a buffered hint came from.
    /// </summary>
    [PublicUse]
    public class BrowsableCollectionEventArgsWithSender : BrowsableCollectionEventArgs
    {
        /// <summary>
        /// Copies <paramref name="hint"/> and records its sender. A null hint gives an unspecified
        /// hint.
        /// </summary>
        /// <param name="sender">The collection that raised the hint.</param>
        /// <param name="hint">The hint.</param>
        public BrowsableCollectionEventArgsWithSender(object sender, BrowsableCollectionEventArgs hint)
            : base(hint?.Object, hint?.OldIndex ?? -2, hint?.NewIndex ?? -2,
                   hint != null && hint.IsPositionChangeWithoutPropertyChange)
        {
            m_Sender = sender;
        }

        /// <summary>
        /// Gets the collection that raised the hint.
        /// </summary>
        public object Sender
        {
            get { return m_Sender; }
        }

        private readonly object m_Sender;
    }
}
