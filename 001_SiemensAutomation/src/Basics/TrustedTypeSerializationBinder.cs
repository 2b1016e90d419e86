using Siemens.Automation.ComponentContracts;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Siemens.Automation.Basics
{
   /// <summary>
   /// Class that generically allow to define a simple white list of types used for deserialization.
   /// This class will throw exceptions for unapproved types
   /// </summary>
   [PublicUse]
   public sealed class TrustedTypeSerializationBinder : SerializationBinder
   {
      private readonly Dictionary<string, Type> m_Whitelist = new Dictionary<string, Type>();

      /// <summary>
      /// Add a type to the whitelist
      /// </summary>
      /// <param name="type">Type to white list</param>
      public void Add(Type type)
      {
         if (type == null)
         {
            throw new System.ArgumentNullException("type");
         }
         m_Whitelist[NormalizeTypeName(type.AssemblyQualifiedName)] = type;
      }

      /// <summary>
      /// Called by the formatter for every type in the stream, including nested field types, so
      /// each of those must be whitelisted too or deserialization fails.
      /// </summary>
      public override Type BindToType(string assemblyName, string typeName)
      {
         // Rebuilt in the same "type, assembly" shape as AssemblyQualifiedName so both sides
         // normalize identically.
         string assemblyQualifiedName = typeName + ", " + assemblyName;
         string normalizedAssemblyQualifiedName = NormalizeTypeName(assemblyQualifiedName);

         Type type;
         if (!m_Whitelist.TryGetValue(normalizedAssemblyQualifiedName, out type))
         {
            throw new SerializationException("Invalid Type: " + assemblyQualifiedName);
         }

         return type;
      }

      /// <summary>
      /// Type names can differ in the spaces between ',' so we need to normalize those spaces
      /// </summary>
      /// <param name="assemblyQualifiedName">Assembly qualified type name to normalize</param>
      /// <returns>Normalized name</returns>
      private string NormalizeTypeName(string assemblyQualifiedName)
      {
         // Keeps only the type name and the simple assembly name; version, culture and public key
         // token are dropped, so any version of a whitelisted assembly matches. Commas inside
         // generic argument brackets are not treated as separators.
         var parts = new List<string>();
         int depth = 0;
         int start = 0;
         for (int i = 0; i < assemblyQualifiedName.Length; i++)
         {
            char c = assemblyQualifiedName[i];
            if (c == '[')
            {
               depth++;
            }
            else if (c == ']')
            {
               depth--;
            }
            else if (c == ',' && depth == 0)
            {
               parts.Add(assemblyQualifiedName.Substring(start, i - start));
               start = i + 1;
            }
         }
         parts.Add(assemblyQualifiedName.Substring(start));
         if (parts.Count >= 2)
         {
            // Generic arguments carry their own assembly details; those are dropped as well.
            string typeName = Regex.Replace(parts[0], @",\s*(Version|Culture|PublicKeyToken)=[^,\]]*", string.Empty);
            return typeName.Trim() + ", " + parts[1].Trim();
         }
         return assemblyQualifiedName;
      }
   }
}
