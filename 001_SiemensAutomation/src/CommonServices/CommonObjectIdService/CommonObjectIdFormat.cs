using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    /// <summary>
    /// The format of a common object id.
    /// </summary>
    [PublicUse]
    public enum CommonObjectIdFormat : byte
    {
        /// <summary>
        /// An invalid format
        /// </summary>
        None = 0,

        /// <summary>
        /// An compact guid or string based format
        /// </summary>
        Compact = 0xB1,

        /// <summary>
        /// An stabel and semi compact string based format 
        /// </summary>
        Stable = 0xB2,

        /// <summary>
        /// An persistant string based format
        /// </summary>
        Persistable = 0xB3,

        /// <summary>
        /// An extended format, accepted when a common object id is read
        /// </summary>
        Extended = 0xB4,

        /// <summary>
        /// The extended format with detection of the common prefix of relative ids
        /// </summary>
        ExtendedWithPrefixDetection = 0xB5,

        /// <summary>
        /// The stable format with detection of the common prefix of relative ids
        /// </summary>
        StableWithPrefixDetection = 0xB6,

        /// <summary>
        /// A persistable format within a rooted tree that carries the ids of the parents
        /// </summary>
        PersistableWithinRootedTreeWithParentIds = 0xB7,
    }
}
