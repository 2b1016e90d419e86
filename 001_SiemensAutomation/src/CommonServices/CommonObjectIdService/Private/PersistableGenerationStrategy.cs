/*
 * Non-GUID persistable id generation: the class takes all writing from
 * PersistableGenerationStrategyBase and sets only IsGuidBased to false and its own format byte.
 */
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class PersistableGenerationStrategy : PersistableGenerationStrategyBase
    {
        public PersistableGenerationStrategy( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override bool IsGuidBased { get { return false; } }

        protected override byte GetFormatByte( )
        {
            // A fixed constant that sets this strategy apart from the GUID-based persistable one,
            // which returns 0xd3.
            return 0xb3;
        }
    }
}
