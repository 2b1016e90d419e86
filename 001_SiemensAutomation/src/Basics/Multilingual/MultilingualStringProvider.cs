using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Source of the base string of a multilingual text (a fixed string, a resource or a service).
   /// The base string is brought up to date for a culture by <see cref="TryUpdateString"/>.
   /// </summary>
   [Serializable]
   internal abstract class MultilingualStringProvider : ISerializable
   {
      /// <summary>
      /// The serialization name of the throw-on-error flag.
      /// </summary>
      protected const string ThrowOnErrorValueName = "ThrowOnError";

      [NonSerialized]
      private string m_BaseString;

      [NonSerialized]
      private bool m_Invalid;

      private readonly bool m_ThrowOnError;

      protected MultilingualStringProvider(bool throwOnError)
      {
         m_ThrowOnError = throwOnError;
      }

      /// <summary>
      /// Gets whether a failure to find the string throws instead of yielding an error text.
      /// </summary>
      protected bool ThrowOnError
      {
         get { return m_ThrowOnError; }
      }

      /// <summary>
      /// Gets the base string of the culture last updated.
      /// </summary>
      public string BaseString
      {
         get { return m_BaseString ?? string.Empty; }
      }

      /// <summary>
      /// Gets whether the base string could be built with its parameters.
      /// </summary>
      public bool IsValid
      {
         get { return !m_Invalid; }
      }

      /// <summary>
      /// Marks the provider as invalid.
      /// </summary>
      public void Invalidate()
      {
         m_Invalid = true;
      }

      /// <summary>
      /// Brings the base string up to date for the culture.
      /// </summary>
      public bool TryUpdateString(CultureInfo culture, out string errorMessage)
      {
         string value;
         if (TryGetString(culture ?? CultureInfo.CurrentUICulture, out value, out errorMessage))
         {
            m_BaseString = value;
            return true;
         }
         if (m_ThrowOnError)
         {
            throw new InvalidOperationException(errorMessage);
         }
         m_BaseString = errorMessage;
         return false;
      }

      /// <summary>
      /// Reads the string for the culture.
      /// </summary>
      protected abstract bool TryGetString(CultureInfo culture, out string value, out string errorMessage);

      /// <summary>
      /// Appends the unique id of the string to the builder.
      /// </summary>
      public abstract void BuildUniqueId(StringBuilder builder);

      /// <summary>
      /// Returns the part of the multilingual URI that names this source, e.g. "res/Assembly/Type/Id".
      /// </summary>
      protected internal abstract string GetUriBase();

      public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

      /// <summary>
      /// Escapes a URI part, including the characters that separate the parts of a multilingual URI.
      /// </summary>
      protected internal static string EscapeUriString(string value)
      {
         return Uri.EscapeDataString(value ?? string.Empty);
      }

      /// <summary>
      /// Throws an <see cref="ArgumentNullException"/> when the value is null.
      /// </summary>
      public static void ThrowIfNull(string name, object value)
      {
         if (value == null)
         {
            throw new ArgumentNullException(name);
         }
      }

      /// <summary>
      /// Throws when the value is null or empty.
      /// </summary>
      public static void ThrowIfNullOrEmpty(string name, string value)
      {
         ThrowIfNull(name, value);
         if (value.Length == 0)
         {
            throw new ArgumentException("The value must not be empty.", name);
         }
      }
   }
}
