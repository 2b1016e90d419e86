using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    using Basics;

    /// <summary>
    /// Provides basic information about a command.
    /// </summary>
    [PublicUse]
    public interface ICommandInfo
    {
        /// <summary>
        /// Contains ID of command.
        /// </summary>
        string CommandID { get; }

        /// <summary>
        /// Flags whether command is composite or not.
        /// </summary>
        bool IsMultiCommand { get; }     
       
        /// <summary>
        /// Returns command arguments.
        /// </summary>
        NameObjectCollection CommandArgs { get; }

        /// <summary>
        /// Flags whether command requires command objects to process its task.
        /// </summary>
        bool RequiresCommandObjects { get; }

        /// <summary>
        /// Flags whether command object shall be fetched automatically from focus ir not
        /// </summary>
        bool AutoFillCommandObjects { get; }

      /// <summary>
        /// Returns command object types the command is capable of processing.
      /// </summary>
        /// <returns>Command object types.</returns>
        string[] GetCommandObjectTypes();

        /// <summary>
        /// Contains context relevances of the command.
        /// </summary>
        int ContextRelevances { get; }

        /// <summary>
        /// Contains command exec strategy.
        /// </summary>
        CommandExecStrategy ExecStrategy { get; }

        /// <summary>
        /// Contains command routing info.
        /// </summary>
        CommandRoutingInfo RoutingInfo { get; }

        /// <summary>
        /// Returns the undo behavior of the command.
        /// </summary>
        UndoBehavior UndoBehavior { get; }

        /// <summary>
        /// Returns the wait behavior of the command.
        /// </summary>
        WaitBehavior WaitBehavior { get; }

        /// <summary>
        /// Gets an enumeration of Decision represented by the info.
        /// </summary>
        /// <returns>Enumeration of Decision</returns>
        /// <seealso cref="Decision"/>
        Decision[] GetDecisions();

        /// <summary>
        /// Gets the decision that has to be respected in the actual situation.
        /// 
        /// <para>
        /// This may be a composite decision with an aggregated boolean value.<br/>
        /// Expressions momentarily in effect are negated if their executability is false.</para>
        /// </summary>
        Decision CurrentDecision { get; }
    }
}
