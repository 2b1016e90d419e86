using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Helpers for the paged collections.
    /// </summary>
    internal static class PECollectionsHelper
    {
        /// <summary>
        /// Gets the number of bytes that one element of the value type <paramref name="type"/>
        /// takes in an array (the IL <c>sizeof</c> of the type).
        /// </summary>
        /// <param name="type">A value type.</param>
        /// <returns>The size in bytes, at least 1.</returns>
        internal static int SizeOf(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            lock (s_Sizes)
            {
                int size;
                if (!s_Sizes.TryGetValue(type, out size))
                {
                    var method = new DynamicMethod("SizeOf", typeof(int), Type.EmptyTypes, typeof(PECollectionsHelper).Module, true);
                    var il = method.GetILGenerator();
                    il.Emit(OpCodes.Sizeof, type);
                    il.Emit(OpCodes.Ret);
                    size = (int)method.Invoke(null, null);
                    s_Sizes.Add(type, size);
                }
                return size;
            }
        }

        private static readonly Dictionary<Type, int> s_Sizes = new Dictionary<Type, int>();
    }
}
