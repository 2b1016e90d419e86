using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.ExtendedWithPrefixDetection"/>
   /// CommonObjectIds, which have the compact layout.
   /// </summary>
   internal sealed class ExtendedWithPrefixDetectionResolutionStrategy
      : CompactResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public ExtendedWithPrefixDetectionResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// Returns <c>false</c>.
      /// <para/>
      /// <see cref="ResolutionStrategy.IsGuidBased"/>.
      /// </summary>
      public override bool IsGuidBased { get { return false; } }
   }
}
