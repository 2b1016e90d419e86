using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.Persistable"/> CommonObjectIds.
   /// </summary>
   internal sealed class PersistableResolutionStrategy
      : PersistableResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public PersistableResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// Returns false for Persistable CommonObjectIds.
      /// <para/>
      /// <see cref="ResolutionStrategy.IsGuidBased"/>.
      /// </summary>
      public override bool IsGuidBased {
         // Persistable ids are not Guid based here. GuidBasedPersistableResolutionStrategy shares
         // all reading logic through PersistableResolutionStrategyBase and differs only in this
         // flag.
         get { return false; }
      }
   }
}
