/*
 * Shared writing logic for the compact strategies: it writes the resolver as an integer from the
 * working context's DlcManager and writes ids through the support facade in
 * CommonObjectIdFormat.Compact, while subclasses supply IsGuidBased and the format byte.
 */
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    internal abstract class CompactGenerationStrategyBase : GenerationStrategy
    {
        protected CompactGenerationStrategyBase( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override void WriteResolver( Siemens.Automation.Basics.IWorkingContext workingContext, string serviceId, CommonObjectIdWriter writer )
        {                        
            // LookupDlcTemporaryId turns the serviceId string into a temporary int, so that int is
            // what goes into the writer, not the string.
            int dlcIndex = workingContext.DlcManager.LookupDlcTemporaryId( serviceId );
            writer.WriteInt32( dlcIndex );
        }

        protected override object WriteIdAndGetParent( CommonObjectIdSupportFacade commonObjectIdSupport, object commonObject, CommonObjectIdWriter writer )
        {
            return commonObjectIdSupport.WriteId( commonObject, CommonObjectIdFormat.Compact, writer );
        }

        protected override object WriteRelativeIdAndGetParent( CommonObjectIdSupportFacade commonObjectIdSupport, object commonObject, CommonObjectIdWriter writer, object baseObject )
        {
            // Works like WriteIdAndGetParent, but also passes baseObject so that the facade writes
            // the id relative to it.
            return commonObjectIdSupport.WriteRelativeId( commonObject, CommonObjectIdFormat.Compact, writer, baseObject );
        }
    }
}
