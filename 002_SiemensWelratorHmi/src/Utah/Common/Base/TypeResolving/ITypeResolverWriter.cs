using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    /// <summary>
    /// Writes the resolved types of the type resolver to its cache file.
    /// </summary>
    internal interface ITypeResolverWriter
    {
        void Write(IDictionary typeList);
    }
}
