using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Containing the return codes of Execute and UpdateCommandUI methods.
    /// </summary>
    [PublicUse]
    [Flags]
    public enum CommandReturnCodes
    {
        /// <summary>
        /// Command not handled.
        /// </summary>
        NotHandled = 0,

        /// <summary>
        /// Command Handled successfully.
        /// </summary>
        Handled = 1,
        
        /// <summary>
        /// Command handled erroneously.
        /// </summary>
        Error = 2,

        /// <summary>
        /// Commandhandling abortet.
        /// </summary>
        ErrorAbort = Error + 1,

        /// <summary>
        /// Command rolled back correct.
        /// </summary>
        Rollback = 4,

        /// <summary>
        /// Command rolled back erroneous.
        /// </summary>
        ErrorRollback = Error + Rollback + 1,

        /// <summary>
        /// No return code set.
        /// </summary>
        Unknown = 8,

        /// <summary>
        /// Command dispatching blocked.
        /// </summary>
        Blocked = 16
    }
}
