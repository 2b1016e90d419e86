using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Data of <see cref="IBrowsableCollectionEvents.CollectionChangedEvent"/>. Without hints the
    /// change is unspecific and receivers reread the whole collection.
    /// </summary>
    [PublicUse]
    public class BrowsableCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an unspecific change.
        /// </summary>
        public BrowsableCollectionChangedEventArgs()
            : this(s_NoHints)
        {
        }

        /// <summary>
        /// Initializes a change of one element.
        /// </summary>
        /// <param name="hint">What changed.</param>
        public BrowsableCollectionChangedEventArgs(BrowsableCollectionEventArgs hint)
            : this(new[] { hint })
        {
        }

        /// <summary>
        /// Initializes a change of several elements, in the order given.
        /// </summary>
        /// <param name="hints">What changed; null or empty makes the change unspecific.</param>
        public BrowsableCollectionChangedEventArgs(IList<BrowsableCollectionEventArgs> hints)
        {
            m_Hints = new ReadOnlyCollection<BrowsableCollectionEventArgs>(hints ?? s_NoHints);
        }

        /// <summary>
        /// Gets whether the change is described by hints.
        /// </summary>
        public virtual bool HasHints
        {
            get { return m_Hints.Count > 0; }
        }

        /// <summary>
        /// Gets the hints, empty for an unspecific change.
        /// </summary>
        public IList<BrowsableCollectionEventArgs> Hints
        {
            get { return m_Hints; }
        }

        private static readonly BrowsableCollectionEventArgs[] s_NoHints = new BrowsableCollectionEventArgs[0];

        private readonly IList<BrowsableCollectionEventArgs> m_Hints;
    }
}
