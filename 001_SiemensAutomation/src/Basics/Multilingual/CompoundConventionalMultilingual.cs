using System.Collections.Generic;

using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Non-serializable concatenation of multilingual texts, evaluated in insertion order per
   /// culture.
   /// </summary>
   internal sealed class CompoundConventionalMultilingual : ConventionalMultilingual
   {
      /// <summary>
      /// Capacity two because construction always adds exactly the original and the appended text.
      /// </summary>
      private readonly List<MultilingualBase> m_AppendedObjects = new List<MultilingualBase>(2);

      /// <summary>
      /// Initializes a new instance of the <see cref="CompoundConventionalMultilingual"/> class.
      /// </summary>
      /// <param name="originalString">The original string.</param>
      /// <param name="appendedString">The appended string.</param>
      public CompoundConventionalMultilingual(MultilingualBase originalString, MultilingualBase appendedString)
      {
         m_AppendedObjects.Add(originalString);
         m_AppendedObjects.Add(appendedString);
         // If either part must be rebuilt on every call, the compound must be too, or it would
         // show a stale value.
         if(originalString.ContinuousValueUpdate || appendedString.ContinuousValueUpdate)
         {
            SetContinuousValueUpdate();
         }
      }

      /// <summary>
      /// Appends the specified strings to this instance.
      /// </summary>
      /// <param name="appendString">multilingual string appended to this instance</param>
      /// <returns>this newly appended instance</returns>
      /// <seealso cref="MultilingualBase.GetStringAttachment"/>
      public MultilingualBase Append(MultilingualBase appendString)
      {
         m_AppendedObjects.Add(appendString);

         // The cached value no longer matches the element list, so it is marked outdated before
         // the next read.
         SetOutdated();
         if (appendString.ContinuousValueUpdate)
         {
            this.SetContinuousValueUpdate();
         }

         // Returns this same instance, so chained appends keep extending one object.
         return this;
      }
      /// <summary>
      /// Builds he value.
      /// </summary>
      /// <param name="builder">The builder.</param>
      /// <param name="culture">The culture.</param>
      protected override void BuildValue(StringBuilder builder, CultureInfo culture)
      {
         foreach (var appendedObject in m_AppendedObjects)
         {
            builder.Append(appendedObject.ToString(culture));
         }
      }
      /// <summary>
      /// Builds the unique id.
      /// </summary>
      /// <param name="builder">The builder.</param>
      protected internal override void BuildUniqueId(StringBuilder builder)
      {
         // Every element's id is used, joined by ':' as in the serializable compound, so compounds
         // differing in any part get distinct unique ids.
         builder.Append(m_AppendedObjects[0].UniqueId);
         for (int i = 1; i < m_AppendedObjects.Count; i++)
         {
            builder.Append(":");
            builder.Append(m_AppendedObjects[i].UniqueId);
         }
      }

      protected internal override bool TryUpdateBaseString(CultureInfo cultureInfo, out string errorMessage)
      {
         // Stops at the first part that fails; later parts are not updated then.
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
