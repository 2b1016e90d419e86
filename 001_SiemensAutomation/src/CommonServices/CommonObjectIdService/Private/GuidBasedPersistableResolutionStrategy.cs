using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.Persistable"/> CommonObjectIds.
   /// </summary>
   internal sealed class GuidBasedPersistableResolutionStrategy : PersistableResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public GuidBasedPersistableResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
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
