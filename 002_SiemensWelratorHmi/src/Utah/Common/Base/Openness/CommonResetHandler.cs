/*
 * Handles the reset command by finding an ICommonReset for the single command object and calling
 * Reset on it with an optional initializer dictionary taken from the command arguments. The object
 * is asked directly first, then through the service provider of its HMI base object.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Openness
{
  /// <summary>
  /// Handler for command 'Common.Reset'
  /// </summary>
  public class CommonResetHandler : BaseCommandHandler
  {
    public override string CommandID
    {
      get { return "Common.Reset"; }
    }

    protected override CommandResult DoExecute(ICommand command)
    {
      if (command == null)
        throw new ArgumentNullException("command");

      // Exactly one target object is required, so zero or several objects are rejected before any
      // lookup.
      if (command.CommandObjects == null || command.CommandObjects.Count != 1)
        throw new ArgumentException("Command must have one command object.");

      ICommonReset commonReset = command.CommandObjects[0] as ICommonReset;
      if (commonReset == null)
      {
        // This fallback applies when the object does not implement the interface itself. A missing
        // service provider is an error, while a provider that lacks the service is not.
        IServiceProvider serviceProvider = HmiObjectConstants.GetHmiBaseObjectFromObject(command.CommandObjects[0]) as IServiceProvider;
        if (serviceProvider == null)
          throw new InvalidOperationException("Hmi object does not implement IServiceProvider.");

        commonReset = serviceProvider.GetService(typeof(ICommonReset)) as ICommonReset;
      }
      // When no reset service is found the command still reports Handled and nothing is reset.
      if (commonReset != null)
      {
        // A value that is not a string-keyed object dictionary becomes null, and Reset then
        // receives null.
        var initializer = command.Arguments["Initializer"] as IDictionary<string, object>;

        commonReset.Reset(initializer);
      }
      return new CommandResult(CommandReturnCodes.Handled);
    }
  }
}
