using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Dictionary of the Basics collections. It behaves as <see cref="Dictionary{TKey,TValue}"/>:
    /// keys are unique under <see cref="Dictionary{TKey,TValue}.Comparer"/>, lookups are hashed.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys.</typeparam>
    /// <typeparam name="TValue">The type of the values.</typeparam>
    [Serializable]
    [DebuggerDisplay("PEDictionary(Count = {Count})")]
    [PublicUse]
    public class PEDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// Initializes an empty dictionary with the default comparer of <typeparamref name="TKey"/>.
        /// </summary>
        public PEDictionary()
        {
        }

        /// <summary>
        /// Initializes an empty dictionary that holds <paramref name="capacity"/> entries without
        /// growing.
        /// </summary>
        /// <param name="capacity">The number of entries to reserve room for.</param>
        public PEDictionary(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Initializes an empty dictionary with the given comparer and reserved room.
        /// </summary>
        /// <param name="capacity">The number of entries to reserve room for.</param>
        /// <param name="comparer">The key comparer, or null for the default comparer.</param>
        public PEDictionary(int capacity, IEqualityComparer<TKey> comparer)
            : base(capacity, comparer)
        {
        }

        /// <summary>
        /// Restores a serialized dictionary.
        /// </summary>
        protected PEDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
