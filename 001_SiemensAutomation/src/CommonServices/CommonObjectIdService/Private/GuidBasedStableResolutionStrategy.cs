using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.Stable"/> CommonObjectIds.
   /// </summary>
   internal sealed class GuidBasedStableResolutionStrategy
      : StableResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public GuidBasedStableResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// Return true.
      /// <para/>
      /// <see cref="ResolutionStrategy.IsGuidBased"/>
      /// </summary>
      public override bool IsGuidBased { get { return true; } }
   }
}
