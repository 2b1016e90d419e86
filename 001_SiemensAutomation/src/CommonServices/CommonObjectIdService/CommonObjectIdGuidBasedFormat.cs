using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    #region Guid based formats as additional values of the CommonObjectIdFormat enumeration.
    /// <summary>
    /// These values extend the CommonObjectIdFormat enum beyond its declared members, using 0xD1 to
    /// 0xD3 next to 0xB1 to 0xB3.
    /// </summary>
    [InternalUse]
    internal static class CommonObjectIdGuidBasedFormat
    {
        /// <summary>
        /// An compact GUID or string based format
        /// </summary>
        internal const CommonObjectIdFormat Compact = (CommonObjectIdFormat)0xD1;

        /// <summary>
        /// An stabel and semi compact string based format 
        /// </summary>
        internal const CommonObjectIdFormat Stable = (CommonObjectIdFormat)0xD2;

        /// <summary>
        /// A persistable GUID based full identification format
        /// </summary>
        internal const CommonObjectIdFormat Persistable = (CommonObjectIdFormat)0xD3;
    }
    #endregion

}
