using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    /// <summary>
    /// Types known in advance, read from a list shipped with the installation.
    /// </summary>
    internal interface IKnownTypes
    {
        void Initialize(IKnownTypesReader reader);

        bool TryResolve(string typeName, out Type type);
    }
}
