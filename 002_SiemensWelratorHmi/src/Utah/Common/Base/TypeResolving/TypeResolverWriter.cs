/*
 * Persists the type cache's dictionary by passing it to the framework's TypeListWriter, together
 * with the file path fixed at construction.
 */
using System.Collections;
using Siemens.Automation.Basics.FileService;


namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    internal class TypeResolverWriter : ITypeResolverWriter
    {
        private readonly FilePath s_FilePath;

        internal TypeResolverWriter(FilePath filePath)
        {
            s_FilePath = filePath;
        }

        void ITypeResolverWriter.Write(IDictionary typeList)
        {
            Siemens.Welrator.Hmi.Utah.Framework.TypeListWriter.Write(s_FilePath, typeList);
        }
    }
}
