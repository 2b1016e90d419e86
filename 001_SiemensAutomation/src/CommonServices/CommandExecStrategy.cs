using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Defines how the command processor executes one command for each given command object.
    /// </summary>
    [PublicUse]
    public enum CommandExecStrategy
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        Undef        = 0,

        /// <summary>
        /// Execute command for all objects.
        /// </summary>
        Single       = 1,

        /// <summary>
        /// Partition command objects by type and execute command for each partition. 
        /// </summary>
        SplitTypes   = 2,

        /// <summary>
        /// One command per command object.
        /// </summary>
        SplitObjects = 3
    }
}
