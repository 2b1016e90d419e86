/*
 * Marker type with no members; its constructor is internal, not public.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.Transactions
{
	[Private]
	public class CommitToken
	{
		internal CommitToken() { }
	}
}
