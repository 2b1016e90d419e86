/*
 * Answers whether a type name appears in the known-types table read once through Initialize. When
 * the table gives an assembly, the type is loaded through the shared assembly cache.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    internal class KnownTypes : IKnownTypes
    {
        private readonly IAssemblyCache s_AssemblyCache;
        private KnownTypesDictionary m_knownTypes;

        internal KnownTypes(IAssemblyCache assemblyCache)
        {
            s_AssemblyCache = assemblyCache;

        }

        void IKnownTypes.Initialize(IKnownTypesReader reader)
        {
            // This must run before TryResolve, which dereferences m_knownTypes.
            m_knownTypes = reader.Read();
        }

        bool IKnownTypes.TryResolve(string typeName, out Type type)
        {
            string assemblyName;
            // A listed name with a null assembly returns true with a null type; unlisted names
            // return false.
            if (m_knownTypes.TryGetValue(typeName, out assemblyName))
            {
                if (assemblyName != null)
                {
                    type = s_AssemblyCache.LoadAssemblyAndType(typeName, assemblyName);
                    return true;
                }
                type = null;
                return true;
            }
            type = null;
            return false;
        }
    }

    internal class KnownTypesDictionary : System.Collections.Generic.Dictionary<string, string>
    {
    }
}
