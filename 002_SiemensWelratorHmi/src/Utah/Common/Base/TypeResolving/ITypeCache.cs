using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    /// <summary>
    /// The cache of the type resolver: type names with the assemblies that hold them, and the types
    /// resolved from them.
    /// </summary>
    internal interface ITypeCache
    {
        void InitializeCache(IDictionary types);

        void RegisterType(string typeName, string assemblyName);

        void RegisterTypes(IDictionary types);

        bool TryResolve(string typeName, out Type type);

        void AddResolvedType(string typeName, Type type);

        string GetFullName(string typeName);

        void Save(ITypeResolverWriter writer);

        void Close();
    }
}
