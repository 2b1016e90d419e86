/*
 * Maps full type names to their resolution state and resolves them lazily. A null value means the
 * name is known but has no assembly, a string is an assembly name not yet loaded, and a Type is
 * the finished result. Names beginning with "." are prefixed with the default namespace and
 * interned before each lookup or store. Entries come from InitializeCache, which does not mark a
 * change, or from RegisterType, RegisterTypes and AddResolvedType, which do. Save hands the whole
 * dictionary to the writer only when a marked change happened since the last save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;


namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    internal class TypeCache : ITypeCache
    {
        private readonly InternStringDictionary s_InternStrings;
        /// <summary>
        /// The literal "not found" is turned into null by NormalizeAssemblyName before an entry is
        /// added or replaced.
        /// </summary>
        private readonly Dictionary<string, object> s_ResolvedTypes; // <string, Type or string>
        private readonly string s_DefaultNamespace;
        private readonly IAssemblyCache s_AssemblyCache;
        private bool m_resolvedTypesHaveChanged;

        internal TypeCache(string defaultNamespace, IAssemblyCache assemblyCache)
        {
            s_InternStrings = new InternStringDictionary();
            s_ResolvedTypes = new Dictionary<string, object>();
            // Example: "Siemens.Hmi." and "Siemens.Hmi" both become "Siemens.Hmi", so ".Screen"
            // expands to "Siemens.Hmi.Screen" with a single dot. defaultNamespace must not be
            // null.
            if (defaultNamespace.EndsWith("."))
            {
                s_DefaultNamespace = defaultNamespace.Substring(0, defaultNamespace.Length - 1);
            }
            else
            {
                s_DefaultNamespace = defaultNamespace;
            }
            s_AssemblyCache = assemblyCache;
            m_resolvedTypesHaveChanged = false;
        }

        // TypeResolver
        bool ITypeCache.TryResolve(string typeName, out Type type)
        {
            type = null;
            typeName = PrivateGetFullName(typeName);
            object typeOrAssemblyName;
            if (!s_ResolvedTypes.TryGetValue(typeName, out typeOrAssemblyName))
            {
                return false;
            }
            // A known but unresolvable name returns true with type null. False is returned only
            // for names absent from the table.
            if (typeOrAssemblyName == null)
            {
                return true;
            }
            type = typeOrAssemblyName as Type;
            if (type != null)
            {
                return true;
            }
            string assemblyName = typeOrAssemblyName as string;
            // The first lookup of a pending entry loads the assembly and replaces the string with
            // the result, even a null one, so later calls skip the load. This replacement does not
            // set the changed flag.
            type = s_AssemblyCache.LoadAssemblyAndType(typeName, assemblyName);
            ReplaceAssemblyNameWithResolvedType(typeName, type);
            return true;
        }

        void ITypeCache.RegisterType(string typeName, string assemblyName)
        {
            typeName = PrivateGetFullName(typeName);
            object resolvedTypeOrAssemblyName;
            if (s_ResolvedTypes.TryGetValue(typeName, out resolvedTypeOrAssemblyName))
            {
                // An entry already holding a Type or a real assembly name is kept. Only null or
                // "not found" entries are overwritten with the new assembly name.
                if (IsValidType(resolvedTypeOrAssemblyName))
                {
                    return;
                }
                ReplaceResolvedType(typeName, assemblyName);
            }
            else
            {
                PrivateAddResolvedType(typeName, assemblyName, true);
            }
        }

        void ITypeCache.RegisterTypes(IDictionary types)
        {
            PrivateRegisterTypes(types, true);
        }
        void ITypeCache.InitializeCache(IDictionary types)
        {
            PrivateRegisterTypes(types, false);
        }

        // TypeRegistry
        string ITypeCache.GetFullName(string typeName)
        {
            return PrivateGetFullName(typeName);
        }
        void ITypeCache.Save(ITypeResolverWriter writer)
        {
            PrivateSave(writer);
        }
        void ITypeCache.Close()
        {
            s_InternStrings.Clear();
        }

        // Used for Plugins.
        void ITypeCache.AddResolvedType(string typeName, Type type)
        {
            // Unlike RegisterType, this overwrites any existing entry, including an already
            // resolved Type, and marks the cache as changed.
            ReplaceResolvedType(PrivateGetFullName(typeName), type, true);
        }

        private void ReplaceResolvedType(string typeName, object typeOrAssemblyName, bool markAsChanged=true)
        {
            typeOrAssemblyName = NormalizeAssemblyName(typeOrAssemblyName);
            s_ResolvedTypes[typeName] = typeOrAssemblyName;
            if (markAsChanged)
            {
                m_resolvedTypesHaveChanged = true;
            }
        }

        private void PrivateAddResolvedType(string typeName, object typeOrAssemblyName, bool markAsChanged=true)
        {
            typeOrAssemblyName = NormalizeAssemblyName(typeOrAssemblyName);
            typeName = PrivateGetFullName(typeName);
            // Dictionary.Add throws on an existing key; both callers check with TryGetValue before
            // calling this.
            s_ResolvedTypes.Add(typeName, typeOrAssemblyName);
            if (markAsChanged)
            {
                m_resolvedTypesHaveChanged = true;
            }
        }

        private object NormalizeAssemblyName(object typeOrAssemblyName)
        {
            if (typeOrAssemblyName is string && string.CompareOrdinal((string)typeOrAssemblyName, "not found") == 0)
            {
                typeOrAssemblyName = null;
            }
            return typeOrAssemblyName;
        }

        private void ReplaceAssemblyNameWithResolvedType(string typeName, Type type)
        {
            s_ResolvedTypes[typeName] = type;
        }


        private bool IsValidType(object typeOrAssemblyName)
        {
            if (typeOrAssemblyName == null)
            {
                return false;
            }
            if (typeOrAssemblyName is Type)
            {
                return true;
            }
            // A string entry counts as valid unless it is "not found".
            return (string.CompareOrdinal((string)typeOrAssemblyName, "not found") != 0);
        }

        // Reduces the amount of memory used for the names of branch object types.
        // Can not be parallelized (s_InternStrings) (called on optimization of ippConfig files)
        private string PrivateGetFullName(string typeName)
        {
            if (typeName == null)
            {
                return null;
            }
            if (typeName.StartsWith("."))
            {
                typeName = s_DefaultNamespace + typeName;
            }
            return s_InternStrings.InternString(typeName);
        }


        private void PrivateSave(ITypeResolverWriter writer)
        {
            // Example: after InitializeCache alone, Save writes nothing. After RegisterType with a
            // new name, the next Save writes everything, and a second Save writes nothing.
            if (m_resolvedTypesHaveChanged)
            {
                writer.Write(s_ResolvedTypes);
                m_resolvedTypesHaveChanged = false;
            }
        }

        private void PrivateRegisterTypes(IDictionary types, bool markAsChanged)
        {
            // A null dictionary is ignored. Keys must be strings, or the foreach cast throws
            // InvalidCastException.
            if (types == null)
            {
                return;
            }
            foreach (string typeName in types.Keys)
            {
                string fullName = PrivateGetFullName(typeName);
                object resolvedTypeOrAssemblyName;
                if (s_ResolvedTypes.TryGetValue(fullName, out resolvedTypeOrAssemblyName))
                {
                    if (!IsValidType(resolvedTypeOrAssemblyName))
                    {
                        // Each key follows the same keep-if-valid rule as RegisterType.
                        // markAsChanged decides whether Save will later write the result.
                        ReplaceResolvedType(fullName, types[typeName], markAsChanged);
                    }
                }
                else
                {
                    PrivateAddResolvedType(fullName, types[typeName], markAsChanged);
                }
            }
        }
    }
}
