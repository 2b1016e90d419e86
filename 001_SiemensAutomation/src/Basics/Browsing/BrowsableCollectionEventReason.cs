using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Unspecified is 0, so an unset reason reads as unspecified rather than Added; PositionChanged
    /// concerns ordered collections only.
    /// </summary>
    [PublicUse]
    public enum BrowsableCollectionEventReason
    {
        /// <summary>
        /// unspecified event
        /// </summary>
        Unspecified,
        /// <summary>
        /// The browsabel(s) has been added to the collection
        /// </summary>
        Added,
        /// <summary>
        /// The browsable(s) has been removed from the collection
        /// </summary>
        Removed,
        /// <summary>
        /// The browsable(s) has been moved to another collectionindex due to ordered collection requirements
        /// </summary>
        PositionChanged
    }
}
