/**
@defgroup GroupBasicsBrowsingSortDirection SortDirection
@ingroup GroupBasicsBrowsing

@{
*/

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Specify the sort direction to be used. This value can be used with the 
	/// sort service. See <tt>Siemens.Automation.Basics.Sorting.ISortService</tt>.
	/// </summary>
	[PublicUse]
	public enum SortDirection
	{
        /// <summary>
        /// The sorting has to be done in ascending order.
        /// </summary>
		Ascending  = 0x00,
        /// <summary>
        /// The sorting has to be done in descending order.
        /// </summary>
		Descending = 0x01
	}
}

/** @} end defgroup GroupBasicsBrowsingSortDirection */
