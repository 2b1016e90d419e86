using System.Linq;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Defines the automatically built routing levels. Used in ICommandRouter.RegisterCommandTarget().
    /// </summary>
    /// <seealso cref="ICommandRouter"/>
    [PublicUse]
    public enum CommandRoutingLevel
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        Undef = 0,

        /// <summary>
        /// RoutingLevel 1.
        /// Used to register command targets that handle very specific commands, e.g. a command target registered for this level
        /// would only become responsible for the &lt;something&gt;.delete command, if the &lt;something&gt; is a component window.
        /// </summary>
        Level1 = 100,

        /// <summary>
        /// RoutingLevel 2.
        /// Used to register command targets that handle specific commands, e.g. a command target registered for this level
        /// would only become responsible for the &lt;something&gt;.delete command, if the &lt;something&gt; is a window. 
        /// </summary>
        Level2 = 200,

        /// <summary>
        /// Routing Level 3.
        /// Used to register command targets that handle specific commands, e.g. a command target registered for this level
        /// would only become responsible for the &lt;something&gt;.delete command, if the &lt;something&gt; is a Frame.
        /// </summary>
        Level3 = 300,

        /// <summary>
        /// Routing Level 4.
        /// Used to register command targets that handle more generic commands, e.g. a command target registered for this level
        /// would only become responsible for the generic &lt;something&gt;.delete command, if the command processor has not
        /// found responsible command targets at the lower levels.
        /// </summary>
        Level4 = 400,

        /// <summary>
        /// Routing Level 5 reserved for internal use.
        /// The CommandProcessor calls targets on level 5, after it has called all targets from level 1-4
        /// that did not handle the command.
        /// </summary>
        Level5 = 500,

        /// <summary>
        /// Routing Level 6 reserved for internal use.
        /// The CommandProcessor calls targets on level 6, after it has called all targets from level 1-5
        /// that did not handle the command.
        /// </summary>
        Level6 = 600,

        /// <summary>
        /// Routing Level 7 reserved for internal use.
        /// The CommandProcessor calls targets on level 7, after it has called all targets from level 1-6
        /// that did not handle the command.
        /// </summary>
        Level7 = 700,

        /// <summary>
        /// @deprecated Use CommandRoutingLevel.Level4 instead.
        /// </summary>
        Normal = Level4
    }
}
