using System;

namespace Siemens.Welrator.Hmi.BL.Common.DataAccess.Core
{
    /// <summary>
    /// A business logic object that stands for one element of a stored array.
    /// </summary>
    /// <typeparam name="T">The type of the stored element.</typeparam>
    public interface ICoreElementCacheable<T>
    {
        /// <summary>
        /// Gets the element value to store.
        /// </summary>
        T CoreValue { get; }

        /// <summary>
        /// Raised when the element value changed and must be stored again.
        /// </summary>
        event EventHandler CoreValueChanged;
    }
}
