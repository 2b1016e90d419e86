/*
 * Generates Persistable-format CommonObjectIds on top of GenerationStrategy. No base resolver is
 * written. The resolver is written as the Int32 of a FixedServiceId looked up from the service id,
 * after checks that it exists and lies in the persistable range. Object ids and relative ids are
 * written through the support facade with the Persistable format, and the facade returns the
 * parent object. Relative ids are used only when the base object's facade exists and has the same
 * resolver DLC id as the object's own facade.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the common persistable strategy for <see cref="CommonObjectIdFormat.Persistable"/> CommonObjectIds.
   /// </summary>
   internal abstract class PersistableGenerationStrategyBase
      : GenerationStrategy
   {
      /// <summary>
      /// Protected contructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      /// <param name="commonObjectIdService">See <see cref="ICommonObjectIdService"/>.</param>
      protected PersistableGenerationStrategyBase(
         CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext, ICommonObjectIdService commonObjectIdService)
         : base(commonObjectIdSupportFacadeFactory, workingContext, commonObjectIdService)
      {
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteBaseResolver"/>. Writes nothing for persistable CommonObjectIds.
      /// </summary>
      protected override void WriteBaseResolver(IWorkingContext workingContext, string baseResolverDlcID, CommonObjectIdWriter writer)
      {
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteResolver"/>.
      /// </summary>
      protected override void WriteResolver(IWorkingContext workingContext, string serviceId, CommonObjectIdWriter writer)
      {
         // The lookup and validation run before this method writes anything, so a rejected service
         // id throws before any resolver value reaches the writer.
         FixedServiceId fixedServiceId = workingContext.DlcManager.TryLookUpFixedServiceId(serviceId);
         ValidateFixedServiceId(serviceId, fixedServiceId);
         writer.WriteInt32(fixedServiceId.Id);
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteIdAndGetParent"/>.
      /// </summary>
      protected override object WriteIdAndGetParent(CommonObjectIdSupportFacade commonObjectIdSupport, object commonObject, CommonObjectIdWriter writer)
      {
         return commonObjectIdSupport.WriteId(commonObject, CommonObjectIdFormat.Persistable, writer);
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.WriteRelativeIdAndGetParent"/>.
      /// </summary>
      protected override object WriteRelativeIdAndGetParent(
         CommonObjectIdSupportFacade commonObjectIdSupport, object commonObject, CommonObjectIdWriter writer, object baseObject)
      {
         return commonObjectIdSupport.WriteRelativeId(commonObject, CommonObjectIdFormat.Persistable, writer, baseObject);
      }

      /// <summary>
      /// See <see cref="GenerationStrategy.IsRelativeObjectIdSupportRequiredAndRequested"/>.
      /// </summary>
      protected override bool IsRelativeObjectIdSupportRequiredAndRequested(
         CommonObjectIdSupportFacade commonObjectIdSupport, CommonObjectIdSupportFacade commonObjectIdSupportBaseObject)
      {
         // A null base facade gives false, and two facades with different ResolverDlcId values
         // also give false; only a matching resolver DLC allows a relative id.
         return commonObjectIdSupportBaseObject != null
            && commonObjectIdSupport.ResolverDlcId == commonObjectIdSupportBaseObject.ResolverDlcId;
      }

      /// <summary>
      /// Both checks throw InvalidOperationException, so WriteResolver never writes a missing or
      /// out-of-range fixed service id.
      /// </summary>
      private static void ValidateFixedServiceId(string serviceId, FixedServiceId fixedServiceId)
      {
         // A result equal to InvalidFixedServiceId is rejected first, with a message that names
         // the service id.
         if (fixedServiceId == FixedServiceId.InvalidFixedServiceId)
         {
            throw new InvalidOperationException(
               string.Format(
                  "The CommonObjectIdResolver DLC '{0}' does not provide a FixedServiceId therefore it is not possible to create a persistable CommonObjectId with it. Either you're trying to get a persistable CommonObjectId from the wrong object or you have to enable the used CommonObjectId provider for persistable CommonObjectIds.",
                  serviceId));
         }

         // The upper 16 bits must be exactly 0x000F. For example, Id 0x000F0123 masks to
         // 0x000F0000 and passes, while 0x00100123 masks to 0x00100000 and throws. Because the
         // mask is a long, Id is widened first, so a negative Id such as -1 masks to 0xFFFF0000
         // and is rejected.
         if ((fixedServiceId.Id & 0xFFFF0000L) != 0x000F0000L)
         {
            throw new InvalidOperationException(
               string.Format(
                  "The CommonObjectIdResolver DLC '{0}' does provide unsuitable FixedServiceId '0x{1:x08}' for creating a persistable CommonObjectId. It is not in the persistable CommonObjectId range. Either you're trying to get a persistable CommonObjectId from the wrong object or the CommonObjectId provider has to acquire a persistable FixedServiceId from https://wiki.example/index.php/FixedServiceIdTable and follow the stability rules required for a persistable CommonObjectId.",
                  serviceId, fixedServiceId.Id));
         }
      }
   }
}
