/*
 * Adapts a provider that implements only ICommonObjectIdSupport to the CommonObjectIdSupportFacade
 * base. It forwards ResolverDlcId and WriteId, reports the provider's runtime type name as
 * implementation info, refuses the two persistable formats before writing, and rejects every
 * relative-id request.
 */
using System;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal sealed class CompatibilitySupportFacade : CommonObjectIdSupportFacade
	{
		private readonly ICommonObjectIdSupport m_CommonObjectIdSupport;

		internal CompatibilitySupportFacade( ICommonObjectIdSupport commonObjectIdSupport )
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
			// Runs before delegating, so an unsupported format throws before the provider sees the
			// writer.
			CheckForSupportedCommonObjectIdFormat( format );

			return m_CommonObjectIdSupport.WriteId( commonObject, format, writer );
		}

		internal override object WriteRelativeId( object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer, object baseObject )
		{
			// Always throws, whatever the arguments; only a provider behind StrongSupportFacade
			// gets relative-id calls forwarded.
			throw new NotSupportedException( "The provider needs to implement IStrongCommonObjectIdSupport if relative ids within a single provider are requested." );
		}

		private void CheckForSupportedCommonObjectIdFormat( CommonObjectIdFormat format )
		{
#pragma warning disable SI06005 // Explicit decision to make the enum visible/usable via client dlls for generic dlc support without additional an API
			// Any format other than these two passes through unchanged.
			if( format == CommonObjectIdFormat.Persistable 
				|| format == CommonObjectIdFormat.PersistableWithinRootedTreeWithParentIds)
			{
				throw new NotSupportedException( string.Format(
					"The requested {0} is not compatible with ", format )
								+ "interface ICommonObjectIdSupport, please implemented IStrongCommonObjectIdSupport." );
			}
#pragma warning restore SI06005
		}
	}
}
