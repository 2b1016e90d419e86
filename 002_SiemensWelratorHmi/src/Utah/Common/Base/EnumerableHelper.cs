/*
 * Lazily concatenates the given sequences in argument order into one sequence, skipping null
 * sequences.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public static class EnumerableHelper
    {
        /// <summary>
        /// Merges enumerables into a new one
        /// </summary>
        /// <typeparam name="T">Enumeration item type</typeparam>
        /// <param name="enumerables">Enumeration to merge</param>
        public static IEnumerable<T> MergeEnumerables<T>(params IEnumerable<T>[] enumerables)
        {
            // A null params array, as from passing a null array or a lone null literal, yields an
            // empty sequence instead of throwing.
            if (enumerables == null)
            {
                yield break;
            }
            foreach (var enumerable in enumerables)
            {
                // Null entries are skipped, so (a, null, b) yields a's items then b's.
                if (enumerable != null)
                {
                    foreach (var v in enumerable)
                    {
                        // Sources are read only when the result is iterated, and read again on
                        // each new iteration.
                        yield return v;
                    }
                }
            }
        }
    }
}
