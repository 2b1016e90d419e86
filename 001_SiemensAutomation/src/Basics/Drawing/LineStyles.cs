using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Drawing
{
    /// <summary>
    /// Line styles.
    /// </summary>
    [PublicUse]
    public enum LineStyles
    {
        /// <summary>
        /// Normal line.
        /// </summary>
        Normal,

        /// <summary>
        /// Non-closed (Only line to)
        /// </summary>
        Nonclosed
    }
}
