using System;

using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Wrapper class for a PE CommandProcessor
	/// </summary>
	public abstract class PeCommandProcessorWrapper : ICommandTarget
	{
		#region Fields

		/// <summary>
		/// The corresponding working context from PE
		/// </summary>
		IWorkingContext peWorkingContext = null;

		/// <summary>
		/// The corresponding command processor from PE.
		/// </summary>
		ICommandProcessor commandProcessor = null;

		/// <summary>
		/// Context service for all internal functionality.
		/// </summary>
		IContext m_HmiContext = null;

        /// <summary>
        /// Contains text to be shown while the command is in tooltip
        /// </summary>
        MultiLanguageString tooltipText = null;

        /// <summary>
        /// Contains text to be shown while perform undo/redo on the command.
        /// </summary>
        MultiLanguageString detailedDescription = null;

        /// <summary>
        /// Contains text to be shown while displaying in the Command history.
        /// </summary>
        MultiLanguageString simpleDescription = null;

		#endregion Fields

		/// <summary> 
		/// Required after V6.3 to be set by command processors, if they are executing commands. Set if command processor
		/// is able to synchronously undo the executed command. In this case PE will perform the undo itself for performance
		/// reasons. The Execute-method of the command processor is nevertheless executed another time to fully recover the previous 
        /// state.
		/// </summary>
		bool undoRequired = true;
			
		#region Constructors

		/// <summary>
		/// Creates a new Command Processor Wrapper
		/// </summary>
		protected PeCommandProcessorWrapper()
		{}
		#endregion Constructors

		#region Properties 
        /// <summary>
		/// Holds the current working context
		/// </summary>
		protected IWorkingContext PeWorkingContext
		{
			get { return peWorkingContext; }
			set { peWorkingContext = value; }
		}

		/// <summary>
		/// Holds the current command processor
		/// </summary>
		protected virtual ICommandProcessor CommandProcessor
		{
			get { return commandProcessor; }

			set { commandProcessor = value; }
		}

		/// <summary>
		/// The context for all internal functions from the Command.
		/// </summary>
		protected virtual IContext HmiContext
		{
			get { return m_HmiContext; }
			set { m_HmiContext = value; }
		}

        /// <summary>
		/// Tooltip text for the Hmi Command. If not set, the simple description is used.
		/// </summary>
		internal MultiLanguageString TooltipText
        {
            get { return tooltipText; }
            set { tooltipText = value; }
        }

		/// <summary>
		/// Detailed description for the Hmi Command. If not set, the simple description is used.
		/// </summary>
		internal MultiLanguageString DetailedDescription
		{
			get { return detailedDescription; }
            set { detailedDescription = value; }
        }

		/// <summary>
		/// Simple description string for the Hmi Command.
        /// </summary>
		internal MultiLanguageString SimpleDescription
        {
            get { return simpleDescription; }
            set { simpleDescription = value; }
        }

		/// <summary>
		/// used in overrided version of GetUndoBehavior
		/// </summary>
		protected bool UndoRequired
		{
			get { return undoRequired; }
			set { undoRequired = value; }
		}
		#endregion Properties 

		#region Methods

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="command">The command to execute</param>
		/// <returns>The result of the execution</returns>
		public abstract CommandResult Execute(ICommand command);

		/// <summary>
		/// Determines whether this command processor is responsible for the command.
		/// </summary>
		/// <param name="command">The command to check</param>
		/// <returns>true if this command processor handles the command</returns>
		public abstract bool IsResponsible(ICommand command);

		/// <summary>
		/// Initialization of the internal properties
		/// </summary>
		/// <param name="commandProcessor"> PE command processor</param>
		/// <param name="peWorkingContext"> PE working context</param>
		/// <param name="hmiContext">Hmi Context for internal functionality</param>
		protected void Init(ICommandProcessor commandProcessor, IWorkingContext peWorkingContext, IContext hmiContext)
		{
			// All three arguments are checked before any field is assigned, so a failed call
			// leaves the previous values in place.
			if (commandProcessor == null)
			{
				throw new ArgumentNullException("commandProcessor");
			}

			if (peWorkingContext == null)
			{
				throw new ArgumentNullException("peWorkingContext");
			}

			if (hmiContext == null)
			{
				throw new ArgumentNullException("hmiContext");
			}

			// Init writes the backing fields directly, so overrides of the virtual
			// CommandProcessor and HmiContext setters are not called here.
			this.commandProcessor = commandProcessor;
			this.peWorkingContext = peWorkingContext;
			this.m_HmiContext = hmiContext;
		}

		/// <summary>
		/// Method from the CommandProcessor interface. Can be overridden to update the UI of the command.
		/// </summary>
		/// <param name="command">The command</param>
		/// <param name="updateUI">Interface to update the UI</param>
		/// <returns>true if the command was handled, otherwise false</returns>
		public virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			// Returning false means the base class handles no UI update; override it to take part.
			return false;
		}


		/// <summary>
		/// Macro is not supported for Hmi Commands
		/// </summary>
		/// <param name="command">Command to handle</param>
		/// <returns> null </returns>
		public virtual String CreateMacro(ICommand command)
		{
			// Null means no macro is produced for this command.
			return null;
		}

		/// <summary>
		/// Called for a command if it is put on the undo stack. Can be used
		/// to specify, if the command should also apply a undo on its TargetObject when applying undo on the command.
		/// </summary>
		public virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
		{
			// With UndoRequired false, IgnoreUndo is returned, so the target object is not undone along
			// with the command.
			TargetUndoBehavior tub = TargetUndoBehavior.IgnoreUndo;
			if (undoRequired)
				tub = TargetUndoBehavior.CanUndo; 
			return tub;
		}

		/// <summary>
		/// Gets descriptions of the command. Can be overridden to allow different descriptions based on
		/// parameter.
		/// Calling base implementation will return descriptions set via property assignment.
		/// </summary>
		/// <param name="command">Command to get descriptions for</param>
		/// <param name="simpleDescription">short human readable description of the command</param>
		/// <param name="detailedDescription">detailed human readable description of the command</param>
		/// <param name="tooltipText">tooltip text for the command</param>
		public virtual void GetDescription(ICommand command,
			out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription,
			out MultiLanguageString tooltipText)
		{
			// The simple description is returned as it stands, and it may be null if it was never
			// assigned.
			simpleDescription = this.simpleDescription;

			// Without a detailed description, the simple description is used instead, so callers
			// get text whenever a simple description is set.
			if (this.detailedDescription != null)
			{
				detailedDescription = this.detailedDescription;
			}
			else
			{
				detailedDescription = this.simpleDescription;
			}

			// The tooltip uses the same fallback: for example, with only SimpleDescription set,
			// all three out values are that one instance.
			if (this.tooltipText != null)
			{
				tooltipText = this.tooltipText;
			}
			else
			{
				tooltipText = this.simpleDescription;
			}
		}

		/// <summary>
		/// Gets the hmi object factory.
		/// </summary>
		/// <value>The hmi object factory.</value>
		protected IHmiObjectFactory HmiObjectFactory
		{
			get
			{
                // This throws NullReferenceException until Init or the HmiContext setter has
                // supplied a context.
                return m_HmiContext.HmiObjectFactory;
            }
        }
        #endregion Methods
    }
}
