using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Base of all multilingual texts: builds the text per culture, caches it until it is outdated,
   /// and provides the unique id of the text.
   /// </summary>
   [Serializable]
   internal abstract class MultilingualBase : IMultilingualString
   {
      [NonSerialized]
      private Dictionary<string, string> m_Values;

      [NonSerialized]
      private string m_UniqueId;

      [NonSerialized]
      private readonly object m_Lock = new object();

      /// <summary>
      /// Gets whether the value has to be rebuilt on every call.
      /// </summary>
      protected internal abstract bool ContinuousValueUpdate { get; }

      /// <summary>
      /// Appends the text in the given culture to the builder.
      /// </summary>
      protected abstract void BuildValue(StringBuilder builder, CultureInfo culture);

      /// <summary>
      /// Appends the unique id of the text to the builder.
      /// </summary>
      protected internal abstract void BuildUniqueId(StringBuilder builder);

      /// <summary>
      /// Brings the base string up to date for the given culture.
      /// </summary>
      protected internal abstract bool TryUpdateBaseString(CultureInfo cultureInfo, out string errorMessage);

      /// <summary>
      /// Gets the unique id of the text.
      /// </summary>
      public string UniqueId
      {
         get
         {
            if (m_UniqueId == null)
            {
               var builder = new StringBuilder();
               BuildUniqueId(builder);
               m_UniqueId = builder.ToString();
            }
            return m_UniqueId;
         }
      }

      /// <summary>
      /// Marks the cached values as outdated, so that they are built anew on the next read.
      /// </summary>
      protected void SetOutdated()
      {
         lock (SyncRoot)
         {
            m_Values = null;
            m_UniqueId = null;
         }
      }

      /// <summary>
      /// Forces the text to be built anew on the next read.
      /// </summary>
      public void ForceUpdate()
      {
         SetOutdated();
      }

      /// <summary>
      /// Returns the text in the given culture.
      /// </summary>
      public string ToString(CultureInfo cultureInfo)
      {
         var culture = cultureInfo ?? CultureInfo.CurrentUICulture;
         lock (SyncRoot)
         {
            string value;
            if (!ContinuousValueUpdate && m_Values != null && m_Values.TryGetValue(culture.Name, out value))
            {
               return value;
            }
            string errorMessage;
            TryUpdateBaseString(culture, out errorMessage);
            var builder = new StringBuilder();
            BuildValue(builder, culture);
            value = builder.ToString();
            if (!ContinuousValueUpdate)
            {
               if (m_Values == null)
               {
                  m_Values = new Dictionary<string, string>();
               }
               m_Values[culture.Name] = value;
            }
            return value;
         }
      }

      /// <summary>
      /// Returns the text in the current UI culture.
      /// </summary>
      public override string ToString()
      {
         return ToString(CultureInfo.CurrentUICulture);
      }

      private object SyncRoot
      {
         get { return m_Lock ?? this; }
      }
   }
}
