using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Enums distincting two tooltip types
    /// </summary>
    [PublicUse]
    public enum ToolTipStyle
    {
        /// <summary>
        /// Regular tooltip
        /// </summary>
        Standard,
        /// <summary>
        /// Cascade tooltip which shows additional cascaded information
        /// </summary>
        Cascade
    }
}
