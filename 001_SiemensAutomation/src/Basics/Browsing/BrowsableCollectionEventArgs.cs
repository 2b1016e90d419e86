using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Hint about one element of a browsable collection: where it was before the change and where
    /// it is now. An old index of -1 marks an insertion, a new index of -1 a removal; two valid
    /// indices mark a move. Any other pair (for example -2, an unknown position) is unspecified.
    /// </summary>
    [PublicUse]
    public class BrowsableCollectionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a hint for a change that is not only a position change.
        /// </summary>
        /// <param name="browsable">The element concerned.</param>
        /// <param name="oldIndex">Its index before the change, -1 if it was not in the collection.</param>
        /// <param name="newIndex">Its index after the change, -1 if it is no longer in the collection.</param>
        public BrowsableCollectionEventArgs(IBrowsable browsable, int oldIndex, int newIndex)
            : this(browsable, oldIndex, newIndex, false)
        {
        }

        /// <summary>
        /// Initializes a hint.
        /// </summary>
        /// <param name="browsable">The element concerned.</param>
        /// <param name="oldIndex">Its index before the change, -1 if it was not in the collection.</param>
        /// <param name="newIndex">Its index after the change, -1 if it is no longer in the collection.</param>
        /// <param name="isPositionChangeWithoutPropertyChange">True if the element moved although
        /// none of its properties changed.</param>
        public BrowsableCollectionEventArgs(IBrowsable browsable, int oldIndex, int newIndex,
                                            bool isPositionChangeWithoutPropertyChange)
        {
            m_Object = browsable;
            m_OldIndex = oldIndex;
            m_NewIndex = newIndex;
            m_IsPositionChangeWithoutPropertyChange = isPositionChangeWithoutPropertyChange;
        }

        /// <summary>
        /// Gets the element concerned.
        /// </summary>
        public IBrowsable Object
        {
            get { return m_Object; }
        }

        /// <summary>
        /// Gets the index of the element before the change.
        /// </summary>
        public int OldIndex
        {
            get { return m_OldIndex; }
        }

        /// <summary>
        /// Gets the index of the element after the change.
        /// </summary>
        public int NewIndex
        {
            get { return m_NewIndex; }
        }

        /// <summary>
        /// Gets whether the element moved without a change of its properties.
        /// </summary>
        public bool IsPositionChangeWithoutPropertyChange
        {
            get { return m_IsPositionChangeWithoutPropertyChange; }
        }

        /// <summary>
        /// Gets the kind of change, derived from the two indices.
        /// </summary>
        public BrowsableCollectionEventReason Reason
        {
            get
            {
                if (m_OldIndex >= 0 && m_NewIndex >= 0)
                {
                    return BrowsableCollectionEventReason.PositionChanged;
                }
                if (m_OldIndex == -1 && m_NewIndex >= 0)
                {
                    return BrowsableCollectionEventReason.Added;
                }
                if (m_OldIndex >= 0 && m_NewIndex == -1)
                {
                    return BrowsableCollectionEventReason.Removed;
                }
                return BrowsableCollectionEventReason.Unspecified;
            }
        }

        private readonly IBrowsable m_Object;
        private readonly int m_OldIndex;
        private readonly int m_NewIndex;
        private readonly bool m_IsPositionChangeWithoutPropertyChange;
    }
}
