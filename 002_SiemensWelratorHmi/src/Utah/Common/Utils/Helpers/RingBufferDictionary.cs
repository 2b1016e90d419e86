using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    /// <summary>
    /// Dictionary class with ring buffer IN Behaviour
    /// </summary>
    public class RingBufferDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private Queue<TKey> m_insertedKeys = new Queue<TKey>();
        private int m_maximumDictionarySize = 50;

        /// <summary>
        /// Constructor that defines the maximum size of the dictionary.
        /// When the size is reached while inserting a new value the oldest
        /// item in the dictionary will be deleted in order to hold the
        /// maximum capacity automatically
        /// </summary>
        /// <param name="maximumCapacity">Maximum capacity of Buffer</param>
        public RingBufferDictionary(int maximumCapacity)
            : base(maximumCapacity)
        {
            // The constructor does not check this value; a limit of zero or less never triggers
            // removal.
            m_maximumDictionarySize = maximumCapacity;
        }

        /// <summary>
        /// This method returns the maximum size of the dictionary.
        /// You can also set this value if you want so. If you do so the remove
        /// functionality removes the oldest items on the next insert until the new maximum size is kept.
        /// </summary>
        public int MaximumDictionarySize
        {
            get
            {
                return m_maximumDictionarySize;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentException("Dictionary has to contain at least one item");
                }

                m_maximumDictionarySize = value;
            }
        }

        /// <summary>
        /// Line to add new Item in Dictionary
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            // Added before the eviction check, so a duplicate key throws and leaves the queue
            // unchanged.
            base.Add(key, value);

            // With a limit of 3, adding a fourth key removes the first, so there are never more
            // than 3 entries.
            while (m_maximumDictionarySize > 0 && m_insertedKeys.Count >= m_maximumDictionarySize)
            {
                // Keys removed through a Dictionary reference bypass Remove below and stay queued,
                // so a later eviction may target a key that is already gone.
                base.Remove(m_insertedKeys.Dequeue());
            }

            m_insertedKeys.Enqueue(key);
        }

        /// <summary>
        /// Removes the item from the dictionary and its key from the eviction queue.
        /// </summary>
        public new bool Remove(TKey key)
        {
            if (!base.Remove(key))
            {
                return false;
            }

            m_insertedKeys = new Queue<TKey>(m_insertedKeys.Where(k => !Comparer.Equals(k, key)));
            return true;
        }

        /// <summary>
        /// Line to Clear Item in the Dictionary
        /// </summary>
        public new void Clear()
        {
            // Both stores must be cleared together, or stale queued keys would cause early
            // evictions.
            base.Clear();
            m_insertedKeys.Clear();
        }
    }

    public abstract class DateTimeHelper
    {
        public static DateTime GetTimeBeforeNowAsUnspecified(TimeSpan differenceUntilNow)
        {

            // Computed in UTC and then converted, so the offset is taken across local clock
            // changes; the kind is cleared before the value is returned.
            return DateTime.SpecifyKind((DateTime.UtcNow - differenceUntilNow).ToLocalTime(), DateTimeKind.Unspecified);
        }

        public static DateTime GetTimeAfterNowAsUnspecified(TimeSpan differenceFromNow)
        {
            return DateTime.SpecifyKind((DateTime.UtcNow + differenceFromNow).ToLocalTime(), DateTimeKind.Unspecified);
        }

        public static DateTime CurrentTimeAsUnspecified
        {
            get
            {
                return GetTimeBeforeNowAsUnspecified(TimeSpan.Zero);

            }
        }

        protected DateTimeHelper()
        {
        }

        /// <summary> For TimeStamp with Date for CSV
        /// </summary>
        public static readonly DateTime s_DisplayDateTime = new DateTime(2000, 12, 31, 10, 59, 39);
    }
}
