/*
 * Decorating factory: each Create asks the wrapped factory for a facade and wraps it in a
 * StrictLengthCheckingCommonObjectIdSupportFacade. The limit is
 * CommonObjectIdSettings.MaxHierarchyLength, read at the moment of the call.
 */
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal sealed class StrictLengthCheckingCommonObjectIdSupportFacadeFactory : CommonObjectIdSupportFacadeFactory
	{
		private readonly CommonObjectIdSupportFacadeFactory m_CommonObjectIdSupportFacadeFactory;

		public StrictLengthCheckingCommonObjectIdSupportFacadeFactory( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory )
		{
			// Null is refused here, so Create never works on a missing inner factory.
			if( commonObjectIdSupportFacadeFactory == null )
			{
				throw new ArgumentNullException( "commonObjectIdSupportFacadeFactory" );
			}

			m_CommonObjectIdSupportFacadeFactory = commonObjectIdSupportFacadeFactory;
		}

		public override CommonObjectIdSupportFacade Create( object commonObject )
		{
			return new StrictLengthCheckingCommonObjectIdSupportFacade( m_CommonObjectIdSupportFacadeFactory.Create( commonObject ), CommonObjectIdSettings.MaxHierarchyLength );
		}
	}
}
