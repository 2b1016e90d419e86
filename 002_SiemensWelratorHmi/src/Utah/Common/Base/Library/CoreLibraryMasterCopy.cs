using Siemens.Automation.DomainModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Library
{
    /// <summary>
    /// The host object type of a master copy in a library.
    /// </summary>
    public static class CoreLibraryMasterCopy
    {
        /// <summary>Full name of the host type of a library master copy.</summary>
        public const string FullName = LibraryMasterCopyData.FullName;
    }
}
