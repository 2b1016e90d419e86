using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// Designates that the object can handle links to iterables.
	/// </summary>
	public interface ISupportIBrowsableLinks
	{
		/// <summary>
		/// Determines whether the hmiObject can handle a specific relationName.
		/// </summary>
		/// <param name="relationName">The relation name that is checked.</param>
		/// <returns>True if the relation can be handled, false otherwise</returns>
		bool CanHandleLink(string relationName);


		/// <summary>
		/// Corresponding function of {treeViewPropertyIterableLinkProvider}.SetHmiObjects.
		/// </summary>
		/// <param name="relationName"> </param>
		/// <param name="linkObject"></param>
		void AddLink(string relationName, IBrowsable linkObject);


		/// <summary>
		/// Corressponding function of {treeViewPropertyIterableLinkProvider}.RemoveHmiObject.
		/// </summary>
		/// <param name="relationName"> </param>
		/// <param name="linkObject"></param>
		void RemoveLink(string relationName, IBrowsable linkObject);
	}
}
