using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.Extensions
{
    /// <summary>
    /// Extension methods for sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs an action for each element of a sequence, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
