/*
 * Wraps another facade and turns on the writer's position validation, bounded by
 * m_MaxHierarchyLength, for the duration of a WriteId call. All other members pass straight
 * through to the wrapped facade.
 */
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal sealed class StrictLengthCheckingCommonObjectIdSupportFacade : CommonObjectIdSupportFacade
	{
		private readonly int m_MaxHierarchyLength;
		private readonly CommonObjectIdSupportFacade m_CommonObjectIdSupport;

		internal StrictLengthCheckingCommonObjectIdSupportFacade(CommonObjectIdSupportFacade commonObjectIdSupport, int maxHierarchyLength)
		{
			m_MaxHierarchyLength = maxHierarchyLength;
			m_CommonObjectIdSupport = commonObjectIdSupport;
		}

		internal override string GetCommonObjectIdSupportImplementationInfo()
		{
			return m_CommonObjectIdSupport.GetCommonObjectIdSupportImplementationInfo();
		}

		internal override string ResolverDlcId => m_CommonObjectIdSupport.ResolverDlcId;

		internal override object WriteId( object commonObject, CommonObjectIdFormat format, CommonObjectIdWriter writer )
		{
			writer.EnablePositionValidation( m_MaxHierarchyLength );

			var commonObjectId = m_CommonObjectIdSupport.WriteId( commonObject, format, writer );

			// Validation is switched off again before returning, so later writes with the same
			// writer are not held to the limit.
			writer.DisablePositionValidation();

			return commonObjectId;
		}

		internal override object WriteRelativeId( object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer, object baseObject )
		{
			// Relative ids get no length check here and go straight to the inner facade.
			return m_CommonObjectIdSupport.WriteRelativeId( commonObject, format, writer, baseObject );
		}
	}
}
