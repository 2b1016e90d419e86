using System.ComponentModel;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Event data of the command processor's command events: the command concerned and the cancel
    /// flag that a handler of a cancelable event sets to stop the command.
    /// </summary>
    [PublicUse]
    public class CommandCancelEventArgs : CancelEventArgs
    {
        private readonly ICommand m_Command;

        /// <summary>
        /// Creates the event data for the given command.
        /// </summary>
        /// <param name="command">The command that is executed.</param>
        public CommandCancelEventArgs(ICommand command)
        {
            m_Command = command;
        }

        /// <summary>
        /// The command that is executed.
        /// </summary>
        public ICommand Command
        {
            get { return m_Command; }
        }
    }
}
