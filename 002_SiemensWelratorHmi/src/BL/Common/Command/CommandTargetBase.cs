/*
 * Routes commands to handler delegates looked up by command ID. Derived classes fill Handlers for
 * execution and UpdateHandlers for the enabled state. Both dictionaries must be assigned before
 * any command arrives, because every lookup dereferences them. Execute and UpdateCommandUI pass
 * the command's objects, and for execution also its arguments, to the matching delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.Command
{
    public abstract class CommandTargetBase : ICommandTarget
    {
        #region Properties
        /// <summary>
        /// Maps a command ID to the delegate that runs it. The delegate receives the command
        /// objects and arguments, and its return code is wrapped in a CommandResult.
        /// </summary>
        protected IDictionary<string, Func<IList, NameObjectCollection, CommandReturnCodes>> Handlers
        {
            get;
            set;
        }

        /// <summary>
        /// Maps a command ID to a delegate that decides from the command objects whether the
        /// command is enabled.
        /// </summary>
        protected IDictionary<string, Func<IList, bool>> UpdateHandlers
        {
            get;
            set;
        }

        #endregion
        #region Public methods
        public abstract void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText);

        /// <summary>
        /// Responsibility depends only on Handlers, so an ID that appears only in UpdateHandlers is
        /// not claimed by this target.
        /// </summary>
        public virtual bool IsResponsible(ICommand command)
        {
            return Handlers.ContainsKey(command.CommandID);
        }

        /// <summary>
        /// Returns true only when an update delegate exists, which tells the caller that this
        /// target set the Enabled state.
        /// </summary>
        public virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            Func<IList, bool> func;
            if (UpdateHandlers.TryGetValue(command.CommandID, out func))
            {
                updateUi.Enabled = func(command.CommandObjects);
                return true;
            }
            //command not known for this target
            return false;
        }

        public virtual CommandResult Execute(ICommand command)
        {
            Func<IList, NameObjectCollection, CommandReturnCodes> func;
            if (Handlers.TryGetValue(command.CommandID, out func))
            {
                return new CommandResult(func(command.CommandObjects, command.Arguments));
            }
            // Unknown commands produce NotHandled rather than an exception.
            return new CommandResult(CommandReturnCodes.NotHandled);
        }

        /// <summary>
        /// Every command reports CanUndo unless a derived class overrides this.
        /// </summary>
        public virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.CanUndo;
        }

        public virtual string CreateMacro(ICommand command)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Builds the simple description from the resource key CommandID + "_SimpleDescription" in
        /// resourceType, along with the first command object's name. The name is empty when there
        /// are no objects or the first one is not an IHmiObject. For ID "Rename" the key is
        /// "Rename_SimpleDescription". The detailed description and tooltip are set to empty.
        /// </summary>
        protected void GetDescription(ICommand command, Type resourceType, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            string commandElementName = string.Empty;
            if (command.CommandObjects.Count > 0)
            {
                var commandObject = command.CommandObjects[0] as IHmiObject;
                commandElementName = commandObject?.Name ?? string.Empty;
            }
            simpleDescription = new MultiLanguageString(command.CommandID + "_SimpleDescription", resourceType, commandElementName);
            detailedDescription = (MultiLanguageString)string.Empty;
            tooltipText = (MultiLanguageString)string.Empty;
        }

        #endregion
    }
}
