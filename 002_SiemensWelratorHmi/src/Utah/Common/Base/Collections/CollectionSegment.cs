/*
 * Abstract base for one segment of a HierarchicalCoreCollectionWrapper. Subclasses supply the
 * element operations and the length. The base holds the owning wrapper and a Next link, so
 * segments can form a singly linked chain. Dispose clears the parent reference and marks the
 * segment disposed, after which ParentCollection throws.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    public abstract class CollectionSegment : IDisposable
    {
        public abstract bool IsChildSegment { get; }
        public abstract System.Collections.IList AssociatedCollection { get; }
        public abstract int Length { get; }


        /// <summary>
        /// Required non-null by the constructor and set to null by Dispose.
        /// </summary>
        HierarchicalCoreCollectionWrapper m_ParentCollection;
        CollectionSegment m_Next;
        public abstract bool Contains(object value);
        public abstract int IndexOf(object value);
        public abstract void Insert(int index, object value);
        public abstract void RemoveAt(int index);
        public abstract object GetAt(int index);

        protected CollectionSegment(HierarchicalCoreCollectionWrapper parentCollection)
        {
            if (parentCollection == null)
            {
                throw new ArgumentNullException("parentCollection");
            }
            m_ParentCollection = parentCollection;
        }

        public HierarchicalCoreCollectionWrapper ParentCollection
        {
            get
            {
                // Throws here rather than returning the null that Dispose leaves behind.
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException("This instance has been disposed.");
                }

                return m_ParentCollection;
            }
        }

        /// <summary>
        /// Dispose does not clear this link, so a disposed segment stays reachable through the
        /// chain.
        /// </summary>
        public CollectionSegment Next
        {
            get { return m_Next; }
            set { m_Next = value; }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is false, no state is changed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_ParentCollection = null;
                this.m_IsDisposed = true;
            }
        }

        bool m_IsDisposed;
        public bool IsDisposed
        {
            get { return m_IsDisposed; }
        }
    }
}
