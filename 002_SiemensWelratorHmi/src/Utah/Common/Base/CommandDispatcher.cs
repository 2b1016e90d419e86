namespace Siemens.Welrator.Hmi.Utah.Common.Base {
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.Multiuser;
    using Siemens.Automation.Multiuser.Workflow.BL;
    
    /// <summary>
    /// Implements default command handling in context
    /// </summary>
    public class CommandDispatcher : ICommandTarget {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandDispatcher"/> class.
        /// Initializes the registered CommandHandlers for the context
        /// </summary>
        protected CommandDispatcher() {
        }
        
        /// <summary>
        /// called to initialize the command handler list
        /// </summary>
        /// <param name="commandHandlers">list of command handlers</param>
        protected void SetCommandHandlers(System.Collections.Generic.ICollection<BaseCommandHandler> commandHandlers) {
            if ((commandHandlers == null)) {
                throw new System.ArgumentNullException("commandHandlers");
            }
            if ((commandHandlers.Count == 0)) {
                throw new System.ArgumentException("Unable to initialize a command dispatcher with empty command handlers list", "commandHandlers");
            }
            // The collection is copied, so later changes to the caller's collection do not affect
            // dispatch.
            this.m_CommandHandlers = new System.Collections.Generic.List<BaseCommandHandler>(commandHandlers);
        }
        /// <summary>
        /// Null until SetCommandHandlers runs; setting WorkingContext before that throws
        /// NullReferenceException.
        /// </summary>
        private System.Collections.Generic.List<BaseCommandHandler> m_CommandHandlers;

         /// <summary>
         /// Returns the responsible command handler for a given command.
         /// The responsible command handler is cached within the command.
         /// </summary>
         /// <param name="command">command</param>
         /// <returns>responsible command handler</returns>
         protected ICommandTarget GetResponsibleCommandHandler(ICommand command) 
         {
            if (command == null) 
            {
               return null;
            }
            // The handler found for a command is stored in its Arguments, so later calls on the
            // same command skip the search, even if the handlers change.
            ICommandTarget responsibleCommandHandler = command.Arguments["ResponsibleCommandHandler"] as ICommandTarget;
            if (responsibleCommandHandler == null) 
            {
               // The first handler in registration order that matches the CommandID and accepts
               // the command wins. With no match, nothing is cached and null is returned.
               foreach (BaseCommandHandler commandHandler in m_CommandHandlers) 
               {
                  if (commandHandler.CommandID.Equals(command.CommandID) && ((ICommandTarget)commandHandler).IsResponsible(command)) 
                  {
                     command.Arguments["ResponsibleCommandHandler"] = commandHandler;
                     return commandHandler;
                  }
               }
            }
            return responsibleCommandHandler;
         }
        
        /// <summary>
        /// Gets the string representation of the command if the calling of this command can be macroed.
        /// </summary>
        /// <param name="command">The command instance to macro.</param>
        /// <returns>
        /// The command macro, which should contains the plain names of parameter.
        /// If the command file macro is and empty string then this calling of command will not be recorded at all by macro recorder.
        /// If the command could not be macroed then the null value should be returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when command parameter is null.</exception>
        string ICommandTarget.CreateMacro(ICommand command) {
            if ((command == null)) {
                throw new System.ArgumentNullException("command");
            }
            ICommandTarget commandHandler = this.GetResponsibleCommandHandler(command);
            if ((commandHandler != null)) {
                return commandHandler.CreateMacro(command);
            }
            return null;
        }
        
        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="command">Instance of the command to be executed.</param>
        /// <returns>Returns a <see cref="CommandResult"/></returns>
        /// <exception cref="ArgumentNullException">Parameter command is null.</exception>
        CommandResult ICommandTarget.Execute(ICommand command) {
            if ((command == null)) {
                throw new System.ArgumentNullException("command");
            }
            ICommandTarget commandHandler = this.GetResponsibleCommandHandler(command);
            if ((commandHandler != null)) {
                return commandHandler.Execute(command);
            }
            // With no responsible handler, the default return code is reported instead of
            // throwing.
            return new CommandResult(default(CommandReturnCodes));
        }
        
        /// <summary>
        /// Called by the parser process to get detailed information about a command.
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="simpleDescription">simple description</param>
        /// <param name="detailedDescription">detailed description</param>
        /// <param name="tooltipText">tool tip text</param>
        void ICommandTarget.GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText) {
            if ((command == null)) {
                throw new System.ArgumentNullException("command");
            }
            // Out values are set to null first, so they are defined when no handler answers.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
            ICommandTarget commandHandler = this.GetResponsibleCommandHandler(command);
            if ((commandHandler != null)) {
                commandHandler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
            }
        }
        
        /// <summary>
        /// Called by the command processing system to determine how a command's execution should be indicated as an undo action in the Undo/Redo dialog
        ///  or whether the command execution should be undo relevant.
        /// </summary>
        /// <param name="command">Command specific for which undo behavior should be determined.</param>
        /// <returns>Value of TargetUndoBehavior indicating how a command's execution or calling of such should be undo relevant.</returns>
        /// <exception cref="ArgumentNullException">Parameter command is null.</exception>
        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command) {
            if ((command == null)) {
                throw new System.ArgumentNullException("command");
            }
            ICommandTarget commandHandler = this.GetResponsibleCommandHandler(command);
            if ((commandHandler != null)) {
                return commandHandler.GetUndoBehavior(command);
            }
            // With no handler, the default undo behaviour is returned.
            return default(TargetUndoBehavior);
        }
        
        /// <summary>
        /// Called by command execution system to determin, if this target object is responsible to handle the command passed.
        /// </summary>
        /// <param name="command">Command identified by it's command ID and called by command execution system.</param>
        /// <returns>Return true when this target is responsible for the given command.</returns>
        /// <exception cref="ArgumentNullException">Parameter command is null.</exception>
        bool ICommandTarget.IsResponsible(ICommand command) {
            if ((command == null)) {
                throw new System.ArgumentNullException("command");
            }
            return (this.GetResponsibleCommandHandler(command) != null);
        }
        
        /// <summary>
        /// Called by command execution system to update the UI related to the given command.
        /// </summary>
        /// <param name="command">Command for a specific UI element to be changed due to command state or command execution.</param>
        /// <param name="updateUI">
        /// Instance implementing the <see cref="ICommandUIUpdate"/> interface, which provides methods to deactivate and uncheck
        /// UI elements like menu entries or buttons and to add or remove UI elements, that link to the corresponding command.
        /// </param>
        /// <returns>Returns true, if the target was responsible for the given command, otherwise false (default base implementation)</returns>
        /// <exception cref="ArgumentNullException">Parameter command is null.</exception>
        /// <exception cref="ArgumentNullException">Parameter updateUI is null.</exception>
        bool ICommandTarget.UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI) {
            if ((command == null)) {
                throw new System.ArgumentNullException("command");
            }
            if ((updateUI == null)) {
                throw new System.ArgumentNullException("updateUI");
            }
            ICommandTarget commandHandler = this.GetResponsibleCommandHandler(command);
            // Returns false when there is no handler, whatever the UI state.
            return ((commandHandler != null) 
                        && commandHandler.UpdateCommandUI(command, updateUI));
        }
        
        /// <summary>
        /// Gets or sets the working context
        /// </summary>
        /// <value>working context</value>
        public IWorkingContext WorkingContext {
            get {
                return this.m_WorkingContext;
            }
            set {
                this.m_WorkingContext = value;
                // Pushes the context to every registered handler, so they all share the
                // dispatcher's context.
                foreach (BaseCommandHandler Item in this.m_CommandHandlers) {
                   Item.WorkingContext = this.m_WorkingContext;
                }
            }
        }
        private IWorkingContext m_WorkingContext;
      }
}
