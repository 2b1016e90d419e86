using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.Compact"/> CommonObjectIds.
   /// </summary>
   internal sealed class GuidBasedCompactResolutionStrategy
      : CompactResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public GuidBasedCompactResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// Returns <c>true</c>.
      /// <para/>
      /// <see cref="ResolutionStrategy.IsGuidBased"/>.
      /// </summary>
      public override bool IsGuidBased { get { return true; } }
   }
}
