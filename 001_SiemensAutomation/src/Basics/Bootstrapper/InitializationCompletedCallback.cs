/*
 * Parameterless callback returning bool; IStarter.Run takes one of these as its completion
 * callback.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Bootstrapper
{
    [PublicUse]
	public delegate bool InitializationCompletedCallback();
}
