using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Drawing
{
    /// <summary>
    /// The enum specifying text alignment. 
    /// </summary>
    [PublicUse]
    public enum Alignment
    {
        /// <summary>
        /// Undefined alignment.
        /// </summary>
        Undef,

        /// <summary>
        /// Alignment to the left.
        /// </summary>
        Left,

        /// <summary>
        /// Alignment to the right.
        /// </summary>
        Right,

        /// <summary>
        /// Alignment to the center.
        /// </summary>
        Center
    }
}
