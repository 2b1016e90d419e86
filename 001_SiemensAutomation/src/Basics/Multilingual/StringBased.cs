/*
 * Holds one fixed text that every culture resolves to, so the lookup never fails. The text alone
 * is serialized, under the name "Text", and the private constructor reads it back through the
 * public one.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A fixed string, the same in every culture.
   /// </summary>
   [Serializable]
   internal sealed class StringBased : MultilingualStringProvider
   {
      private const string s_TextValueName = "Text";

      private readonly string m_Text;

      public StringBased(string text)
         : base(false)
      {
         // Null becomes an empty string, so the lookup, the unique id and the URI base never see
         // null.
         m_Text = text ?? string.Empty;
      }

      // Serialization constructor.
      private StringBased(SerializationInfo info, StreamingContext context)
         : this(info.GetString(s_TextValueName))
      {
      }

      protected override bool TryGetString(CultureInfo culture, out string value, out string errorMessage)
      {
         value = m_Text;
         errorMessage = null;
         return true;
      }

      public override void BuildUniqueId(StringBuilder builder)
      {
         // The unique id is the text behind "txt/", so "Start" gives "txt/Start".
         builder.Append("txt/").Append(m_Text);
      }

      protected internal override string GetUriBase()
      {
         return "txt/" + EscapeUriString(m_Text);
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue(s_TextValueName, m_Text);
      }
   }
}
