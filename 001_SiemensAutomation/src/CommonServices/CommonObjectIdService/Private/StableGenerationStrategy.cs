using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the stategy for <see cref="CommonObjectIdFormat.Stable"/> CommonObjectIds.
   /// </summary>
   internal sealed class StableGenerationStrategy
      : StableGenerationStrategyBase
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="StableGenerationStrategy"/> class.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      /// <param name="commonObjectIdService">See <see cref="ICommonObjectIdService"/>.</param>
      public StableGenerationStrategy(
         CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService)
         : base(commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService)
      {
      }

      /// <summary>
      /// Returns <c>false</c>.
      /// </summary>
      protected override bool IsGuidBased { get { return false; } }

      /// <summary>
      /// See <see cref="GenerationStrategy.GetFormatByte"/>.
      /// </summary>
      protected override byte GetFormatByte()
      {
         // This byte marks an id as Stable. It must stay distinct from the bytes of the other
         // formats, and changing it changes every identifier this strategy produces.
         return 0xB2;
      }
   }

   /// <summary>
   /// Provides the common stable strategy for <see cref="CommonObjectIdFormat.Stable"/> CommonObjectIds.
   /// </summary>
   internal abstract class StableGenerationStrategyBase
      : GenerationStrategy
   {
      /// <summary>
      /// Protected contructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      /// <param name="commonObjectIdService">See <see cref="ICommonObjectIdService"/>.</param>
      protected StableGenerationStrategyBase(
         CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService)
         : base(commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService)
      {
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteResolver"/>.
      /// </summary>
      protected override void WriteResolver(IWorkingContext workingContext, string serviceId, CommonObjectIdWriter writer)
      {
         // The module is named by its service id string. StableResolutionStrategyBase reads it
         // with ReadString and loads the module by that name, so the encoding must match on both
         // sides.
         writer.WriteString(serviceId);
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteIdAndGetParent"/>.
      /// </summary>
      protected override object WriteIdAndGetParent(CommonObjectIdSupportFacade commonObjectIdSupport, object commonObject, CommonObjectIdWriter writer)
      {
         // The Stable format is passed through, so the object part matches what the Stable
         // resolution strategies read back.
         return commonObjectIdSupport.WriteId(commonObject, CommonObjectIdFormat.Stable, writer);
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteRelativeIdAndGetParent"/>.
      /// </summary>
      protected override object WriteRelativeIdAndGetParent(
         CommonObjectIdSupportFacade commonObjectIdSupport, object commonObject, CommonObjectIdWriter writer, object baseObject)
      {
         // A relative id is written against the base object in the Stable format. The reader
         // checks the base's resolver before resolving the rest.
         return commonObjectIdSupport.WriteRelativeId(commonObject, CommonObjectIdFormat.Stable, writer, baseObject);
      }
   }
}
