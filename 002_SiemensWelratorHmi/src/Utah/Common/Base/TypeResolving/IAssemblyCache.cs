using System;
using System.Reflection;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    /// <summary>
    /// The assemblies the type resolver has loaded.
    /// </summary>
    internal interface IAssemblyCache
    {
        bool TryGetAssembly(string assemblyName, out Assembly assembly);

        bool TryResolve(string assemblyName, string typeName, out Type type);

        Type LoadAssemblyAndType(string typeName, string assemblyName);
    }
}
