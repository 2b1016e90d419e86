using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Events
{
	/// <summary>
	/// Specifies a contract for a mergeable target. This implies that the target is able to 
	/// answer to the question 'can merge' and finally perform the merge operation. 
	/// </summary>
    [PublicUse]
    public interface IMergeTarget
	{
		/// <summary>
		/// Specifies if the given event args can be converted to an appropriate state of 
		/// this target.
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		bool CanMerge(System.EventArgs args);

        /// <summary>
		/// Performs the merge operation using properties from the given event args.
        /// </summary>
        /// <param name="args"></param>
		void Merge(System.EventArgs args);
	}
}
