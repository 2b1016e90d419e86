using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
	/// <summary>
	/// Describes the to use flags when searching for an event within a hierarchy
	/// of IEventManagers
	/// </summary>
    [PublicUse]
    public enum EventPromoteFlags
	{
		/// <summary>
		/// Only event managers from the same hierarchy level as the event
		/// manager that had an event requested
		/// </summary>
		This,
		/// <summary>
		/// Search the hierarchy for top most event that has the requested
		/// name.
		/// </summary>
        TopMost,
		/// <summary>
		/// The first event that could be found located in this or lower
		/// hierarchies
		/// </summary>
		FirstFound
	}
}
