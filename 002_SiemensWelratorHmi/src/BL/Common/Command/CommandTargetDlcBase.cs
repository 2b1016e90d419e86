using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.BL.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.BL.Common.Command
{
    /// <summary>
    /// Base class for all command providing DLCs of Hmi.Common.CommonUI.CommandProcessor
    /// </summary>
    public abstract class CommandTargetDlcBase : AbstractDlcBase, ICommandTarget
    {
        /// <summary>
        /// The explicit implementations forward to protected virtual methods, so subclasses
        /// override those methods and the interface members stay hidden on the public surface.
        /// </summary>
        string ICommandTarget.CreateMacro(ICommand command)
        {
            return CreateMacro(command);
        }

        CommandResult ICommandTarget.Execute(ICommand command)
        {
            return Execute(command);
        }

        void ICommandTarget.GetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            return GetUndoBehavior(command);
        }

        bool ICommandTarget.IsResponsible(ICommand command)
        {
            return IsResponsible(command);
        }

        bool ICommandTarget.UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return UpdateCommandUI(command, updateUi);
        }

        #region Implementation of ICommandTarget

        /// <summary>
        /// Creates a macro for the specified command.
        /// </summary>
        /// <param name="command">Command for that the macro has to be created.</param>
        /// <returns>
        /// Macro text as string.
        /// </returns>
        protected virtual string CreateMacro(ICommand command)
        {
            // By default no macro text is produced.
            return null;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">Command which has to be executed.</param>
        /// <returns>
        /// Determines whether the command is finished and whether other command targets can process this command.
        /// </returns>
        protected virtual CommandResult Execute(ICommand command)
        {
            // By default the command is not handled and other targets may process it.
            return new CommandResult(CommandReturnCodes.NotHandled);
        }

        /// <summary>
        /// Gets the descriptions: the name or a short textual description of the command,
        ///  a more detailed description of the command and the text for the tooltip of e.g. the associated toolbar button.
        /// </summary>
        /// <param name="command">The current command</param>
        /// <param name="simpleDescription">The simple description of the command</param>
        /// <param name="detailedDescription">The detailed description of the command</param>
        /// <param name="tooltipText">The tooltip of the command</param>
        protected virtual void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // Subclasses that show command text must override this; the default leaves every
            // description null.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
        }

        /// <summary>
        /// Gets the undo behavior for the specified command.
        /// </summary>
        /// <param name="command">Command for that the undo behavior has to be determined.</param>
        /// <returns>
        /// Undo behavior of the specified command.
        /// </returns>
        protected virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.IgnoreUndo;
        }

        /// <summary>
        /// Determines whether the comand target is responsible for the specified command.
        /// </summary>
        /// <param name="command">Command for that it has to be determined who is responsible.</param>
        /// <returns>
        /// Determines whether the command target is responsible.
        /// </returns>
        protected virtual bool IsResponsible(ICommand command)
        {
            return false;
        }

        /// <summary>
        /// Updates the command states as Enabled/Visible/Checked.
        /// </summary>
        /// <param name="command">Command which will be updated.</param>
        /// <param name="updateUi">Update object, which contains information/methods to update the command states.</param>
        /// <returns>
        /// Determines whether the command target is responsible to update the command userinterface states.
        /// </returns>
        protected virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // updateUi is checked before responsibility, so a null argument throws even for
            // commands this target does not handle.
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (!this.IsResponsible(command))
            {
                return false;
            }

            // A responsible target enables the command unconditionally; override to add
            // conditions.
            updateUi.Enabled = true;
            return true;
        }
        #endregion
    }
}
