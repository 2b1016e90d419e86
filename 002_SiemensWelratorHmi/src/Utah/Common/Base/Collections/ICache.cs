using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Dictionary of fixed size. <see cref="CacheBehavior"/> defines behavior on adding elements to cache if cache is full.
    /// </summary>
    /// <remarks>Elements will be removed from cache.</remarks>
    public interface ICache : IDictionary
    {
        /// <summary>
        /// Gets the capacity of the cache.
        /// </summary>
        int Capacity { get; }
        /// <summary>
        /// Gets or sets behavior on adding elements if cache is full.
        /// </summary>
        CacheBehavior Behavior { get; set; }
        /// <summary>
        /// Updates the key entry in the internal administration data structure.
        /// </summary>
        /// <remarks>Should be called on every access to an element of the cache.</remarks>
        /// <param name="key">Key of an element of the ICache implementation.</param>
        void Touch(object key);
        /// <summary>
        /// Reloads the value from its source into the cache.
        /// </summary>
        void RefreshValue(object key);
        /// <summary>
        /// Reads the value while bypassing the cache.
        /// </summary>
        object GetValueUncached(object key);
        /// <summary>
        /// Resets the staticics of the functions below.
        /// </summary>
        void Reset();
        /// <summary>
        /// Gets the statistics of the functions below.
        /// </summary>
        /// <returns>Current statistics.</returns>
        ICacheStatistics GetStatistics();
    }

    /// <summary>
    /// Statistics about system calls to get informations about time or memory consumption.
    /// </summary>
    public interface ICacheStatistics
    {
        /// <summary>
        /// Gets system calls to read and write content.
        /// </summary>
        int Reads { get; }
        /// <summary>
        /// Gets system calls to write and update content.
        /// </summary>
        int Writes { get; }
        /// <summary>
        /// Gets system calls to delete elements.
        /// </summary>
        int Deletes { get; }
        /// <summary>
        /// Gets system call where value has been found.
        /// </summary>
        int Hits { get; }
        /// <summary>
        /// Gets ratio Hits/(Reads+Writes).
        /// </summary>
        float HitRate { get; }
    }

}
