/*
 * Reads one string from a resource table named by assembly and type name. It hands the assembly
 * lookup, the names and the URI base to a strategy object. The ResourceManager is created only on
 * the first read that finds the assembly. The strategy is serialized but the manager is not, so a
 * deserialized instance looks the assembly up again.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;
using Siemens.Automation.Basics.Resources;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A string of a string table named by assembly and type name; the assembly is found and loaded
   /// only when the string is first read.
   /// </summary>
   [Serializable]
   internal sealed class LazyResourceBased : MultilingualStringProvider
   {
      private readonly LazyResourceBasedStrategyBase m_Strategy;

      /// <summary>
      /// Null until the first successful assembly lookup, and again after deserialization.
      /// </summary>
      [NonSerialized]
      private ResourceManager m_ResourceManager;

      public LazyResourceBased(string resourceId, string assemblyName, string typeName, bool throwOnError)
         : this(new ResolvedLazyResourceBasedStrategy(new ResourceIdentifier(assemblyName, typeName, resourceId), throwOnError), throwOnError)
      {
      }

      private LazyResourceBased(LazyResourceBasedStrategyBase strategy, bool throwOnError)
         : base(throwOnError)
      {
         m_Strategy = strategy;
      }

      // Serialization constructor.
      private LazyResourceBased(SerializationInfo info, StreamingContext context)
         : this((LazyResourceBasedStrategyBase)info.GetValue("Strategy", typeof(LazyResourceBasedStrategyBase)), info.GetBoolean(ThrowOnErrorValueName))
      {
      }

      protected override bool TryGetString(CultureInfo culture, out string value, out string errorMessage)
      {
         if (m_ResourceManager == null)
         {
            Assembly assembly = m_Strategy.GetAssembly();
            // The manager stays null here, so every later read tries to find the assembly again;
            // with ThrowOnError set, the base class turns this false into an exception.
            if (assembly == null)
            {
               value = null;
               errorMessage = string.Format(CultureInfo.InvariantCulture, "Assembly '{0}' of resource '{1}' not found",
                                            m_Strategy.GetAssemblyName(), m_Strategy.GetResourceId());
               return false;
            }
            m_ResourceManager = new ResourceManager(m_Strategy.GetTypeName(), assembly);
         }
         return ResourceLookup.TryGetString(m_ResourceManager, m_Strategy.GetResourceId(), m_Strategy.GetTypeName(), culture, out value, out errorMessage);
      }

      public override void BuildUniqueId(StringBuilder builder)
      {
         // The id leaves out the assembly, e.g. "A.B/Title" for type A.B and id Title.
         builder.Append(m_Strategy.GetTypeName()).Append('/').Append(m_Strategy.GetResourceId());
      }

      protected internal override string GetUriBase()
      {
         return m_Strategy.GetUriBase();
      }

      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // Stored as an object, so the strategy's own serialization decides what is written.
         info.AddValue("Strategy", m_Strategy);
         info.AddValue(ThrowOnErrorValueName, ThrowOnError);
      }
   }
}
