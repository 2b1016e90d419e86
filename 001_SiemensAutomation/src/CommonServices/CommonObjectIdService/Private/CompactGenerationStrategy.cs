/*
 * Non-GUID compact id generation: the strategy reports IsGuidBased as false and supplies its own
 * format byte, and all resolver and id writing comes from CompactGenerationStrategyBase.
 */
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class CompactGenerationStrategy : CompactGenerationStrategyBase
    {
        public CompactGenerationStrategy( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override bool IsGuidBased { get { return false; } }

        protected override byte GetFormatByte( )
        {
            // A fixed constant, and it differs from the format byte of every other strategy class
            // in these files.
            return 0xb1;
        }
    }
}
