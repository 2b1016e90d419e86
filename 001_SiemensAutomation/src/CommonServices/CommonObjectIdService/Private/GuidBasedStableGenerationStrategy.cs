/*
 * GUID-based stable id generation: the class takes all writing from StableGenerationStrategyBase
 * and only sets IsGuidBased to true and returns its own format byte.
 */
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal sealed class GuidBasedStableGenerationStrategy : StableGenerationStrategyBase
    {
        public GuidBasedStableGenerationStrategy( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override bool IsGuidBased { get { return true; } }

        protected override byte GetFormatByte( )
        {
            // A fixed constant that differs from every format byte returned by the other
            // strategies here.
            return 0xd2;
        }
    }
}
