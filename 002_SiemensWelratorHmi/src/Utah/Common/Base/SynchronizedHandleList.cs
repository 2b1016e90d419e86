using System;
using System.Collections;

using Siemens.Welrator.Hmi.Utah.Common.Base;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Wrapper for a handle list. It synchronizes the access on the list.
    /// </summary>
    internal class SynchronizedHandleList : IHmiObjectHandleList
    {
        /// <summary>
        /// All locking uses the source list's SyncRoot, so code that locks that object directly is
        /// serialized with this wrapper.
        /// </summary>
        private IHmiObjectHandleList            sourceList;

        //
        // constructor
        //
        internal SynchronizedHandleList(IHmiObjectHandleList sourceList)
        {
            this.sourceList = sourceList;
        }


        #region IHmiObjectHandleList Members

        public object Clone()
        {
            // The clone wraps a clone of the source list, so it locks on that copy's SyncRoot and
            // not on this one.
            return new SynchronizedHandleList(sourceList.Clone() as IHmiObjectHandleList);
        }

        public void Insert(int index, HmiObjectHandle value)
        {
            lock (sourceList.SyncRoot)
            {
                sourceList.Insert(index, value);
            }
        }

        public void Remove(HmiObjectHandle value)
        {
            lock (sourceList.SyncRoot)
            {
                sourceList.Remove(value);
            }
        }

        public bool Contains(HmiObjectHandle value)
        {
            lock (sourceList.SyncRoot)
            {
                return sourceList.Contains(value);
            }
        }

        public int IndexOf(HmiObjectHandle value)
        {
            lock (sourceList.SyncRoot)
            {
                return sourceList.IndexOf(value);
            }
        }

        public int Add(HmiObjectHandle value)
        {
            lock (sourceList.SyncRoot)
            {
                return sourceList.Add(value);
            }
        }

        public void AddRange(IHmiObjectHandleList coll)
        {
            lock (sourceList.SyncRoot)
            {
                // The lock covers only the target list; the added collection is read without
                // holding its own lock.
                sourceList.AddRange(coll);
            }
        }

        public void AddRange(HmiObjectHandle[] handles)
        {
            lock (sourceList.SyncRoot)
            {
                sourceList.AddRange(handles);
            }
        }

        /// <summary>
        /// Converts the list to an array of <see cref="HmiObjectHandle"/> objects.
        /// </summary>
        /// <returns>An array of  <see cref="HmiObjectHandle"/> objects.</returns>
        public HmiObjectHandle[] ToArray()
        {
            lock (sourceList.SyncRoot)
            {
                return sourceList.ToArray();
            }
        }

        public HmiObjectHandle this[int index]
        {
            get
            {
                lock (sourceList.SyncRoot)
                {
                    return sourceList[index];
                }
            }
            set
            {
                lock (sourceList.SyncRoot)
                {
                    sourceList[index] = value;
                }
            }
        }

        /// <summary>
        /// Gets whether the size of this list is fixed. 
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                lock (sourceList.SyncRoot)
                {
                    return sourceList.IsFixedSize;
                }
            }
        }

        /// <summary>
        /// Gets whether the container is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                lock (sourceList.SyncRoot)
                {
                    return sourceList.IsReadOnly;
                }
            }
        }

        #endregion

        #region IList Members

        object IList.this[int index]
        {
            get
            {
                lock (sourceList.SyncRoot)
                {
                    return sourceList[index];
                }
            }

            set
            {
                lock (sourceList.SyncRoot)
                {
                    ((IList)sourceList)[index] = value;
                }
            }
        }

        int IList.Add(object o)
        {
            lock (sourceList.SyncRoot)
            {
                return ((IList)sourceList).Add(o);
            }
        }

        /// <summary>
        /// Removes all entries from the list.
        /// </summary>
        public void Clear()
        {
            lock (sourceList.SyncRoot)
            {
                sourceList.Clear();
            }
        }

        /// <summary>
        /// Inserts an object into the list at the specified position.
        /// </summary>
        void IList.Insert(int index, object o)
        {
            lock (sourceList.SyncRoot)
            {
                ((IList)sourceList).Insert(index, o);
            }
        }

        void IList.Remove(object o)
        {
            lock (sourceList.SyncRoot)
            {
                ((IList)sourceList).Remove(o);
            }
        }


        public void RemoveAt(int index)
        {
            lock (sourceList.SyncRoot)
            {
                sourceList.RemoveAt(index);
            }
        }

        bool IList.Contains(object o)
        {
            lock (sourceList.SyncRoot)
            {
                return ((IList)sourceList).Contains(o);
            }
        }

        int IList.IndexOf(object o)
        {
            lock (sourceList.SyncRoot)
            {
                return ((IList)sourceList).IndexOf(o);
            }
        }

        #endregion

        #region ICollection Members

        public virtual int Count
        {
            get
            {
                lock (sourceList.SyncRoot)
                {
                    return sourceList.Count;
                }
            }
        }

        /// <summary>
        /// Gets whether access to the list is synchronized. The return value of this method is always <see langword="true"/>.
        /// Every thread can write or read the element at the same time, but each thread must have its own enumerator.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                // Always true because each call locks, but sequences such as Count and then an
                // index read are not atomic together.
                return true;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the list.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return sourceList.SyncRoot;
            }
        }

        public void CopyTo(Array array, int index)
        {
            lock (sourceList.SyncRoot)
            {
                sourceList.CopyTo(array, index);
            }
        }
        #endregion

        #region IEnumerable Members


        /// <summary>
        /// Gets an enumerator that iterates through all entries in the list.
        /// </summary>
        /// <returns>An enumerator that can iterate through the list.</returns>
        public IEnumerator GetEnumerator()
        {
            lock (sourceList.SyncRoot)
            {
                // Only fetching the enumerator is locked. Walking it afterwards runs without the
                // lock.
                return sourceList.GetEnumerator();
            }
        }

        #endregion
    }
}
