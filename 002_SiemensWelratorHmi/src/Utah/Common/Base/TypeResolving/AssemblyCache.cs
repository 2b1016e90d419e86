/*
 * Loads assemblies by name and keeps each successfully loaded one in a per-instance dictionary, so
 * a repeated name reuses the Assembly without another Assembly.Load. Type lookups go through this
 * cache when an assembly name is given; otherwise they scan the assemblies already loaded in the
 * current AppDomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    internal class AssemblyCache : IAssemblyCache
    {
        private readonly Dictionary<string, Assembly> s_LoadedAssemblies;
        
        internal AssemblyCache()
        {
            s_LoadedAssemblies = new Dictionary<string, Assembly>();
        }

        // We use a return type, because we use it only to resolve one type.
        Type IAssemblyCache.LoadAssemblyAndType(string typeName, string assemblyName)
        {
            return PrivateLoadAssemblyAndType(typeName, assemblyName);
        }

        // We use a return type and TryPattern to be consistent with the other methods in the cache.
        bool IAssemblyCache.TryGetAssembly(string assemblyName, out Assembly assembly)
        {
            return TryPrivateGetAssembly(assemblyName, out assembly);
        }


        // Only called by BasicTypeResolver.
        bool IAssemblyCache.TryResolve(string assemblyName, string typeName, out Type type)
        {
            type = null;
            // With a name, this returns true even when the assembly cannot be loaded or lacks the
            // type, leaving type null. Only the name-less scan reports failure by returning false.
            if (!string.IsNullOrEmpty(assemblyName))
            {
                type = PrivateLoadAssemblyAndType(typeName, assemblyName);
                return true;
            }
            // The first assembly in AppDomain order that defines typeName wins.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    break;
                }
            }
            return (type != null);
        }

        private Type PrivateLoadAssemblyAndType(string typeName, string assemblyName)
        {
            Assembly assembly;
            if (TryPrivateGetAssembly(assemblyName, out assembly))
            {
                return assembly.GetType(typeName);
            }
            return null;
        }


        private bool TryPrivateGetAssembly(string assemblyName, out Assembly assembly)
        {
            
            // The key is the exact given string, so different spellings of one assembly name get
            // separate entries.
            if(s_LoadedAssemblies.TryGetValue(assemblyName, out assembly))
            {
                return true;
            }
            try
            {
                assembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException)
            {
                assembly = null;
                return false;
            }
            s_LoadedAssemblies[assemblyName] = assembly;
            return true;
        }
    }
}
