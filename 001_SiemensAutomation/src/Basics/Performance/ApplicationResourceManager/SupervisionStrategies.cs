using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    /// <summary>
    /// The names of the supervision strategies.
    /// A supervision strategy defines which kind of resource is supervised.
    /// </summary>
    [PublicUse]
    public static class SupervisionStrategies
    {
        /// <summary>
        /// The name of the memory supervision strategy.
        /// </summary>
        public const string MemorySupervision = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.MemorySupervisionStrategy";

        /// <summary>
        /// The name of the GDI user handles supervision strategy.
        /// </summary>
        public const string GdiUserHandlesSupervision = "Siemens.Automation.Basics.Performance.ApplicationResourceManager.GDIUserHandlesSupervisionStrategy";
    }
}
