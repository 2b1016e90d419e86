/*
 * Reads one string from the resource table that a ResourceManager finds for the creator type, and
 * names that string by type and id for unique ids, multilingual URIs and serialization.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A string of the string table that belongs to a type (the table named like the type, in its assembly).
   /// </summary>
   [Serializable]
   internal sealed class DirectResourceBased : MultilingualStringProvider
   {
      private readonly string m_ResourceId;
      private readonly Type m_CreatorType;

      /// <summary>
      /// Not serialized, so after deserialization it is null and is rebuilt from the creator type
      /// on the next read.
      /// </summary>
      [NonSerialized]
      private ResourceManager m_ResourceManager;

      public DirectResourceBased(string resourceId, Type creatorType, bool throwOnError)
         : base(throwOnError)
      {
         m_ResourceId = resourceId;
         m_CreatorType = creatorType;
      }

      // Serialization constructor.
      private DirectResourceBased(SerializationInfo info, StreamingContext context)
         : this(info.GetString("ResourceId"), Type.GetType(info.GetString("CreatorType"), true), info.GetBoolean(ThrowOnErrorValueName))
      {
      }

      protected override bool TryGetString(CultureInfo culture, out string value, out string errorMessage)
      {
         if (m_ResourceManager == null)
         {
            m_ResourceManager = new ResourceManager(m_CreatorType);
         }
         // A failed lookup returns false with a message; the base class then either throws or
         // keeps the message as the text, depending on ThrowOnError.
         return ResourceLookup.TryGetString(m_ResourceManager, m_ResourceId, m_CreatorType.FullName, culture, out value, out errorMessage);
      }

      public override void BuildUniqueId(StringBuilder builder)
      {
         // For type A.B and id Title the id is "A.B/Title".
         builder.Append(m_CreatorType.FullName).Append('/').Append(m_ResourceId);
      }

      protected internal override string GetUriBase()
      {
         return string.Format("res/{0}/{1}/{2}", m_CreatorType.Assembly.GetName().Name, m_CreatorType.FullName, EscapeUriString(m_ResourceId));
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         info.AddValue("ResourceId", m_ResourceId);
         // The assembly-qualified name lets the serialization constructor resolve the type with
         // Type.GetType, which throws if it cannot.
         info.AddValue("CreatorType", m_CreatorType.AssemblyQualifiedName);
         info.AddValue(ThrowOnErrorValueName, ThrowOnError);
      }
   }
}
