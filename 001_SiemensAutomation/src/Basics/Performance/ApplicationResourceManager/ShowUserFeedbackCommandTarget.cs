/*
 * Runs a supplied callback when one specific command executes, acting as a command target for that
 * command identifier. Both reaction strategies create one per warning, passing the command
 * identifier and their LogMessage method, and hand it to the command processor. In UI updates the
 * target reports the matching command as disabled. It gives no undo behavior, no macro and empty
 * descriptions.
 */
using System;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Basics.Performance.ApplicationResourceManager
{
    internal class ShowUserFeedbackCommandTarget : ICommandTarget
    {
        private string m_CommandId;
        private Action m_logMessageToFeedbackAction;

        private ShowUserFeedbackCommandTarget()
        {
            //will not be used
        }

        /// <summary>
        /// Rejects a null or empty command identifier and a null callback, so IsResponsible,
        /// UpdateCommandUI and Execute can use both.
        /// </summary>
        internal ShowUserFeedbackCommandTarget(string commandId, Action logMessageToFeedbackAction)
        {
            if (String.IsNullOrEmpty(commandId))
            {
                throw new ArgumentException("message", "commandId");
            }

            if (logMessageToFeedbackAction == null)
            {
                throw new ArgumentNullException("logMessageToFeedbackAction");
            }

            m_CommandId = commandId;
            m_logMessageToFeedbackAction = logMessageToFeedbackAction;
        }

        #region ICommandTarget Members

        bool ICommandTarget.IsResponsible(Siemens.Automation.CommonServices.ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            return command.CommandID == m_CommandId;
        }

        bool ICommandTarget.UpdateCommandUI(Siemens.Automation.CommonServices.ICommand command, Siemens.Automation.CommonServices.ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Only the matching command is claimed: its UI entry is disabled and true is returned,
            // while any other command returns false.
            if (command.CommandID == m_CommandId)
            {
                updateUi.Enabled = false;
                return true;
            }

            return false;
        }

        CommandResult ICommandTarget.Execute(Siemens.Automation.CommonServices.ICommand command)
        {
            // The callback is cleared right after it runs, so each target runs it once.
            m_logMessageToFeedbackAction.Invoke();
            m_logMessageToFeedbackAction = null;
            return new CommandResult(CommandReturnCodes.Handled);
        }

        TargetUndoBehavior ICommandTarget.GetUndoBehavior(Siemens.Automation.CommonServices.ICommand command)
        {
            return TargetUndoBehavior.IgnoreUndo;
        }

        string ICommandTarget.CreateMacro(Siemens.Automation.CommonServices.ICommand command)
        {
            return null;
        }

        void ICommandTarget.GetDescription(Siemens.Automation.CommonServices.ICommand command,
                                           out MultiLanguageString simpleDescription,
                                           out MultiLanguageString detailedDescription,
                                           out MultiLanguageString tooltipText)
        {
            // Empty strings, cast to MultiLanguageString, fill all three out parameters.
            simpleDescription = (MultiLanguageString) String.Empty;
            detailedDescription = (MultiLanguageString) String.Empty;
            tooltipText = (MultiLanguageString) String.Empty;
        }

        #endregion
    }
}
