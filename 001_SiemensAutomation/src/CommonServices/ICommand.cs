using System.Collections;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    using Basics;

    /// <summary>
    /// Contains all data describing a command.
    /// </summary>
    [PublicUse]
    public interface ICommand
    {
        /// <summary>
        /// Gets or sets ID of command.
        /// </summary>
        string CommandID { get; set; }

        /// <summary>
        /// Gets or sets command target.
        /// </summary>
        ICommandTarget CommandTarget { get; set; }

        /// <summary>
        /// Gets or sets command object list.
        /// </summary>
        IList CommandObjects { get; set; }

        /// <summary>
        /// Gets or sets context object.
        /// </summary>
        object ContextObject { get; set; }

        /// <summary>
        /// Gets or sets command arguments.
        /// </summary>
        NameObjectCollection Arguments { get; set; }

        /// <summary>
        /// Gets or sets working context.
        /// </summary>
        IWorkingContext WorkingContext { get; set; }

        /// <summary>
        /// Gets or sets command info.
        /// </summary>
        ICommandInfo CommandInfo { get; set; }

        /// <summary>
        /// Gets or sets command result.
        /// </summary>
        CommandResult CommandResult { get; set; }
    }
}
