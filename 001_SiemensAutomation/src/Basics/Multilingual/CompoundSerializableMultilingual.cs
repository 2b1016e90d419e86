/*
 * Concatenates two or more serializable multilingual texts into one, and renders, identifies and
 * serializes them as the ordered sequence of their parts. Nested compounds are flattened when
 * stored, both by the constructor and by the nested list's Add, so the stored list holds only
 * non-compound parts. GetObjectData writes the part list under "Elements" together with a "Kind"
 * marker, and the list writes each part as "Elements0", "Elements1" and so on. Deserialization
 * rebuilds the list and passes it back through the main constructor, which again requires at least
 * two parts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   [Serializable]
   internal sealed class CompoundSerializableMultilingual : SerializableMultilingual
   {
      [Serializable()]
      // ReSharper disable once RedundantExtendsListEntry
      private sealed class MultilingualTextList : List<SerializableMultilingual>, ISerializable
      {
         // Serialization constructor.
         MultilingualTextList(SerializationInfo info, StreamingContext context)
            : base(info.MemberCount)
         {
            // Every member of this info is one element, so MemberCount is the element count; for
            // example, members Elements0 to Elements2 yield three parts.
            for (var i = 0; i < info.MemberCount; i++)
            {
               Add((SerializableMultilingual) info.GetValue(s_ElementsValueName + i,
                  typeof (SerializableMultilingual)));
            }
         }

         public MultilingualTextList(int capacity)
            : base(capacity)
         {
         }

         /// <summary>
         /// This hides List.Add rather than overriding it, so flattening happens only when the call
         /// goes through a MultilingualTextList reference, as every call in this file does.
         /// </summary>
         public new void Add(SerializableMultilingual item)
         {
            var compoundString = item as CompoundSerializableMultilingual;
            if (compoundString == null)
            {
               base.Add(item);
            }
            else
            {
               foreach(var element in compoundString.m_AppendedObjects)
               {
                  base.Add(element);
               }
            }
         }

         public void GetObjectData(SerializationInfo info, StreamingContext context)
         {
            if (info == null) throw new ArgumentNullException("info");
            for (int i = 0; i < Count; i++)
            {
               info.AddValue(s_ElementsValueName + i, this[i]);
            }
         }
      }

      private const string s_ElementsValueName = "Elements";

      readonly MultilingualTextList m_AppendedObjects;

      /// <summary>
      /// Initializes a new instance of the <see cref="CompoundSerializableMultilingual"/> class.
      /// </summary>
      /// <param name="multilingualTexts">The multilingual text objects</param>
      public CompoundSerializableMultilingual(params SerializableMultilingual[] multilingualTexts)
      {
         if (multilingualTexts == null)
         {
            throw new ArgumentNullException("multilingualTexts");
         }

         // A compound needs at least two parts, and a single-element array is rejected even when
         // that element is itself a compound.
         if (multilingualTexts.Length < 2)
         {
            throw new ArgumentException("An attempt to concatenate less than 2 multilingual strings", "multilingualTexts");
         }

         m_AppendedObjects = new MultilingualTextList(multilingualTexts.Length);
         foreach (var element in multilingualTexts)
         {
            if (element == null)
            {
               throw new ArgumentNullException("multilingualTexts", "Null is not allowed as a component of a compound multilingual text");
            }

            // A compound argument contributes its already flattened parts, so (a+b)+c stores a, b
            // and c rather than a nested compound.
            var compoundString = element as CompoundSerializableMultilingual;
            if (compoundString == null)
            {
               m_AppendedObjects.Add(element);
            }
            else
            {
               foreach(var suffix in compoundString.m_AppendedObjects)
               {
                  m_AppendedObjects.Add(suffix);
               }
            }
         }
      }

      // Serialization constructor.
      public CompoundSerializableMultilingual(SerializationInfo info, StreamingContext context)
         : this(((MultilingualTextList) info.GetValue(s_ElementsValueName, typeof(MultilingualTextList))).ToArray())
      {
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // Serialization function.
         if (info == null)
         {
            throw new ArgumentNullException("info");
         }

         // The list is stored with its concrete type, so it is rebuilt through its own
         // serialization constructor, which reads the indexed Elements entries.
         info.AddValue(s_ElementsValueName, m_AppendedObjects, typeof(MultilingualTextList));
         info.AddValue("Kind", "Compound");
      }

      public override string GetUri()
      {
         var builder = new StringBuilder("pe-mls://compound?");

         if (m_AppendedObjects.Count > 0)
         {
            builder.Append(EscapeUriString(m_AppendedObjects[0].GetUri()));
         }

         for (int i = 1; i < m_AppendedObjects.Count; i++)
         {
            builder.Append("&");
            builder.Append(EscapeUriString(m_AppendedObjects[i].GetUri()));
         }

         return builder.ToString();
      }

      protected override void BuildValue(StringBuilder builder, CultureInfo culture)
      {
         foreach (var element in m_AppendedObjects)
         {
            builder.Append(element.ToString(culture));
         }
      }

      protected internal override void BuildUniqueId(StringBuilder builder)
      {
         // Index 0 always exists because construction requires two or more parts. The result is
         // the parts' ids joined by ':'.
         builder.Append(m_AppendedObjects[0].UniqueId);
         for (int i = 1; i < m_AppendedObjects.Count; i++)
         {
            builder.Append(":");
            builder.Append(m_AppendedObjects[i].UniqueId);
         }
      }

      protected internal override bool TryUpdateBaseString(CultureInfo cultureInfo, out string errorMessage)
      {
         // Stops at the first part that fails and returns that part's error message; the parts
         // after it are not updated.
         foreach (var element in m_AppendedObjects)
         {
            if (!element.TryUpdateBaseString(cultureInfo, out errorMessage))
            {
               return false;
            }
         }

         errorMessage = null;
         return true;
      }
   }
}
