/*
 * Reports whether a command can be substituted and returns the replacement command.
 */
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface ISupportCommandSubstitution
	{
		bool CanHandleCommandSubstitution(ICommand command);
		ICommand SubstituteCommand(ICommand command);
	}
}
