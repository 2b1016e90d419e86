/*
 * Resolves a text on each request by loading the DLC named by the service id from the application
 * working context. That DLC is then asked, as an IMultiLanguageStringProvider, for the entry id in
 * the requested culture. A missing context, a DLC that doesn't implement the interface, or a null
 * answer all give a failure whose message names the entry and the service. Only the two ids and
 * the throw-on-error flag are serialized, and the private constructor reads the same three names
 * back.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A string that a service of the application provides: the DLC with the given service id,
   /// which implements <see cref="IMultiLanguageStringProvider"/>, is asked for the entry.
   /// </summary>
   [Serializable]
   internal sealed class ServiceBased : MultilingualStringProvider
   {
      private readonly string m_EntryId;
      private readonly string m_ServiceId;

      public ServiceBased(string entryId, string serviceId, bool throwOnError)
         : base(throwOnError)
      {
         m_EntryId = entryId;
         m_ServiceId = serviceId;
      }

      // Serialization constructor.
      private ServiceBased(SerializationInfo info, StreamingContext context)
         : this(info.GetString("EntryId"), info.GetString("ServiceId"), info.GetBoolean(ThrowOnErrorValueName))
      {
      }

      protected override bool TryGetString(CultureInfo culture, out string value, out string errorMessage)
      {
         value = null;
         var context = WorkingContext.ApplicationWorkingContextInBusinessLogic;
         // A null context and a DLC of another type both leave provider null, so the lookup falls
         // through to the failure below.
         var provider = context == null ? null : context.DlcManager.Load(m_ServiceId) as IMultiLanguageStringProvider;
         if (provider != null)
         {
            value = provider.GetString(m_EntryId, culture);
         }
         if (value == null)
         {
            errorMessage = string.Format(CultureInfo.InvariantCulture, "Entry '{0}' not found in service '{1}'", m_EntryId, m_ServiceId);
            return false;
         }
         errorMessage = null;
         return true;
      }

      public override void BuildUniqueId(StringBuilder builder)
      {
         // Service id first, then entry: service "S" and entry "E" give "S/E".
         builder.Append(m_ServiceId).Append('/').Append(m_EntryId);
      }

      protected internal override string GetUriBase()
      {
         return string.Format("svc/{0}/{1}", EscapeUriString(m_ServiceId), EscapeUriString(m_EntryId));
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue("EntryId", m_EntryId);
         info.AddValue("ServiceId", m_ServiceId);
         info.AddValue(ThrowOnErrorValueName, ThrowOnError);
      }
   }
}
