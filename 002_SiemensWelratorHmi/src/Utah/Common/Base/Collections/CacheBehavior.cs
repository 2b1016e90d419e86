namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Behavior on adding elements if cache is full.
    /// </summary>
    public enum CacheBehavior
    {
        /// <summary>
        /// Remove the oldest element in cache if cache is full.
        /// </summary>
        RemoveOldestElement,

        /// <summary>
        /// Remove the element which has been not used since the longest time in the cache if cache is full.
        /// </summary>
        RemoveLeastRecentUsedElement
    }
}
