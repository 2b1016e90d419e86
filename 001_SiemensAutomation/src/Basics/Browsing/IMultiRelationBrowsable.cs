/**
@defgroup GroupBasicsBrowsingIMultiRelationBrowsable IMultiRelationBrowsable
@ingroup GroupBasicsBrowsing

@{
*/

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Exposes methods to perform multiple queries with one single call	
	/// </summary>
	[PublicImplements]
	public interface IMultiRelationBrowsable
	{
		/// <summary>
		/// Perform a multiple query with different queries stored in GetRelatedObjectsParams
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		GetRelatedObjectsResult GetRelatedObjects(GetRelatedObjectsParams parameters);
	}
}

/** @} end defgroup GroupBasicsBrowsingIMultiRelationBrowsable */
