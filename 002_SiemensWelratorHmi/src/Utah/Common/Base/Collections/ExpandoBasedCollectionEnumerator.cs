using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;
using Siemens.Automation.ObjectFrame;
using System.Linq;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Implements the enumerator for the hmi object collection.
    /// </summary>
    internal class ExpandoBasedCollectionEnumerator : IEnumerator<ICoreObject>
    {
        /// <summary>
        /// The collection to enumerate.
        /// </summary>
        private ExpandoBasedCollection m_Collection = null;
        /// <summary>
        /// Whether the enumerator is already disposed.
        /// </summary>
        private bool m_IsDisposed = false;
        /// <summary>
        /// The index of the current element within the collection.
        /// </summary>
        private int m_Index = 0;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="collection">The collection to enumerate.</param>
        public ExpandoBasedCollectionEnumerator(ExpandoBasedCollection collection)
        {
            // The enumerator does not copy the collection, so items added or removed while
            // enumerating shift what later indices return.
            m_Collection = collection;
            // Starts before the first element, so the first MoveNext lands on index 0 and Current
            // throws until then.
            m_Index = -1;
        }

        #region IDisposable Members

        /// <summary>
        /// See IDisposable.Dispose().
        /// </summary>
        void IDisposable.Dispose()
        {
            m_IsDisposed = true;
            // Dropping the reference lets the collection be collected even if the enumerator stays
            // alive; every later member call throws through CheckIsDisposed.
            m_Collection = null;
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        /// See IEnumerator.MoveNext().
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            CheckIsDisposed();

            // The index stops at Count instead of growing on every call, so repeated MoveNext
            // calls past the end keep returning false and cannot overflow.
            if (m_Index < ((ICollection)m_Collection).Count)
            {
                m_Index++;
            }

            // Count is read again, so a collection that shrank or grew since the last call is
            // measured as it is now.
            return (m_Index < ((ICollection)m_Collection).Count);
        }

        /// <summary>
        /// See IEnumerator.Reset().
        /// </summary>
        void IEnumerator.Reset()
        {
            CheckIsDisposed();
            m_Index = -1;
        }

        /// <summary>
        /// See IEnumerator<ICoreObject>.Current.
        /// </summary>
        ICoreObject IEnumerator<ICoreObject>.Current
        {
            get
            {
                CheckIsDisposed();

                // Covers both the state before the first MoveNext (-1) and the state after the end
                // (Count).
                if (0 > m_Index || m_Index >= ((ICollection)m_Collection).Count)
                {
                    throw new InvalidOperationException("Enumerator is not set to a valid element.");
                }

                return ((IList<ICoreObject>)m_Collection)[m_Index];
            }
        }

        /// <summary>
        /// See IEnumerator.Current.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return ((IEnumerator<ICoreObject>)this).Current;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks whether the enumerator is already disposed.
        /// </summary>
        private void CheckIsDisposed()
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("The enumerator is already disposed.");
            }
        }

        #endregion
    }
}
