/*
 * Maps a requested id format to a new generation strategy, passing each one the facade factory and
 * working context given at construction plus the calling service.
 */
using Siemens.Automation.Basics;
using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal class GenerationStrategyFactory
    {
        private readonly CommonObjectIdSupportFacadeFactory m_CommonObjectIdSupportFacadeFactory;
        private readonly IWorkingContext m_WorkingContext;

        public GenerationStrategyFactory(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
        {
            // Both dependencies are required, so a null fails here rather than at the first
            // generation.
            this.m_CommonObjectIdSupportFacadeFactory = commonObjectIdSupportFacadeFactory ?? throw new ArgumentNullException("commonObjectIdSupportFacadeFactory");
            this.m_WorkingContext = workingContext ?? throw new ArgumentNullException("workingContext");
        }

        /// <summary>
        /// Returns a new strategy on every call. The plain and GUID-based format constants share
        /// one switch, so they must be constants of the format type with distinct values, since C#
        /// allows neither mismatched nor duplicate case labels. An unknown format gives null rather
        /// than an exception, so callers must check for it.
        /// </summary>
        public GenerationStrategy TryCreate(ICommonObjectIdService service, CommonObjectIdFormat format)
        {
            switch (format)
            {
                case CommonObjectIdFormat.Compact:
                    return new CompactGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                case CommonObjectIdFormat.Stable:
                    return new StableGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                case CommonObjectIdFormat.Persistable:
                    return new PersistableGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                case CommonObjectIdGuidBasedFormat.Compact:
                    return new GuidBasedCompactGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                case CommonObjectIdGuidBasedFormat.Stable:
                    return new GuidBasedStableGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                case CommonObjectIdGuidBasedFormat.Persistable:
                    return new GuidBasedPersistableGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                case CommonObjectIdFormat.ExtendedWithPrefixDetection:
                    return new ExtendedWithPrefixDetectionGenerationStrategy(m_CommonObjectIdSupportFacadeFactory, m_WorkingContext, service);
                default:
                    // illegal argument
                    return null;
            }
        }
    }
}
