namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.Hmi
{
   using Siemens.Automation.ObjectFrame;
   using Siemens.Welrator.Hmi.BL.Es2Il.Identity;
   using System;
#if !_LIVE_TARGET_
   using System.Linq;
#endif

   /// <summary>
   /// Contains extension methods for Hmi.Kernel.BL.Es2Il.Identity.IEsObjectId.
   /// </summary>
   public static class EsObjectIdExtension
   {
      /// <summary>
      /// Gets the ICoreObject according to ICore.
      /// </summary>
      /// <param name="esObjectId">The IEsObjectId.</param>
      /// <param name="coreContext">The ICoreContext.</param>
      /// <returns>The ICoreObject if found, null otherwise.</returns>
      public static ICoreObject TryGetCoreObject(this IEsObjectId esObjectId, ICoreContext coreContext)
      {
         if (coreContext == null)
         {
            throw new ArgumentNullException("coreContext");
         }

         var guid = GetGuid(esObjectId);

         var instances = coreContext.LookupInstanceByGuid(guid);

         if ((instances == null) || (instances.Length < 1))
         {
            return null;
         }

         return instances[0];
      }

      /// <summary>
      /// Gets the GUID from a IEsObjectId.
      /// </summary>
      /// <param name="esObjectId">The IEsObjectId e.g. EsObjectId, FixedRtIdObjectId, VirtualEsObjectId.</param>
      /// <returns>The Guid of the esObjectId.</returns>
      private static Guid GetGuid(IEsObjectId esObjectId)
      {
         // the order of the checks is important because of the inheritance relation
         // VirtualEsObjectId inherits from EsObjectId
         if (esObjectId is VirtualEsObjectId)
         {
            return (esObjectId as VirtualEsObjectId).HostId;
         }
         else if (esObjectId is EsObjectId)
         {
            return (esObjectId as EsObjectId).Id;
         }
         else if (esObjectId is FixedRtIdObjectId)
         {
            return (esObjectId as FixedRtIdObjectId).Id;
         }

         throw new InvalidOperationException("Service request by unexpected EsObjectId ");
      }
   }
}
