using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Defines how the command processor shall handle an exception, returned in the CommandResult of a command.
    /// The default processing strategy is, that the command processor displays the ReturnedException in a MessageBox
    /// automatically.
    /// </summary>
    [PublicUse]
    [Flags]
    public enum CommandProcessingStrategy
    {
        /// <summary>
        /// Display returned exceptions automatically.
        /// </summary>
        None                            = 0x0000,

        /// <summary>
        /// Displaying of a ReturnedException has to be done manually by the command caller.
        /// </summary>
        CallerHandlesReturnedException  = 0x0001,

        /// <summary>
        /// The command runs only in the IFrame (the frame of an active external application).
        /// </summary>
        OnlyInIFrame                    = 0x0002,

        /// <summary>
        /// The command runs only in the PFrame (the frame of the program itself).
        /// </summary>
        OnlyInPFrame                    = 0x0004
    }
}
