using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Interns objects: equal objects handed to the indexer come back as one shared instance. The
    /// cache keeps at most the given number of instances and drops the least recently used one
    /// first. Safe for concurrent use.
    /// </summary>
    /// <typeparam name="T">The type of the objects.</typeparam>
    [PublicUse]
    public sealed class PEObjectCache<T> where T : class
    {
        /// <summary>
        /// Initializes an empty cache.
        /// </summary>
        /// <param name="capacity">The maximum number of instances kept.</param>
        public PEObjectCache(int capacity)
        {
            m_Cache = new PECache<T, T>(capacity);
        }

        /// <summary>
        /// Gets the cached instance that equals <paramref name="value"/>; if there is none,
        /// <paramref name="value"/> is cached and returned. Null is returned as is.
        /// </summary>
        public T this[T value]
        {
            get
            {
                if (value == null)
                {
                    return null;
                }

                lock (m_Cache)
                {
                    return m_Cache.TryCache(value, () => value);
                }
            }
        }

        private readonly PECache<T, T> m_Cache;
    }
}
