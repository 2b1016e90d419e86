/*
 * Resolves a text by asking the IMultiLanguageStringProvider held here for its string id in the
 * requested culture. A missing provider or a null answer ends in a failure with a "not found"
 * message. The unique id joins the provider's type name and the id. This kind of text can't be
 * serialized.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A string that an <see cref="IMultiLanguageStringProvider"/> object resolves by its id.
   /// </summary>
   internal sealed class ProviderBased : MultilingualStringProvider
   {
      private readonly string m_StringId;
      private readonly IMultiLanguageStringProvider m_Provider;

      public ProviderBased(string stringId, IMultiLanguageStringProvider provider)
         : base(false)
      {
         m_StringId = stringId;
         m_Provider = provider;
      }

      protected override bool TryGetString(CultureInfo culture, out string value, out string errorMessage)
      {
         // A missing provider is handled like an unknown id, so both end in the failure path
         // below.
         value = m_Provider == null ? null : m_Provider.GetString(m_StringId, culture);
         errorMessage = value == null ? string.Format(CultureInfo.InvariantCulture, "String '{0}' not found", m_StringId) : null;
         return value != null;
      }

      public override void BuildUniqueId(StringBuilder builder)
      {
         // With no provider the type part is empty, so id "Title" gives "/Title"; with a provider
         // of type A.B it gives "A.B/Title".
         builder.Append(m_Provider == null ? string.Empty : m_Provider.GetType().FullName).Append('/').Append(m_StringId);
      }

      protected internal override string GetUriBase()
      {
         return "txt/" + EscapeUriString(m_StringId);
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // Throws on every call, so a formatter can never store this kind of text.
         throw new SerializationException("A text of a string provider object can't be serialized.");
      }
   }
}
