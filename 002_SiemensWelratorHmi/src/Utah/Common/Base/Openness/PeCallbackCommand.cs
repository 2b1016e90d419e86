/*
 * Runs a delegate as a command of the command processor. Execute(callback, ...) stores the
 * callback and creates a command with one of two fixed IDs, passing CommandObjects and this
 * instance to CreateCommand. It then clears CommandObjects and hands the command to the processor.
 * This instance answers IsResponsible for those IDs, and its Execute(ICommand) runs the stored
 * callback. A handled result is turned into the undo description and, for transaction values, into
 * AutoMark objects on the command. CommandObjects has to be set again before each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Multiuser.AutoMark;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Openness
{
    /// <summary>
    /// Runs a callback as a command of the command processor.
    /// </summary>
    internal class PeCallbackCommand : PeCommandProcessorWrapper
    {
        /// <summary>
        /// The two IDs carry the long-running flag to the processor; this class handles both IDs
        /// identically.
        /// </summary>
        private const string s_DelegateCommandCommandId = "HmiBusinessLogic.DelegateCommand";
        private const string s_DelegateCommandLongRunningCommandId = "HmiBusinessLogic.LongRunningDelegateCommand";

        /// <summary>
        /// Written by the internal Execute overload and read by the ICommand overload. It is not
        /// cleared afterwards and is replaced by the next call.
        /// </summary>
        private CommandDelegate m_commandDelegateCallback;
        private IList m_commandObjects;

        internal PeCallbackCommand(ICommandProcessor commandProcessor, IWorkingContext peWorkingContext, IContext hmiContext)
        {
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

            Init(commandProcessor, peWorkingContext, hmiContext);
        }

        /// <summary>
        /// The objects passed to the next command that is created.
        /// </summary>
        internal IList CommandObjects
        {
            get { return m_commandObjects; }
            set { m_commandObjects = value; }
        }

        /// <summary>
        /// Claims only commands that carry one of the two delegate IDs; a null command is declined.
        /// </summary>
        public override bool IsResponsible(ICommand command)
        {
            if (command != null)
            {
                if (command.CommandID == s_DelegateCommandCommandId || command.CommandID == s_DelegateCommandLongRunningCommandId)
                {
                    return true;
                }
            }

            return false;
        }

        public override CommandResult Execute(ICommand command)
        {
            // This default result is returned unchanged when the command is null, carries another
            // ID, or no callback has been stored.
            CommandResult commandResult = new CommandResult(default(CommandReturnCodes));
            if (command != null)
            {
                if (command.CommandID == s_DelegateCommandCommandId || command.CommandID == s_DelegateCommandLongRunningCommandId)
                {
                    if (m_commandDelegateCallback != null)
                    {
                        try
                        {
                            commandResult = m_commandDelegateCallback();
                            if (commandResult.ReturnCode == CommandReturnCodes.Handled)
                            {
                                // A MultiLanguageString return value is used directly as
                                // SimpleDescription.
                                if (commandResult.ReturnValue is MultiLanguageString)
                                {
                                    SimpleDescription = (MultiLanguageString)commandResult.ReturnValue;
                                }
                                else if (commandResult.ReturnValue is TransactionCommandReturnValueWithChangedObjects)
                                {
                                    // For a transaction value, the undo description is taken only
                                    // when present. Command inspection is then disabled, and the
                                    // listed changed objects are added to the command as AutoMark
                                    // objects.
                                    var transactionReturnValue = (TransactionCommandReturnValueWithChangedObjects)commandResult.ReturnValue;
                                    if (transactionReturnValue.UndoUnitDescription != null)
                                    {
                                        SimpleDescription = transactionReturnValue.UndoUnitDescription;
                                    }

                                    AutoMarkCommandExtensions.DisableCommandInspection(command);
                                    AutoMarkCommandExtensions.AddAutomarkObjects(command, (IEnumerable<object>)transactionReturnValue.ListOfChangedObject);
                                }
                            }
                        }
                        catch (RecoverableException exception)
                        {
                            // Only RecoverableException is caught here. It becomes an Error result
                            // with the exception attached and no return value; any other exception
                            // propagates.
                            commandResult.ReturnCode = CommandReturnCodes.Error;
                            commandResult.Exception = exception;
                            commandResult.ReturnValue = null;
                        }
                    }
                }
            }

            return commandResult;
        }

        /// <summary>
        /// Executes the callback as a command of the command processor.
        /// </summary>
        /// <param name="callback">The callback to execute.</param>
        /// <param name="longRunningCommand">Whether the command is a long running one.</param>
        /// <param name="commandProcessingStrategy">The strategy used to process the command.</param>
        /// <returns>The result of the command.</returns>
        internal CommandResult Execute(CommandDelegate callback, bool longRunningCommand = false, CommandProcessingStrategy commandProcessingStrategy = default(CommandProcessingStrategy))
        {
            // A null callback skips command creation entirely and returns this default result.
            CommandResult commandResult = new CommandResult(default(CommandReturnCodes));
            if (callback != null)
            {
                m_commandDelegateCallback = callback;
                ICommand command = CommandProcessor.CreateCommand(longRunningCommand ? s_DelegateCommandLongRunningCommandId : s_DelegateCommandCommandId, CommandObjects, null, this);
                command.WorkingContext = PeWorkingContext;
                // The delegate command is created with input validation switched off.
                command.Arguments.Add("RequiresInputValidation", false);
                // CommandObjects is cleared right after being used for this command, so each
                // assignment applies to one command only.
                CommandObjects = null;
                // The CommandResult from the processor's execution of the command is what the
                // caller receives.
                commandResult = CommandProcessor.Execute(command, commandProcessingStrategy).CommandResult;
            }

            return commandResult;
        }
    }
}
