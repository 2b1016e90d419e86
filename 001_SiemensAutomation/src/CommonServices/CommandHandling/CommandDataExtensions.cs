/*
 * Extension helpers that build a command from ICommandData for a given processor and then either
 * execute it or refresh UI state. Execution uses either the processor's default strategy or
 * CallerHandlesReturnedException. Each helper checks its arguments for null before creating the
 * command.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.CommandHandling
{
	[Private]
	public static class CommandDataExtensions
	{
		public static CommandResult Execute(this ICommandData commandData, ICommandProcessor commandProcessor)
		{
			if (commandData == null)
			{
				throw new ArgumentNullException("commandData");
			}

			if (commandProcessor == null)
			{
				throw new ArgumentNullException("commandProcessor");
			}

			// A new command is created on each call, bound to this processor.
			ICommand command = commandData.CreateCommand(commandProcessor);
			return commandProcessor.Execute(command).CommandResult;
		}
		public static CommandResult ExecuteCallerHandlesReturnedException(this ICommandData commandData, ICommandProcessor commandProcessor)
		{
			if (commandData == null)
			{
				throw new ArgumentNullException("commandData");
			}

			if (commandProcessor == null)
			{
				throw new ArgumentNullException("commandProcessor");
			}

			ICommand command = commandData.CreateCommand(commandProcessor);
			// Differs from Execute only in passing CallerHandlesReturnedException as the
			// processing strategy.
			return commandProcessor.Execute(command, CommandProcessingStrategy.CallerHandlesReturnedException).CommandResult;
		}

		public static bool UpdateUI(this ICommandData commandData, ICommandProcessor commandProcessor, ICommandUIUpdate updateUi)
		{
			if (commandData == null)
			{
				throw new ArgumentNullException("commandData");
			}

			if (commandProcessor == null)
			{
				throw new ArgumentNullException("commandProcessor");
			}

			if (updateUi == null)
			{
				throw new ArgumentNullException("updateUi");
			}

			ICommand command = commandData.CreateCommand(commandProcessor);
			commandProcessor.UpdateUI(updateUi, command);
			// Always returns true; the outcome is written into updateUi, not returned.
			return true;
		}
	}
}
