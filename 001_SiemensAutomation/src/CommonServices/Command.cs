using System.Collections;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    using Basics;

    /// <summary>
    /// The command that the <see cref="ICommandProcessor"/> creates: the data of one command call
    /// as it is routed to its <see cref="ICommandTarget"/>.
    /// </summary>
    [Private]
    internal sealed class Command : ICommand
    {
        private string m_CommandID;
        private ICommandTarget m_CommandTarget;
        private IList m_CommandObjects;
        private object m_ContextObject;
        private NameObjectCollection m_Arguments;
        private IWorkingContext m_WorkingContext;
        private ICommandInfo m_CommandInfo;
        private CommandResult m_CommandResult;

        /// <summary>
        /// Creates a command; missing command objects and arguments start as empty collections, so
        /// callers can add to them.
        /// </summary>
        internal Command(string id, IList commandObjects, NameObjectCollection arguments, ICommandTarget commandTarget, IWorkingContext workingContext)
        {
            m_CommandID = id;
            m_CommandObjects = commandObjects ?? new ArrayList();
            m_Arguments = arguments ?? new NameObjectCollection();
            m_CommandTarget = commandTarget;
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// A memberwise copy, optionally under another command id.
        /// </summary>
        internal Command Clone(string commandId)
        {
            Command clone = (Command)MemberwiseClone();
            if (commandId != null)
            {
                clone.m_CommandID = commandId;
            }
            return clone;
        }

        /// <summary>
        /// Gets or sets ID of command.
        /// </summary>
        public string CommandID
        {
            get { return m_CommandID; }
            set { m_CommandID = value; }
        }

        /// <summary>
        /// Gets or sets command target.
        /// </summary>
        public ICommandTarget CommandTarget
        {
            get { return m_CommandTarget; }
            set { m_CommandTarget = value; }
        }

        /// <summary>
        /// Gets or sets command object list.
        /// </summary>
        public IList CommandObjects
        {
            get { return m_CommandObjects; }
            set { m_CommandObjects = value; }
        }

        /// <summary>
        /// Gets or sets context object.
        /// </summary>
        public object ContextObject
        {
            get { return m_ContextObject; }
            set { m_ContextObject = value; }
        }

        /// <summary>
        /// Gets or sets command arguments.
        /// </summary>
        public NameObjectCollection Arguments
        {
            get { return m_Arguments; }
            set { m_Arguments = value; }
        }

        /// <summary>
        /// Gets or sets working context.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
            set { m_WorkingContext = value; }
        }

        /// <summary>
        /// Gets or sets command info.
        /// </summary>
        public ICommandInfo CommandInfo
        {
            get { return m_CommandInfo; }
            set { m_CommandInfo = value; }
        }

        /// <summary>
        /// Gets or sets command result.
        /// </summary>
        public CommandResult CommandResult
        {
            get { return m_CommandResult; }
            set { m_CommandResult = value; }
        }
    }
}
