using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A change whose hints hold at least one position that could not be determined. The hints
    /// are kept for inspection, but the change counts as unspecific: receivers reread everything.
    /// </summary>
    [PublicUse]
    public class BrowsableCollectionChangedEventArgsInvalid : BrowsableCollectionChangedEventArgs
    {
        /// <summary>
        /// Initializes an invalidated change.
        /// </summary>
        /// <param name="hints">The hints that could not all be resolved.</param>
        public BrowsableCollectionChangedEventArgsInvalid(IList<BrowsableCollectionEventArgs> hints)
            : base(hints)
        {
        }

        /// <summary>
        /// Always false: the hints are not to be relied on.
        /// </summary>
        public override bool HasHints
        {
            get { return false; }
        }
    }
}
