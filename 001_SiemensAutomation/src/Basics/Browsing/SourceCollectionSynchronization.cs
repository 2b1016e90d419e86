/**
@defgroup GroupBasicsBrowsingSourceCollectionSynchronization SourceCollectionSynchronization
@ingroup GroupBasicsBrowsing

@{
*/

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Provides precise determination of collection synchronization behavior
    /// </summary>
    [PublicUse]
    public enum SourceCollectionSynchronization
    {
        /// <summary>
        /// Partial synchronization: rather fast due to possible optimizations till no match has been
        /// found. Should be used only if you completely control all aspects of manipulation of the control
        /// </summary>
        Partial = 0,
        /// <summary>
        /// Full synchronization: rather slow due to exhaustive comparison of all items. .
        /// </summary>
        Full = 1
    }
}

/** @} end defgroup GroupBasicsBrowsingSourceCollectionSynchronization */
