using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Drawing
{
    /// <summary>
    /// The enum indicates whether a drawing is enabled or not.
    /// </summary>
    [PublicUse]
    public enum Enabled
    {
        /// <summary>
        /// Not applicable.
        /// </summary>
        NotApplicable,

        /// <summary>
        /// The drawing is enabled.
        /// </summary>
        True,

        /// <summary>
        /// The drawing is disabled.
        /// </summary>
        False
    }
}
