using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.BasicsConfig
{
    [InternalUse]
    internal class GUIResourceUtilizationConfiguration
    {
        /// <summary>
        /// GUI resource utilization warn limit
        /// </summary>
        internal int GuiResourcesUtilizationWarnRate { get; set; } = 70;

        /// <summary>
        /// GUI resource utilization critical limit
        /// </summary>
        internal int GuiResourcesUtilizationCriticalRate { get; set; } = 80;
    }
}
