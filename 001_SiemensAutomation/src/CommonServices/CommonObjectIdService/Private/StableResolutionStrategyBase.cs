/*
 * Resolves Stable-format CommonObjectIds, whose resolver is stored as the service id string.
 * GetResolverFacade reads that string, loads the DLC through DlcManager and wraps it in a
 * Stable-format facade. If Load returns null, it returns an UnloadableResolverFacade named by the
 * service id instead. VerifyBaseObjectResolverId reads a second string and converts it to a
 * temporary DLC id so it can be compared with the integer base resolver id.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Common base class for all <see cref="CommonObjectIdFormat.Stable"/> resolution strategies.
   /// </summary>
   internal abstract class StableResolutionStrategyBase
      : ResolutionStrategy
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      protected StableResolutionStrategyBase(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// See <see cref="ResolutionStrategy.GetResolverFacade"/>.
      /// </summary>
      protected override CommonObjectIdResolverFacade GetResolverFacade(CommonObjectIdReader reader, IWorkingContext workingContext)
      {
         string serviceId = reader.ReadString();
         IDlc resolverDlc = workingContext.DlcManager.Load(serviceId);

         if (resolverDlc == null)
         {
            return new UnloadableResolverFacade(serviceId);
         }

         // The service id is already known from the reader, so the Lazy just returns it and never
         // consults the DLC's meta info.
         return CommonObjectIdResolverFacade.CreateResolverFacade(
            resolverDlc,
            new Lazy<string>(()=>serviceId),
            CommonObjectIdFormat.Stable);
      }

      /// <summary>
      /// See <see cref="ResolutionStrategy.VerifyBaseObjectResolverId"/>.
      /// </summary>
      protected override void VerifyBaseObjectResolverId(CommonObjectIdReader reader, int baseResolverId, IWorkingContext workingContext)
      {
         // The string is translated with LookupDlcTemporaryId because the base resolver id is an
         // int; a mismatch throws an ArgumentException naming baseResolverId.
         int resolverId = workingContext.DlcManager.LookupDlcTemporaryId(reader.ReadString());

         if (baseResolverId != resolverId)
         {
            throw new System.ArgumentException(
               string.Format(
                  "The base resolver id {0} is different from the relative resolver id {1}.", baseResolverId, resolverId),
                  "baseResolverId");
         }
      }
   }
}
