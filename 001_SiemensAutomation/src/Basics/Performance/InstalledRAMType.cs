using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance
{
    /// <summary>
    /// The size class of the physical memory installed on the machine.
    /// </summary>
    [PublicUse]
    public enum InstalledRAMType
    {
        /// <summary>
        /// Less than 8 GB.
        /// </summary>
        LessThan8GB,

        /// <summary>
        /// 8 GB or more, less than 16 GB.
        /// </summary>
        GreaterThan8GB,

        /// <summary>
        /// 16 GB or more, less than 32 GB.
        /// </summary>
        GreaterThan16GB,

        /// <summary>
        /// 32 GB or more.
        /// </summary>
        GreaterThan32GB
    }
}
