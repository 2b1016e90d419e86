/*
 * GUID-based persistable id generation: the class takes all writing from
 * PersistableGenerationStrategyBase and sets only IsGuidBased to true and its own format byte.
 */
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class GuidBasedPersistableGenerationStrategy : PersistableGenerationStrategyBase
    {
        public GuidBasedPersistableGenerationStrategy( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override bool IsGuidBased { get { return true; } }

        protected override byte GetFormatByte( )
        {
            // A fixed constant that sets this strategy apart from PersistableGenerationStrategy,
            // which returns 0xb3.
            return 0xd3;
        }
    }
}
