/*
 * Builds a localized string from a string provider's base format, formatting any parameters into
 * it each time the value is built. Unless parameters are dynamic, non-multilingual values are
 * converted to strings once at construction. Multilingual values and dynamic objects are kept and
 * rendered for the requested culture on each build. The inherited continuous-update flag is raised
 * when parameters are dynamic or when a multilingual parameter is itself continuously updated. The
 * unique id combines the provider's id with the ids of the parameters that implement
 * IUniqueIdProvider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Automation.Basics.Multilingual
{
   internal sealed class PrimeConventionalMultilingual : ConventionalMultilingual
   {
      readonly MultilingualStringProvider m_StringProvider;
      /// <summary>
      /// Runs in parallel with m_Parameters; an entry is null where the parameter at that index
      /// does not implement IUniqueIdProvider.
      /// </summary>
      readonly IUniqueIdProvider[] m_UniqueIdProviderParameters;
      /// <summary>
      /// Null when no parameters were given, which makes BuildValue append the base string without
      /// formatting.
      /// </summary>
      readonly object[] m_Parameters;

      public PrimeConventionalMultilingual(IList<object> parameters, bool dynamicParams, MultilingualStringProvider stringProvider)
      {
         // Every parameter is checked for null before anything is stored; for example, a null at
         // index 2 throws with the message naming [2].
         if (parameters != null && parameters.Count > 0)
         {
            for (int i = 0; i < parameters.Count; i++)
            {
               if (parameters[i] == null)
               {
                  throw new ArgumentNullException("parameters", string.Format("The index [{0}] is null", i));
               }
            }

            m_UniqueIdProviderParameters = new IUniqueIdProvider[parameters.Count];
            m_Parameters = new object[parameters.Count];

            for (int i = 0; i < parameters.Count; i++)
            {
               m_UniqueIdProviderParameters[i] = parameters[i] as IUniqueIdProvider;
               if (dynamicParams)
               {
                  m_Parameters[i] = parameters[i]; //if the parameters are dynamic, do not evaluate them now
               }
               else
               {
                  var multilangValue = parameters[i] as ConventionalMultilingual;
                  if (multilangValue != null)
                  {
                     m_Parameters[i] = parameters[i];

                     if (multilangValue.ContinuousValueUpdate)
                     {
                        SetContinuousValueUpdate();
                     }
                  }
                  else
                  {

                     // This is a snapshot: later changes to the object do not show up in the text,
                     // unlike in the dynamic branch.
                     m_Parameters[i] = parameters[i].ToString();
                  }

               }
            }

            // Dynamic parameters can change between builds, so the value has to be rebuilt on
            // every call.
            if (dynamicParams)
            {
               SetContinuousValueUpdate();
            }
         }

         m_StringProvider = stringProvider;
      }

      /// <summary>
      /// Builds he value.
      /// </summary>
      /// <param name="builder">The builder.</param>
      /// <param name="culture">The culture.</param>
      protected override void BuildValue(StringBuilder builder, CultureInfo culture)
      {
         try
         {
            if (m_Parameters != null)
            {
               var evaluatedParamters = new object[m_Parameters.Length];
               for (var i = 0; i < m_Parameters.Length; i++)
               {
                  var multilangValue = m_Parameters[i] as MultilingualBase;
                  // Dynamic non-multilingual objects are converted to strings here, so each build
                  // uses their current state.
                  evaluatedParamters[i] = multilangValue != null ? multilangValue.ToString(culture) : m_Parameters[i].ToString();
               }

               // Format errors, such as a base string containing {1} with only one parameter, are
               // caught below and turned into a diagnostic text instead of propagating.
               builder.AppendFormat(m_StringProvider.BaseString, evaluatedParamters);
            }
            else
            {
               builder.Append(m_StringProvider.BaseString);
            }
         }
         catch (ArgumentException e)
         {
            InvalidateParams(builder, e);
         }
         catch (FormatException e)
         {
            InvalidateParams(builder, e);
         }
      }

      /// <summary>
      /// Builds the unique id.
      /// </summary>
      /// <param name="builder">The builder.</param>
      protected internal override void BuildUniqueId(StringBuilder builder)
      {
         BuildBaseUniqueId(builder);
         AppendParamsToUniqueId(builder);
      }

      /// <summary>
      /// Builds the base unique id.
      /// </summary>
      /// <param name="builder">The builder.</param>
      private void BuildBaseUniqueId(StringBuilder builder)
      {
         m_StringProvider.BuildUniqueId(builder);
      }

      /// <summary>
      /// Appends the params to unique id.
      /// </summary>
      /// <param name="builder">The builder.</param>
      private void AppendParamsToUniqueId(StringBuilder builder)
      {
         if (m_UniqueIdProviderParameters != null)
         {
            foreach (var uniqueIdProvider in m_UniqueIdProviderParameters)
            {
               //don't append, when param wasnt set yet.
               if (uniqueIdProvider != null)
               {
                  builder.Append(':');
                  builder.Append(uniqueIdProvider.UniqueId);
               }
            }
         }
      }

      /// <summary>
      /// Invalidates the params.
      /// </summary>
      /// <param name="builder">The builder.</param>
      /// <param name="e">The <see cref="System.Exception"/> instance containing the event data.</param>
      private void InvalidateParams(StringBuilder builder, Exception e)
      {
         // Invalidates the provider, then appends a diagnostic with the base string and the
         // exception message in place of the formatted value.
         m_StringProvider.Invalidate();
         builder.AppendFormat("Parameter count mismatch for fixed MultiLanguageString ({0}, err={1})", m_StringProvider.BaseString, e.Message);
      }

      protected internal override bool TryUpdateBaseString(CultureInfo culture, out string errorMessage)
      {
         // Delegates to the provider only; the parameters are not updated here.
         return m_StringProvider.TryUpdateString(culture, out errorMessage);
      }

      internal MultilingualStringProvider StringProvider
      {
         get { return m_StringProvider; }
      }

      public bool IsValid
      {
         get
         {
            return m_StringProvider.IsValid;
         }
      }
   }
}
