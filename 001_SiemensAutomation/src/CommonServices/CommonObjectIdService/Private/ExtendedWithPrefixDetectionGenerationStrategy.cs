namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// Strategy for <see cref="CommonObjectIdFormat.ExtendedWithPrefixDetection"/> ids. The format has the
    /// compact layout (an Int32 resolver number, as CommonObjectIdDataValidator reads it), so it writes as
    /// the compact strategies do and differs only in its format byte.
    /// </summary>
    internal sealed class ExtendedWithPrefixDetectionGenerationStrategy : CompactGenerationStrategyBase
    {
        public ExtendedWithPrefixDetectionGenerationStrategy( CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, Siemens.Automation.Basics.IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService ) : base( commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService )
        {
        }

        protected override bool IsGuidBased { get { return false; } }

        protected override byte GetFormatByte( )
        {
            return (byte)CommonObjectIdFormat.ExtendedWithPrefixDetection;
        }
    }
}
