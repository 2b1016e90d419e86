using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// The defines the behavior of the mouse pointer during the display time of the Wait Dialog
    /// </summary>
    [PublicUse]
    public enum WaitBehavior {
        /// <summary>
        /// Continue displaying the mouse pointer 
        /// </summary>
        Undef = 0,
        /// <summary>
        /// No special pointer behaviour is requested.
        /// </summary>
        None = 1,

        /// <summary>
        /// Display the active wait cursor
        /// </summary>
        WaitCursor = 2,        
    }
}
