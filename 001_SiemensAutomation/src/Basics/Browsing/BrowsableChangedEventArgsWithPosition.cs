using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// An attribute change together with the browsable's position in the collection that forwards
    /// it, before and after the change (-1: not in the collection).
    /// </summary>
    [PublicUse]
    public class BrowsableChangedEventArgsWithPosition : BrowsableChangedEventArgs
    {
        /// <summary>
        /// Initializes the event data.
        /// </summary>
        /// <param name="browsable">The browsable that changed.</param>
        /// <param name="attributeName">The name of the changed attribute.</param>
        /// <param name="oldValue">The value before the change.</param>
        /// <param name="oldPosition">The position before the change.</param>
        /// <param name="newPosition">The position after the change.</param>
        public BrowsableChangedEventArgsWithPosition(IBrowsable browsable, string attributeName, object oldValue,
                                                     int oldPosition, int newPosition)
            : base(browsable, attributeName, oldValue)
        {
            m_OldPosition = oldPosition;
            m_NewPosition = newPosition;
        }

        /// <summary>
        /// Gets the position before the change.
        /// </summary>
        public int OldPosition
        {
            get { return m_OldPosition; }
        }

        /// <summary>
        /// Gets the position after the change.
        /// </summary>
        public int NewPosition
        {
            get { return m_NewPosition; }
        }

        private readonly int m_OldPosition;
        private readonly int m_NewPosition;
    }
}
