using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.Stable"/> CommonObjectIds.
   /// </summary>
   internal sealed class StableResolutionStrategy
      : StableResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public StableResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// Returns false for Stable CommonObjectIds.
      /// <para/>
      /// <see cref="ResolutionStrategy.IsGuidBased"/>.
      /// </summary>
      public override bool IsGuidBased {
         // Stable ids are not Guid based here. GuidBasedStableResolutionStrategy shares all
         // reading logic through StableResolutionStrategyBase and differs only in this flag.
         get { return false; }
      }
   }
}
