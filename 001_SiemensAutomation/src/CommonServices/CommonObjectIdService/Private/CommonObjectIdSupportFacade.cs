/*
 * Provides one shape for both support interfaces a common object may expose, so callers can write
 * absolute or relative IDs and read the object's resolver DLC id without knowing which interface
 * is implemented.
 */
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal abstract class CommonObjectIdSupportFacade
	{
		/// <summary>
		/// ResolutionStrategy looks this id up in the DLC manager to get the temporary id of a base
		/// object's resolver.
		/// </summary>
		internal abstract string ResolverDlcId { get; }
		internal abstract object WriteId(object commonObject, CommonObjectIdFormat format, CommonObjectIdWriter writer);
		internal abstract object WriteRelativeId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer, object baseObject);
		internal abstract string GetCommonObjectIdSupportImplementationInfo();
	}
}
