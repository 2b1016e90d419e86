using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Represents the method that will handle the OnlineExecuting event of the ICommandProcessor.
    /// The boolean cancel flag of this handler must be set to true, if the executing of the command shall be canceled.
    /// </summary>
    [PublicUse]
    public delegate void CommandCancelEventHandler(Object sender, CommandCancelEventArgs e);
}
