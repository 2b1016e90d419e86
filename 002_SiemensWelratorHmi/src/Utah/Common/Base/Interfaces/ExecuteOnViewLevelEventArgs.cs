using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interfaces
{
    /// <summary>
    /// Defines a class for event args for delegate ExecuteOnViewLevelEventHandler
    /// </summary>
    public class ExecuteOnViewLevelEventArgs : System.EventArgs
    {
		#region Constructors

        /// <summary>
        /// Identifier of the command to execute.
        /// </summary>
		public string CommandId { get; set; }

        /// <summary>
        /// Arguments for the command.
        /// </summary>
        public NameObjectCollection Arguments { get; private set; }


        /// <summary>
        /// Specifies the target where the command is actually executed.
        /// </summary>
        public ICommandTarget CommandTarget { get; set; }

        /// <summary>
        /// List of <see cref="Siemens.Automation.CommonServices.Command.Parameter.CommandObject"/> for calling the command.
        /// Has nothing to do with <see cref="Siemens.Automation.Basics.IParameterizable"/>.
        /// </summary>
        public System.Collections.IList CommandObjects { get; private set; }

        /// <summary>
        /// Contains the return code if the event could be raised successfully.
        /// Attention: This return code does not reflect the code of any called command. But it may be set if no command at all is available.
        /// </summary>
        public CommandReturnCodes ReturnCode { get; set; }

        /// <summary>
        /// Return Value of the execution.
        /// </summary>
        public object ReturnValue { get; set; }

        #endregion
    }
}
