/*
 * Maps a type to the interface ID that DLC load filters match on, which is the type's full name
 * including namespace and nesting.
 */
using System;
using System.Text;

namespace Siemens.Automation.Basics
{
    internal static class InterfaceIdProvider
    {
        public static string GetInterfaceId(Type type)
        {
            return WriteInterfaceId(new StringBuilder(), type).ToString();
        }

        private static StringBuilder WriteInterfaceId(StringBuilder interfaceIdBuilder, Type type)
        {
            return interfaceIdBuilder.Append(type.FullName);
        }
    }
}
