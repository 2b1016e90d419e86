/*
 * Resolves Compact-format CommonObjectIds. It reads an Int32 temporary DLC id from the reader,
 * loads that DLC through the working context's DlcManager and wraps it in a resolver facade tagged
 * with the Compact format. If loading fails with an ArgumentException, an UnloadableResolverFacade
 * carrying a text form of the id is returned instead of an exception. The abstract base holds this
 * shared reading logic, and the sealed subclass only reports that its ids are not Guid-based.
 * Relative ids are checked by reading a second Int32 and comparing it with the caller's base
 * resolver id.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
   /// <summary>
   /// Provides the resolution strategy for <see cref="CommonObjectIdFormat.Compact"/> CommonObjectIds.
   /// </summary>
   internal sealed class CompactResolutionStrategy
      : CompactResolutionStrategyBase
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      public CompactResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// Returns false for Compact CommonObjectIds.
      /// <para/>
      /// <see cref="ResolutionStrategy.IsGuidBased"/>.
      /// </summary>
      public override bool IsGuidBased {
         get { return false; }
      }
   }

   /// <summary>
   /// Common base class for all <see cref="CommonObjectIdFormat.Compact"/> resolution strategies.
   /// </summary>
   internal abstract class CompactResolutionStrategyBase
      : ResolutionStrategy
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="commonObjectIdSupportFacadeFactory">See <see cref="CommonObjectIdSupportFacadeFactory"/>.</param>
      /// <param name="workingContext">The Working Context.</param>
      protected CompactResolutionStrategyBase(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
         : base(commonObjectIdSupportFacadeFactory, workingContext)
      {
      }

      /// <summary>
      /// See <see cref="ResolutionStrategy.GetResolverFacade"/>.
      /// </summary>
      protected override CommonObjectIdResolverFacade GetResolverFacade(CommonObjectIdReader reader, IWorkingContext workingContext)
      {
         // This Int32 is consumed from the reader, so the reader must be positioned at the
         // resolver part of the id when this method is called.
         int temporaryDlcId = reader.ReadInt32();

         IDlc resolverDlc = TryLoadDlc(workingContext, temporaryDlcId);

         if (resolverDlc == null)
         {
            // The text names the id that could not be loaded; for example, a temporary id of 42
            // gives "TemporaryDlcId(42)".
            return new UnloadableResolverFacade(string.Format("TemporaryDlcId({0})", temporaryDlcId));
         }
         else
         {
            // The service id is looked up from the DLC's meta info only when the Lazy is first
            // evaluated, not while the facade is being created.
            Lazy<string> serviceIdLazy = new Lazy<string>(()=>{
               return workingContext.DlcManager.GetMetaInfo(resolverDlc).ServiceId;
            });

            return CommonObjectIdResolverFacade.CreateResolverFacade(resolverDlc, serviceIdLazy, CommonObjectIdFormat.Compact);
         }
      }

      /// <summary>
      /// See <see cref="ResolutionStrategy.VerifyBaseObjectResolverId"/>.
      /// </summary>
      protected override void VerifyBaseObjectResolverId(CommonObjectIdReader reader, int baseResolverId, IWorkingContext workingContext)
      {
         // Reads the relative id's Int32 resolver id; any mismatch with the base resolver id
         // throws an ArgumentException naming baseResolverId.
         int resolverId = reader.ReadInt32();

         if (baseResolverId != resolverId)
         {
            throw new ArgumentException(
               string.Format(
                  "The base resolver id {0} is different from the relative resolver id {1}.", baseResolverId, resolverId),
                  "baseResolverId");
         }
      }

      /// <summary>
      /// Turns an ArgumentException from DlcManager.Load into null so GetResolverFacade can return
      /// an unloadable facade; other exceptions pass through.
      /// </summary>
      private static IDlc TryLoadDlc(IWorkingContext workingContext, int temporaryDlcId)
      {
         try
         {
            return workingContext.DlcManager.Load(temporaryDlcId);
         }
         catch(ArgumentException)
         {
            return null;
         }
      }
   }
}
