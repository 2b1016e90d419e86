/*
 * GUID-based compact id generation: it keeps the compact resolver and id writing of
 * CompactGenerationStrategyBase and changes only IsGuidBased and the format byte.
 */
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class GuidBasedCompactGenerationStrategy : CompactGenerationStrategyBase
    {
        public GuidBasedCompactGenerationStrategy( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override bool IsGuidBased { get { return true; } }

        protected override byte GetFormatByte( )
        {
            // A fixed constant that sets this strategy apart from the non-GUID compact one, which
            // returns 0xb1.
            return 0xd1;
        }
    }
}
