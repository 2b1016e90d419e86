/*
 * Serializable text built from a string provider's base format, into which an optional array of
 * serializable multilingual parameters is formatted for the requested culture. The public
 * constructor maps each MultilingualText to its Implementation, and a null or empty parameter list
 * is stored as null. Serialization writes the provider under "Implementation", a "Kind" marker of
 * "Prime" and each parameter as "Parameters0", "Parameters1" and so on. The serialization
 * constructor reads them back in that layout. GetUri and the unique id both encode the provider
 * followed by every parameter in order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// Serializable multilingual text based on a string provider with optional parameters.
   /// </summary>
   [Serializable]
   internal sealed class PrimeSerializableMultilingual : SerializableMultilingual
   {
      readonly MultilingualStringProvider m_StringProvider;
      private const string s_ParametersValueName = "Parameters";
      private const string s_ImplementationValueName = "Implementation";
      /// <summary>
      /// Null rather than empty when there are no parameters; BuildValue, GetUri and the unique id
      /// all test for null.
      /// </summary>
      readonly SerializableMultilingual[] m_Parameters;

      public PrimeSerializableMultilingual(IList<MultilingualText> parameters, MultilingualStringProvider implementation)
         : this(GetImplementations(parameters), implementation)
      {
      }

      // Serialization constructor.
      public PrimeSerializableMultilingual(SerializationInfo info, StreamingContext context)
         : this(DeserializeParameters(info), (MultilingualStringProvider)info.GetValue(s_ImplementationValueName, typeof(MultilingualStringProvider)))
      {
      }

      /// <summary>
      /// Copies the parameters into a new array, so later changes to the passed collection do not
      /// affect this instance. An empty collection, as produced when deserializing a text without
      /// parameters, is stored as null.
      /// </summary>
      private PrimeSerializableMultilingual(ICollection<SerializableMultilingual> parameters, MultilingualStringProvider implementation)
      {
         if (parameters != null  && parameters.Count > 0)
         {
            m_Parameters = new SerializableMultilingual[parameters.Count];
            parameters.CopyTo(m_Parameters, 0);
         }

         m_StringProvider = implementation;
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext streamingContext)
      {
         // Serialization function.
         if (info == null)
         {
            throw new ArgumentNullException("info");
         }

         info.AddValue(s_ImplementationValueName, m_StringProvider, typeof(MultilingualStringProvider));
         info.AddValue("Kind", "Prime");
         // Parameters are written after the two fixed entries, and DeserializeParameters relies on
         // there being exactly those two other members.
         SerializeParameters(info);
      }

      public override string GetUri()
      {
         var builder = new StringBuilder("pe-mls://");
         builder.Append(m_StringProvider.GetUriBase());

         if (m_Parameters != null)
         {
            if (m_Parameters.Length != 0)
            {
               builder.Append("?");
               builder.Append(EscapeUriString(m_Parameters[0].GetUri()));
            }

            for (int i = 1; i < m_Parameters.Length; i++)
            {
               builder.Append("&");
               builder.Append(EscapeUriString(m_Parameters[i].GetUri()));
            }
         }
         return builder.ToString();
      }

      protected override void BuildValue(StringBuilder builder, CultureInfo culture)
      {
         try
         {
            if (m_Parameters != null)
            {
               var evaluatedParamters = new object[m_Parameters.Length];
               for (int i = 0; i < m_Parameters.Length; i++)
               {
                  // Each parameter is multilingual, so every one is rendered in the requested
                  // culture on each build.
                  evaluatedParamters[i] = m_Parameters[i].ToString(culture);
               }

               // Format errors, such as {1} with only a single parameter, are caught below and
               // replaced by a diagnostic text.
               builder.AppendFormat(m_StringProvider.BaseString, evaluatedParamters);
            }
            else
            {
               builder.Append(m_StringProvider.BaseString);
            }
         }
         catch(ArgumentException e)
         {
            InvalidateParams(builder, e);
         }
         catch(FormatException e)
         {
            InvalidateParams(builder, e);
         }
      }

      protected internal override void BuildUniqueId(StringBuilder builder)
      {
         BuildBaseUniqueId(builder);
         AppendParamsToUniqueId(builder);
      }

      protected internal override bool TryUpdateBaseString(CultureInfo culture, out string errorMessage)
      {
         return m_StringProvider.TryUpdateString(culture, out errorMessage);
     }

      internal MultilingualStringProvider StringProvider
      {
         get { return m_StringProvider; }
      }

      private void BuildBaseUniqueId(StringBuilder builder)
      {
         m_StringProvider.BuildUniqueId(builder);
      }

      private void AppendParamsToUniqueId(StringBuilder builder)
      {
         if (m_Parameters != null)
         {
            foreach (var param in m_Parameters)
            {
               // Each parameter contributes ':' and its id, so base id B with parameter ids P and
               // Q gives B:P:Q.
               builder.Append(':');
               builder.Append(param.UniqueId);
            }
         }
      }

      private void InvalidateParams(StringBuilder builder, Exception e)
      {
         // Unlike PrimeConventionalMultilingual, this does not invalidate the provider; only the
         // diagnostic text is written.
         builder.AppendFormat("Parameter count mismatch for fixed MultiLanguageString ({0}, err={1})", m_StringProvider.BaseString, e.Message);
      }

      private void SerializeParameters(SerializationInfo info)
      {
         if (m_Parameters != null)
         {
            for (int i = 0; i < m_Parameters.Length; i++)
            {
               info.AddValue(s_ParametersValueName + i, m_Parameters[i]);
            }
         }
      }

      private static SerializableMultilingual[] DeserializeParameters(SerializationInfo info)
      {
         // Every member beyond Implementation and Kind is a parameter; for example, four members
         // give Parameters0 and Parameters1.
         var parameters = new SerializableMultilingual[info.MemberCount - 2];
         for (int i = 0; i < info.MemberCount - 2; i++)
         {
            parameters[i] = (SerializableMultilingual)info.GetValue(s_ParametersValueName + i, typeof(SerializableMultilingual));
         }
         return parameters;
      }

      private static SerializableMultilingual[] GetImplementations(IList<MultilingualText> parameters)
      {
         SerializableMultilingual[] implementations = null;
         // Returns null for null or empty input, which the private constructor treats as having no
         // parameters; a null element throws with its index in the message.
         if (parameters != null && parameters.Count > 0)
         {
            implementations = new SerializableMultilingual[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
               var parameter = parameters[i];
               if (parameter == null)
               {
                  throw new ArgumentNullException("parameters", string.Format("The index [{0}] is null", i));
               }
               implementations[i] = parameter.Implementation;
            }
         }

         return implementations;
      }
   }
}
