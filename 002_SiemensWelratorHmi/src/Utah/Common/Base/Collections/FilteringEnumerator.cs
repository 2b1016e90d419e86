using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// An <see cref="IEnumerator&lt;T&gt;"/> using a callback to filter another enumerator.
    /// </summary>
    /// <typeparam name="T">
    /// Type of items to be filtered.
    /// </typeparam>
    /// <remarks>
    /// <para>
    /// Instances of this class are created with another enumerator to wrap and
    /// a filter callback. Each time <see cref="IEnumerator.MoveNext"/> is called
    /// the next value from the other enumerator is fetched. The filter callback is
    /// invoked for the next value to determined whether it should be included in
    /// the result as <see cref="Current"/> for this instance. If the filter callback
    /// returns <c>false</c> the next value from the other enumerator is fetched and
    /// the filter callback is invoked again and so on until the filter callback
    /// returns <c>true</c> or the other enumerator has no more data.
    /// </para>
    /// <para>
    /// See also: <see cref="IEnumerator&lt;T&gt;"/>, <see cref="IEnumerator"/> and
    /// <seealso cref="System.IDisposable"/>.
    /// </para>
    /// </remarks>
    public class FilteringEnumerator<T> : IEnumerator<T>, IDisposable, IEnumerator
    {
        /// <summary>
        /// The enumerator to be filtered.
        /// </summary>
        private IEnumerator m_BaseEnumerator = null;

        /// <summary>
        /// Callback to filter the items of <see cref="m_BaseEnumerator"/>.
        /// </summary>
        private FilterCallback<T> m_FilterCallback = null;

        /// <summary>
        /// Whether the enumerator is disposed.
        /// </summary>
        private bool m_IsDisposed = false;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="baseEnumerator">
        /// The enumerator to be filtered.
        /// </param>
        /// <param name="filterCallback">
        /// Callback to filter the items of the enumerator.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="baseEnumerator"/> or <paramref name="filterCallback"/>
        /// is <c>null</c>.
        /// </exception>
        public FilteringEnumerator(IEnumerator baseEnumerator, FilterCallback<T> filterCallback)
        {
            // Both arguments are checked up front because MoveNext calls them without null checks.
            if (baseEnumerator == null)
            {
                throw new ArgumentNullException("baseEnumerator");
            }

            if (filterCallback == null)
            {
                throw new ArgumentNullException("filterCallback");
            }

            m_BaseEnumerator = baseEnumerator;
            m_FilterCallback = filterCallback;
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose the enumerator.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The class has no finalizer; this call only matters to a derived type that adds one.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Actual disposal.
        /// </summary>
        /// <param name="disposing">
        /// If <c>true</c> the underlying data will be freed else only the state
        /// of this instance will be cleared.
        /// </param>
        private void Dispose(bool disposing)
        {
            // With disposing false nothing is cleared, which goes beyond the documented behaviour,
            // but this overload is only ever called with true.
            if (disposing)
            {
                m_IsDisposed = true;
                // The wrapped enumerator is dropped but not disposed; its owner stays responsible
                // for it.
                m_BaseEnumerator = null;
                m_FilterCallback = null;
            }
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// See <see cref="IEnumerator.MoveNext"/>.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            CheckIsDisposed();

            // move that long to the next item until the filter callback returns true,
            // which means that the current item of the underlying enumerator is
            // acceptable for this enumerator
            while (m_BaseEnumerator.MoveNext())
            {
                // The cast runs before the filter, so an item of another type throws
                // InvalidCastException and ends the enumeration. The callback sees every base item
                // until it accepts one.
                if (m_FilterCallback((T)m_BaseEnumerator.Current))
                {
                    return true;
                }
            }

            // Once the base enumerator is used up this returns false. A later call asks the base
            // enumerator again, so whether it stays false depends on that enumerator.
            return false;
        }

        /// <summary>
        /// See <see cref="IEnumerator.Reset"/>.
        /// </summary>
        void IEnumerator.Reset()
        {
            CheckIsDisposed();
            // Only the base enumerator is reset; this class has no position of its own, so
            // filtering simply starts again from the base's first item.
            m_BaseEnumerator.Reset();
        }

        /// <summary>
        /// See <see cref="IEnumerator&lt;T&gt;.Current"/>.
        /// </summary>
        T IEnumerator<T>.Current
        {
            get
            {
                CheckIsDisposed();

                // Current is not checked again by the filter; before the first MoveNext or after
                // the last, behaviour is whatever the base enumerator does.
                return (T)m_BaseEnumerator.Current;
            }
        }

        /// <summary>
        /// See <see cref="IEnumerator.Current"/>.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return ((IEnumerator<T>)this).Current;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Throw an exception if the enumerator is disposed.
        /// </summary>
        private void CheckIsDisposed()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("The FilteringEnumerator is disposed.");
            }
        }

        #endregion
    }
}
