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
    }
}
