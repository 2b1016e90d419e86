using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.ProgramVerification
{
	/// <summary>
	///   The token that an s-p-q check passes from its pre-state side (P) to its post-state side (Q).
	/// </summary>
	[InternalUse]
	public interface ISpqCheck
	{
	}
}
