using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Serializable texts, which also support binding.
   /// </summary>
   [Serializable()]
   internal abstract class SerializableMultilingual : MultilingualBase, ISerializable
   {
      /// <summary>
      /// Serializable texts are never continuously rebuilt; their cached value is reused until
      /// outdated.
      /// </summary>
      protected internal override bool ContinuousValueUpdate
      {
         get { return false; }
      }

      public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

      public abstract string GetUri();

      /// <summary>
      /// Performs an explicit conversion from <see cref="SerializableMultilingual"/> to <see cref="System.String"/>.
      /// </summary>
      /// <param name="value">The value.</param>
      /// <returns>The result of the conversion.</returns>
      public static explicit operator string(SerializableMultilingual value)
      {
         // Null stays null instead of throwing.
         return value == null ? null : value.ToString();
      }

      /// <summary>
      /// Performs an implicit conversion from <see cref="System.String"/> to <see cref="SerializableMultilingual"/>.
      /// </summary>
      /// <param name="fixedString">The fixed string.</param>
      /// <returns>The result of the conversion.</returns>
      public static implicit operator SerializableMultilingual(string fixedString)
      {
         // A null string becomes a null text, not a text with null content.
         if(fixedString != null)
         {
            return new PrimeSerializableMultilingual(null, new StringBased(fixedString));
         }

         return null;
      }

      public static explicit operator SerializableMultilingual(MultilingualText multilingualText)
      {
         return multilingualText == null ? null : multilingualText.Implementation;
      }

      /// <summary>
      /// Marks '?', '&amp;' and '#' as well, which Uri.EscapeUriString leaves, because compound
      /// URIs use them as separators.
      /// </summary>
      protected internal static string EscapeUriString(string uri)
      {
         // Escape further characters in addition to the Uri.EscapeUriString implementation
         // Make these characters invalid in the base Uri format to avoid conflicts
         return Uri.EscapeUriString(uri).Replace("?", "%3F").Replace("&", "%26").Replace("#", "%23");
      }

      /// <summary>
      /// Always yields a compound; a null operand throws in its constructor.
      /// </summary>
      public static SerializableMultilingual operator +(SerializableMultilingual string1, SerializableMultilingual string2)
      {
         return new CompoundSerializableMultilingual(string1, string2);
      }

   }
}
