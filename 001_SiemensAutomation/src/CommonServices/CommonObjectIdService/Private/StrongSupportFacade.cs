/*
 * Adapts an IStrongCommonObjectIdSupport provider to the facade base. It forwards ResolverDlcId,
 * WriteId and WriteRelativeId, and reports the provider's runtime type name as implementation
 * info.
 */
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal class StrongSupportFacade : CommonObjectIdSupportFacade
	{
		private readonly IStrongCommonObjectIdSupport m_CommonObjectIdSupport;

		internal StrongSupportFacade( IStrongCommonObjectIdSupport commonObjectIdSupport )
		{
			m_CommonObjectIdSupport = commonObjectIdSupport;
		}

		internal override string ResolverDlcId => m_CommonObjectIdSupport.ResolverDlcId;

		internal override string GetCommonObjectIdSupportImplementationInfo()
		{
			return m_CommonObjectIdSupport.GetType().FullName;
		}

		internal override object WriteId( object commonObject, CommonObjectIdFormat format, CommonObjectIdWriter writer )
		{
			// The format argument is dropped because the strong provider's WriteId takes none, so
			// every format reaches it, including the persistable ones.
			return m_CommonObjectIdSupport.WriteId( commonObject, writer );
		}

		internal override object WriteRelativeId( object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer, object baseObject )
		{
			return m_CommonObjectIdSupport.WriteRelativeId( commonObject, writer, baseObject );
		}
	}
}
