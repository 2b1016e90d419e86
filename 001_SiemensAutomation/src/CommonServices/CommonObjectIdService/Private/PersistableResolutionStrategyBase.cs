using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Common base class for all <see cref="CommonObjectIdFormat.Persistable"/> resolution strategies.
   /// </summary>
   internal abstract class PersistableResolutionStrategyBase
      : ResolutionStrategy
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      protected PersistableResolutionStrategyBase(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// See <see cref="ResolutionStrategy.GetResolverFacade"/>.
      /// </summary>
      protected override CommonObjectIdResolverFacade GetResolverFacade(CommonObjectIdReader reader, IWorkingContext workingContext)
      {
         // This reads the 32-bit number written by
         // PersistableGenerationStrategyBase.WriteResolver. The range check is done only when
         // writing, not here.
         FixedServiceId fixedServiceId = new FixedServiceId(reader.ReadInt32());
         // A null result means no module is registered for this fixed number; it is handled below
         // rather than thrown.
         IDlc resolverDlc = workingContext.DlcManager.TryLoad<IDlc>(fixedServiceId);

         if (resolverDlc == null)
         {
            // The label uses 8 uppercase hex digits; for example, 0x000F0012 gives
            // "FixedServiceId(0x000F0012)".
            return new UnloadableResolverFacade(string.Format("FixedServiceId(0x{0:X8})", fixedServiceId.Id));
         }
         else
         {
            // The stream holds only the number, so the service id has to come from the module's
            // metadata. It is looked up on first use.
            Lazy<string> serviceIdLazy = new Lazy<string>(()=>{
               return workingContext.DlcManager.GetMetaInfo(resolverDlc).ServiceId;
            });

            return CommonObjectIdResolverFacade.CreateResolverFacade(resolverDlc, serviceIdLazy, CommonObjectIdFormat.Persistable);
         }
      }

      /// <summary>
      /// See <see cref="ResolutionStrategy.VerifyBaseObjectResolverId"/>. Does nothing because the persistable format doesn't write the base object's resolver id.
      /// </summary>
      protected override void VerifyBaseObjectResolverId(CommonObjectIdReader reader, int baseResolverId, IWorkingContext workingContext)
      {
      }
   }
}
