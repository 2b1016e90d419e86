/*
 * Maps an ID format to the resolution strategy that reads it. Each strategy is built with the same
 * support facade factory and default working context, which the constructor requires to be
 * non-null.
 */
using System;

using Siemens.Automation.Basics;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal class ResolutionStrategyFactory
	{
		public ResolutionStrategyFactory(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
		{
			if (commonObjectIdSupportFacadeFactory == null)
				throw new ArgumentNullException(nameof(commonObjectIdSupportFacadeFactory));

			if (workingContext == null)
				throw new ArgumentNullException(nameof(workingContext));

			m_CommonObjectIdSupportFacadeFactory = commonObjectIdSupportFacadeFactory;
			m_WorkingContext = workingContext;
		}


		/// <summary>
		/// Creates a new strategy on every call and returns null for any format not listed.
		/// </summary>
		public ResolutionStrategy TryCreate(CommonObjectIdFormat format)
		{
			switch (format)
			{
			case CommonObjectIdFormat.Compact:         return new CompactResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);
			case CommonObjectIdFormat.Stable:          return new StableResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);
			case CommonObjectIdFormat.Persistable:     return new PersistableResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);

			// These guid-based constants share a switch on CommonObjectIdFormat. They must
			// therefore convert to that type and stay distinct from every other case value, since
			// duplicate case labels do not compile.
			case CommonObjectIdGuidBasedFormat.Compact:      return new GuidBasedCompactResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);
			case CommonObjectIdGuidBasedFormat.Stable:       return new GuidBasedStableResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);
			case CommonObjectIdGuidBasedFormat.Persistable:  return new GuidBasedPersistableResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);
			case CommonObjectIdFormat.ExtendedWithPrefixDetection: return new ExtendedWithPrefixDetectionResolutionStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext);
			}
			return null;
		}


		private readonly CommonObjectIdSupportFacadeFactory m_CommonObjectIdSupportFacadeFactory;
		private readonly IWorkingContext m_WorkingContext;
	}
}
