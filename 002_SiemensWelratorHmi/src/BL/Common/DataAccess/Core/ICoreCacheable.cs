namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    /// <summary>
    /// A business logic cache of a value stored in a host object.
    /// </summary>
    /// <typeparam name="T">The type of the stored value.</typeparam>
    public interface ICoreCacheable<T>
    {
        /// <summary>
        /// Tells the cache that the stored value was replaced by <paramref name="newValue"/>.
        /// </summary>
        void Invalidate(T newValue);

        /// <summary>
        /// Rebuilds the cache from the stored value.
        /// </summary>
        void Restore();
    }
}
