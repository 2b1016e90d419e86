using System;
using System.Globalization;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
   /// <summary>
   /// A text shown in the user interface language: a fixed string, or a string of a string table
   /// (by creator type, or by assembly and type name) or of a string provider, formatted with
   /// optional parameters, which may be multilingual themselves.
   /// </summary>
   [PublicUse]
   public class MultiLanguageString : IUniqueIdProvider
   {
      private readonly ConventionalMultilingual m_Implementation;

      private MultiLanguageString(ConventionalMultilingual implementation)
      {
         m_Implementation = implementation;
      }

      /// <summary>
      /// Creates a text from a fixed string.
      /// </summary>
      public MultiLanguageString(string text)
         : this(new PrimeConventionalMultilingual(null, false, new StringBased(text)))
      {
      }

      /// <summary>
      /// Creates a text from the string table that belongs to the creator type.
      /// </summary>
      public MultiLanguageString(string resourceId, Type creatorType, params object[] parameters)
         : this(new PrimeConventionalMultilingual(Unwrap(parameters), false, new DirectResourceBased(resourceId, creatorType, false)))
      {
      }

      /// <summary>
      /// Creates a text from the string table named by assembly and type name.
      /// </summary>
      public MultiLanguageString(string resourceId, string assemblyName, string typeName, params object[] parameters)
         : this(new PrimeConventionalMultilingual(Unwrap(parameters), false, new LazyResourceBased(resourceId, assemblyName, typeName, false)))
      {
      }

      /// <summary>
      /// Creates a text that a string provider resolves.
      /// </summary>
      public MultiLanguageString(string stringId, IMultiLanguageStringProvider provider, params object[] parameters)
         : this(new PrimeConventionalMultilingual(Unwrap(parameters), false, new ProviderBased(stringId, provider)))
      {
      }

      /// <summary>
      /// Gets the unique id of the text.
      /// </summary>
      public string UniqueId
      {
         get { return m_Implementation.UniqueId; }
      }

      /// <summary>
      /// Returns the text in the given culture.
      /// </summary>
      public string ToString(CultureInfo culture)
      {
         return m_Implementation.ToString(culture);
      }

      /// <summary>
      /// Returns the text in the current UI culture.
      /// </summary>
      public override string ToString()
      {
         return m_Implementation.ToString();
      }

      /// <summary>
      /// Forces the text to be built anew on the next read.
      /// </summary>
      public void ForceUpdate()
      {
         m_Implementation.ForceUpdate();
      }

      /// <summary>
      /// Wraps a fixed string; null stays null.
      /// </summary>
      public static implicit operator MultiLanguageString(string text)
      {
         return text == null ? null : new MultiLanguageString(text);
      }

      /// <summary>
      /// Wraps a serializable multilingual text, read in the culture asked for; null stays null.
      /// </summary>
      public static implicit operator MultiLanguageString(MultilingualText text)
      {
         return text == null ? null : new MultiLanguageString(text.UniqueId, new MultilingualTextProvider(text));
      }

      /// <summary>
      /// Returns the text in the current UI culture; null stays null.
      /// </summary>
      public static explicit operator string(MultiLanguageString text)
      {
         return text == null ? null : text.ToString();
      }

      /// <summary>
      /// Concatenates two texts; a null operand counts as empty.
      /// </summary>
      public static MultiLanguageString operator +(MultiLanguageString text1, MultiLanguageString text2)
      {
         return new MultiLanguageString(new CompoundConventionalMultilingual(
            (text1 ?? new MultiLanguageString(string.Empty)).m_Implementation,
            (text2 ?? new MultiLanguageString(string.Empty)).m_Implementation));
      }

      /// <summary>
      /// Reads a <see cref="MultilingualText"/> as the string of a string provider.
      /// </summary>
      private sealed class MultilingualTextProvider : IMultiLanguageStringProvider
      {
         private readonly MultilingualText m_Text;

         internal MultilingualTextProvider(MultilingualText text)
         {
            m_Text = text;
         }

         public string GetString(string stringId, CultureInfo culture)
         {
            return m_Text.ToString(culture);
         }
      }

      private static object[] Unwrap(object[] parameters)
      {
         if (parameters == null)
         {
            return null;
         }
         var result = new object[parameters.Length];
         for (int i = 0; i < parameters.Length; i++)
         {
            var text = parameters[i] as MultiLanguageString;
            result[i] = text != null ? text.m_Implementation : parameters[i];
         }
         return result;
      }
   }
}
