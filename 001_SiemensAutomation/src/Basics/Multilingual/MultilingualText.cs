using System;
using System.Globalization;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A serializable text that is shown in the user interface language; created by
   /// <see cref="MultilingualTextFactory"/> or from a plain string.
   /// </summary>
   [PublicUse]
   [Serializable]
   public sealed class MultilingualText : IUniqueIdProvider, ISerializable
   {
      private const string s_ImplementationValueName = "Implementation";

      private readonly SerializableMultilingual m_Implementation;

      internal MultilingualText(SerializableMultilingual implementation)
      {
         MultilingualStringProvider.ThrowIfNull("implementation", implementation);
         m_Implementation = implementation;
      }

      // Serialization constructor.
      private MultilingualText(SerializationInfo info, StreamingContext context)
         : this((SerializableMultilingual)info.GetValue(s_ImplementationValueName, typeof(SerializableMultilingual)))
      {
      }

      internal SerializableMultilingual Implementation
      {
         get { return m_Implementation; }
      }

      /// <summary>
      /// Gets the unique id of the text.
      /// </summary>
      public string UniqueId
      {
         get { return m_Implementation.UniqueId; }
      }

      /// <summary>
      /// Returns the multilingual URI from which <see cref="MultilingualTextFactory.FromUri"/> creates the text again.
      /// </summary>
      public string GetUri()
      {
         return m_Implementation.GetUri();
      }

      /// <summary>
      /// The multilingual URI of the text (<see cref="GetUri"/>).
      /// </summary>
      public string Uri
      {
         get { return GetUri(); }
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

      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue(s_ImplementationValueName, m_Implementation, typeof(SerializableMultilingual));
      }

      /// <summary>
      /// Wraps a fixed string; null stays null.
      /// </summary>
      public static implicit operator MultilingualText(string fixedString)
      {
         return fixedString == null ? null : new MultilingualText((SerializableMultilingual)fixedString);
      }
   }
}
