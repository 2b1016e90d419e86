using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Events;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// Implementation of an ICoreObjectCollection that is based on key-value pairs in the dictionary of
    /// an expando object (which is a dynamic, schema-less object that supports run-time setting of attributes).
    /// </summary>
    public class ExpandoBasedCollection :
                    ICoreObjectCollection,
                    IList<ICoreObject>,
                    ICoreObjectCollectionDelayedEvents
    {
        // string that has to be set as value in expandos for later detection that expando is in use as collection
        private const string c_Cookie = "$%$%";
        // separator between baseKey and index
        private const string c_Separator = ".";
        // format string for a key = baseKey + Separator + index
        private const string c_KeyFormatString = c_Cookie + c_Separator + "{0}" + c_Separator + "{1}";
        // expando we store the indexed key-value pairs in 
        private IGenericAttributeSet m_AttributeSet = null;
        // base key that is passed to c'tor
        private string m_BaseKey = null;
        // if we're already disposed; note that it may not be possible to access the m_AttributeSet object; in this case
        // this variable is usually not used because we're only called by supporting objects like XmlLookupFragment that were
        // already disposed before the expando was disposed.
        private bool m_IsDisposed = false;
        // number of calls to SuspendEnvets() minus number of calls to ResumeEvents()
        private int m_SuspendEventsCounter = 0;
        // dictionary that provides a multicaster for each event name as key
        private Dictionary<string, EventMulticaster> m_Multicasters = null;
        // are we attached to the delete event for objects within us?
        private bool m_IsAttachedToDeleteEvent = false;
        // are we attached to the changed event for the expando for our count?
        private bool m_AttachedToExternalChanges = false;

        /// <summary>
        /// String that is used internally to build the keys for all elements; it's also used at the beginning to all other
        /// attributes to indicate that they do not belong to any collection.
        /// <B> IMPORTANT: should not be included in internal XML attributes </B>
        /// </summary>
        public string BaseKey
        {
            // This is the base key given to the constructor. It sits between the cookie and the
            // index in every element key, and in front of ".Count" in the count key.
            get { return(m_BaseKey);  }
        }

        /// <summary>
        /// event that is raised when we are disposed; see IDisposable documentation
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// C'tor just stores the information in member variables.
        /// </summary>
        /// <param name="attributeSet">Expando we store the indexed key-value pairs in</param>
        /// <param name="baseKey">Base key string for the collection.</param>
        public ExpandoBasedCollection(IGenericAttributeSet attributeSet, string baseKey)
        {
            // Nothing is validated or read here. Entries already stored on the attribute set under
            // this base key become the list's content.
            m_AttributeSet = attributeSet;
            m_BaseKey = baseKey;
        }

        /// <summary>
        /// Extracts a basename from a key.
        /// </summary>
        /// <param name="name">the key to be processed.</param>
        /// <returns>the basename or null if the key (complete) isn't belonging to a collection</returns>
        public static string ExtractBaseName(string name)
        {
            // Generate exception for null;
            if (name == null)
            {
                // Null is rejected with an exception. A non-null name without two separators
                // returns null instead of throwing.
                throw new ArgumentNullException("name");
            }

            // Get index of first '.'
            int start = name.IndexOf(c_Separator);

            // Get index of last '.'
            int end = name.LastIndexOf(c_Separator);

            // Return null, if we got a problem.
            if ((0 > end) || (0 > start) || (start >= end))
            {
                // A name needs two different separator positions. With only one, as in
                // "Items.Count", start equals end and null is returned. For an element key ending
                // in ".Items.2", the text between the first and the last separator is returned,
                // here "Items". A base key that itself contains separators comes back whole,
                // because only the outermost separators are used.
                return (null);
            }
            else
            {
                // Adjust start just behind the first separator.
                start += c_Separator.Length;

                // Get substring.
                name = name.Substring(start, end - start);

                // Return basename.
                return (name);
            }
        }

        /// <summary>
        /// Signals that a new object was inserted in a collection. Note that this method gets called BEFORE the 
        /// object was inserted by our collection object. The way expando anchors do not (will not) support insertion
        /// at an arbitrary index makes it challenging for us to determine the insertion point correctly for anchored insertions.
        /// We determine the correct index by calculating it from where we get called from the expando object after it has
        /// completed processing the insertion. So basically we calculate how many insertions were already processed by the
        /// expando object at this point in time. Note, however, that this makes us only work correctly, if none is using
        /// the CoreObjectCollectionChangedEvent event from ICoreObjectCollection as long as the changed event is still
        /// waiting for processing somewhere in a delay queue. We consider this sort of use an undocumented and unsupported
        /// way for using a CoreObjectCollection. Our way of determining the correct index should work for all
        /// properly used cases.
        /// </summary>
        public void ObjectInserted(ICoreObject anchorObject, bool directionFlag, ICoreObject newObject)
        {
            // Default insert at end.
            int index = PrivateGetCount();

            // Did we have anchor object?
            if (null != anchorObject)
            {
                // Search for anchor object.
                index = PrivateIndexOf(anchorObject);

                // Check, if we found it; if not so assume that is was appended at end!
                if (0 > index)
                {
                    // An anchor that is not in the list is treated as an append at the current
                    // end, so the new object is never dropped. With entries A, B, C and anchor B,
                    // directionFlag true gives index 2 (A, B, new, C), and false gives index 1 (A,
                    // new, B, C).
                    index = PrivateGetCount();
                }
                // Check if we want to insert behind anchor.
                else if (directionFlag)
                {
                    // Insert behind anchor.
                    index++;
                }
            }

            // Now actually insert value at needed position.
            PrivateInsert(index, newObject);
        }

        #region IDisposable Implementation

        /// <summary>
        /// See IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Dispose ourselves.
            Dispose(true);

            // Tell GC to suppress destructor.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// See IDisposable.
        /// </summary>
        /// <param name="disposing">True if called by user.</param>
        protected virtual void Dispose(bool disposing)
        {
            // To do if object is alive.
            if ((disposing) && (!m_IsDisposed))
            {
                // Release the element and host subscriptions while the attribute set is still reachable.
                DetachFromDeleteEvent();
                DetachFromExternalChanges();
                m_Multicasters = null;

                // !!! Object got disposed !!!
                m_AttributeSet = null;
                // The flag makes later Dispose calls do nothing, so Disposed is raised at most
                // once.
                m_IsDisposed = true;

                // Anyone knowing that?
                if (null != this.Disposed)
                {
                    // Yes he does; so fire it.
                    this.Disposed(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region ICollection Implementation

        /// <summary>
        /// See ICoreObjectCollection.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Check if ready to serve.
            CheckIsDisposed();

            // Just create and return enumerator.
            return (new ExpandoBasedCollectionEnumerator(this));
        }

        /// <summary>
        /// See ICoreObjectCollection.
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerator<ICoreObject> System.Collections.Generic.IEnumerable<ICoreObject>.GetEnumerator()
        {
            // Check if ready to serve.
            CheckIsDisposed();

            // Just create and return enumerator.
            return (new ExpandoBasedCollectionEnumerator(this));
        }

        /// <summary>
        /// See ICollection.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        void ICollection.CopyTo(Array array, int index)
        {
            // Check that we are still alive.
            CheckIsDisposed();

            // Check for null.
            if (null == array)
            {
                // Print error message.
                throw new ArgumentNullException("array");
            }

            // Check for negative index.
            if (0 > index)
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Check rank.
            if (1 < array.Rank)
            {
                // Print error message.
                throw new ArgumentException("Only one-dimensional arrays are supported.");
            }

            // Now actually do the job.
            PrivateCopyTo(array, index);
        }

        /// <summary>
        /// Number of elements in the collection.
        /// </summary>
        int ICollection.Count
        {
            // Serve getter requests.
            get
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Delegate request.
                return (PrivateGetCount());
            }
        }

        /// <summary>
        /// Object to be used for locking the collection.
        /// </summary>
        object ICollection.SyncRoot
        {
            // Just provide the needed granularity for locking ourselves temporarily.
            // This is typically done like "lock (((ICollection) <objectName>).SyncRoot) { ... }".
            get
            {
                // Locking SyncRoot locks this instance. No member here takes that lock itself.
                return (this);
            }
        }

        /// <summary>
        /// Tells whether access to the collection is synchronized.
        /// </summary>
        bool ICollection.IsSynchronized
        {
            // No internal synchronization supported.
            get
            {
                // No member synchronizes access. Callers that share the list between threads have
                // to lock SyncRoot around every access, enumeration included.
                return (false);
            }
        }

        /// <summary>
        /// Removes one element from rescue collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool ICollection<ICoreObject>.Remove(ICoreObject item)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == item)
            {
                // Print error message.
                throw new ArgumentNullException("item");
            }

            // Now actually delete; we don't care of whether it was there or not; this is a
            // rescue list anyway and we are deleting it because it goes away.
            PrivateRemove(item);

            // Tell it is done.
            return (true);
        }

        /// <summary>
        /// Number of elements in the collection.
        /// </summary>
        int ICollection<ICoreObject>.Count
        {
            // Serve getter requests.
            get
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Delegate request.
                return (PrivateGetCount());
            }
        }

        /// <summary>
        /// Checks if the collection is read only.
        /// </summary>
        bool ICollection<ICoreObject>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds one element to rescue collection.
        /// </summary>
        /// <param name="item"></param>
        void ICollection<ICoreObject>.Add(ICoreObject item)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == item)
            {
                // Print error message.
                throw new ArgumentNullException("item");
            }

            // Delegate request.
            PrivateAdd(item);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        void ICollection<ICoreObject>.Clear()
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Delegate request.
            PrivateClear();
        }

        /// <summary>
        /// Checks if the given element is contained within the collection.
        /// </summary>
        bool ICollection<ICoreObject>.Contains(ICoreObject item)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == item)
            {
                // Print error message.
                throw new ArgumentNullException("item");
            }

            // Delegate request.
            return (PrivateContains(item));
        }

        /// <summary>
        /// Copies the elements of the collection to an array.
        /// </summary>
        void ICollection<ICoreObject>.CopyTo(ICoreObject[] array, int arrayIndex)
        {
            // Check that we are still alive.
            CheckIsDisposed();

            // Check for null.
            if (null == array)
            {
                // Print error message.
                throw new ArgumentNullException("array");
            }

            // Check for negative index.
            if (0 > arrayIndex)
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            // Check rank.
            if (1 < array.Rank)
            {
                // Print error message.
                throw new ArgumentException("Only one-dimensional arrays are supported.");
            }

            // Now actually copy everything.
            PrivateCopyTo(array, arrayIndex);
        }

        #endregion

        #region IList Implementation

        /// <summary>
        /// Appends another element to the object collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int IList.Add(object value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            return (PrivateAdd(PrivateGetCoreObject(value)));
        }

        /// <summary>
        /// Checks if the given element is contained within the collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool IList.Contains(object value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Map object and delegate request.
            return (PrivateContains(PrivateGetCoreObject(value)));
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        void IList.Clear()
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Delegate request.
            PrivateClear();
        }

        /// <summary>
        /// Tells the index of an element in the collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int IList.IndexOf(object value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Map value and delegate request.
            return (PrivateIndexOf(PrivateGetCoreObject(value)));
        }

        /// <summary>
        /// Inserts an element to the list before a given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void IList.Insert(int index, object value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct range.
            if ((0 > index) || (index > PrivateGetCount()))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Map value and delegate request.
            PrivateInsert(index, PrivateGetCoreObject(value));
        }

        /// <summary>
        /// Removes a given element from the collection.
        /// </summary>
        /// <param name="value"></param>
        void IList.Remove(object value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Map value and delegate request.
            PrivateRemove(PrivateGetCoreObject(value));
        }

        /// <summary>
        /// Removes an element at a given index.
        /// </summary>
        /// <param name="index"></param>
        void IList.RemoveAt(int index)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct range.
            if ((0 > index) || (index >= PrivateGetCount()))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Delegate request.
            PrivateRemoveAt(index, null);
        }

        /// <summary>
        /// This property is used to access an element of the collection at a given index.
        /// </summary>
        object IList.this[int index]
        {
            // This can return null when the stored id does not parse or no longer resolves to an
            // instance.
            get
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Check for correct range.
                if ((0 > index) || (index >= PrivateGetCount()))
                {
                    // Print error message.
                    throw new ArgumentOutOfRangeException("index");
                }

                // Delegate request.
                return (PrivateGetAt(index));

            }
            // The slot is overwritten in place. The count and the positions of the other entries
            // stay the same.
            set
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Check for correct range.
                if ((0 > index) || (index >= PrivateGetCount()))
                {
                    // Print error message.
                    throw new ArgumentOutOfRangeException("index");
                }

                // Check for null.
                if (null == value)
                {
                    // Print error message.
                    throw new ArgumentNullException("value");
                }

                // Delegate request.
                PrivateSetAt(index, PrivateGetCoreObject(value));
            }
        }

        /// <summary>
        /// Checks if the underlying collection is read only.
        /// </summary>
        bool IList.IsReadOnly
        {
            // Return false.
            get
            {
                return (false);
            }
        }

        /// <summary>
        /// Checks if the underlying collection has fixed size.
        /// </summary>
        bool IList.IsFixedSize
        {
            // Return false.
            get
            {
                return (false);
            }
        }

        /// <summary>
        /// Inserts a given element into the collection at a given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        void IList<ICoreObject>.Insert(int index, ICoreObject item)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == item)
            {
                // Print error message.
                throw new ArgumentNullException("item");
            }

            // Check for correct index range.
            if ((0 > index) || (index > PrivateGetCount()))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Delegate request.
            PrivateInsert(index, item);
        }
 
        /// <summary>
        /// Removes an element from the list at a given index.
        /// </summary>
        /// <param name="index"></param>
        void IList<ICoreObject>.RemoveAt(int index)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct range.
            if ((0 > index) || (index >= PrivateGetCount()))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Delegate request.
            PrivateRemoveAt(index, null);
        }

        /// <summary>
        /// Property for accessing elements at a given index.
        /// </summary>
        ICoreObject IList<ICoreObject>.this[int index]
        {
            // Handle getter operations.
            get
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Check for correct range.
                if ((0 > index) || (index >= PrivateGetCount()))
                {
                    // Print error message.
                    throw new ArgumentOutOfRangeException("index");
                }

                // Delegate request.
                return (PrivateGetAt(index));

            }
            // Hanedle setter operations
            set
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Check for null.
                if (null == value)
                {
                    // Print error message.
                    throw new ArgumentNullException("value");
                }

                // Check for correct range.
                if ((0 > index) || (index >= PrivateGetCount()))
                {
                    // Print error message.
                    throw new ArgumentOutOfRangeException("index");
                }

                // Delegate request.
                PrivateSetAt(index, value);
            }
        }

        /// <summary>
        /// Gets the index of a given element; -1 if it is not contained.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        int IList<ICoreObject>.IndexOf(ICoreObject item)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == item)
            {
                // Print error message.
                throw new ArgumentNullException("item");
            }

            // Delegate request.
            return (PrivateIndexOf(item));
        }

        #endregion

        #region ICoreObjectCollection Implementation

        /// <summary>
        /// Property for accessing elements at a given index in type save manner.
        /// </summary>
        ICoreObject ICoreObjectCollection.this[int index]
        {
            // Handle getter operations.
            get
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Check for correct index range.
                if ((0 > index) || (index >= PrivateGetCount()))
                {
                    // Print error message.
                    throw new ArgumentOutOfRangeException("index");
                }

                // Delegate request.
                return (PrivateGetAt(index));
            }

            // Handle setter operations.
            set
            {
                // Check if we are already disposed...
                CheckIsDisposed();

                // Check for correct value.
                if ((0 > index) || (index >= ((ICollection) this).Count))
                {
                    // Print error message.
                    throw new ArgumentOutOfRangeException("index");
                }

                // Check for null.
                if (null == value)
                {
                    // Print error message.
                    throw new ArgumentNullException("value");
                }

                // Delegate request.
                PrivateSetAt(index, value);
            }
        }

        /// <summary>
        /// Adds another element to the object collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int ICoreObjectCollection.Add(ICoreObject value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            return (PrivateAdd(value));
        }

        /// <summary>
        /// Adds another element to the object collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int ICoreObjectCollection.Add(IAttributeSet value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            return (PrivateAdd(value.CoreObject));
        }

        /// <summary>
        /// Finds a specific object in the collection identified by its id.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        ICoreObject ICoreObjectCollection.Find(object key)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == key)
            {
                // Print error message.
                throw new ArgumentNullException("key");
            }

            // Delegate request.
            return (PrivateFind(key));
        }

        /// <summary>
        /// Gets elements at given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        ICoreObject ICoreObjectCollection.GetAt(int index)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct index range.
            if ((0 > index) || (index >= ((ICollection) this).Count))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Delegate request.
            return (PrivateGetAt(index));
        }

        /// <summary>
        /// Gets the id for the core object that is shown at given index; if the index is invalid
        /// an exception is raised.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        ObjectId ICoreObjectCollection.GetIdAt(int index)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct value.
            if ((0 > index) || (index >= ((ICollection) this).Count))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Delegate request.
            return (PrivateGetAt(index).Id);
        }
        
        /// <summary>
        /// Set a new core object as item at a certain position in the collection
        /// </summary> 
        /// <param name="index">index=1 -> value is the second item in the collection</param>
        /// <param name="value">new value for position index in the collection</param>
        void ICoreObjectCollection.Insert(int index, ICoreObject value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct index range.
            if ((0 > index) || (index > ((ICollection) this).Count))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            PrivateInsert(index, value);
        }

        /// <summary>
        /// Inserts an element to the list before a given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void ICoreObjectCollection.Insert(int index, IAttributeSet value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for correct index range.
            if ((0 > index) || (index > ((ICollection) this).Count))
            {
                // Print error message.
                throw new ArgumentOutOfRangeException("index");
            }

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            PrivateInsert(index, value.CoreObject);
        }

        /// <summary>
        /// Remove a specific item from the collection.
        /// </summary> 
        /// <param name="value">object to remove</param>								
        void ICoreObjectCollection.Remove(ICoreObject value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            PrivateRemove(value);
        }

        /// <summary>
        /// Removes a given element from the collection.
        /// </summary>
        /// <param name="value"></param>
        void ICoreObjectCollection.Remove(IAttributeSet value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            PrivateRemove(value.CoreObject);
        }

        /// <summary>
        /// Remove the item specified by the array from the collection
        /// </summary>
        /// <param name="objects">array of objects to remove</param>
        void ICoreObjectCollection.RemoveRange(object[] objects)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == objects)
            {
                // Print error message.
                throw new ArgumentNullException("objects");
            }

            // Delegate request.
            PrivateRemoveRange(objects);
        }

        /// <summary>
        /// Check if object is contained.
        /// </summary>
        bool ICoreObjectCollection.Contains(ICoreObject value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            return (PrivateContains(value));
        }

        /// <summary>
        /// Checks if an element is contained within the collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool ICoreObjectCollection.Contains(IAttributeSet value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            return (PrivateContains(value.CoreObject));
        }

        /// <summary>
        /// Check if objects with specific id is contained.
        /// </summary>
        bool ICoreObjectCollection.Contains(ObjectId id)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Delegate request.
            return (0 <= PrivateIndexOfId(id));
        }

        /// <summary>
        /// Get the index of a given object. 
        /// </summary>
        /// <returns>-1 if object not found else the index of the object.</returns>
        int ICoreObjectCollection.IndexOf(ICoreObject value)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Check for null.
            if (null == value)
            {
                // Print error message.
                throw new ArgumentNullException("value");
            }

            // Delegate request.
            return (PrivateIndexOf(value));
        }

        /// <summary>
        /// Get the index of a given object. 
        /// </summary>
        /// <returns>-1 if object not found else the index of the object.</returns>
        int ICoreObjectCollection.IndexOf(ObjectId id)
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Delegate request.
            return (PrivateIndexOfId(id));
        }

        /// <summary>
        /// Update the collection to reflect latest repository state.
        /// </summary>
        void ICoreObjectCollection.Refresh()
        {
        }

        /// <summary>
        /// Get a new collection filtered by <see cref="FilterCondition">filter condition</see>.
        /// </summary>
        /// <param name="filter"><see cref="FilterCondition">Filter </see> condition for filtering.</param>		
        /// <param name="flag">OR if underlying types are drawn by ORing the criteria. Ignored by some implementations.</param>
        /// <returns><see cref="ICoreObjectCollection">Collection</see>  of core objects.</returns>
        ICoreObjectCollection ICoreObjectCollection.GetFilteredCollection(FilterCondition filter, CollectionFlag flag)
        {
            // Filtered views are not offered. ToArray returns a copy that later list changes do
            // not affect.
            throw new NotSupportedException("GetFilteredCollection is not supported.");
        }

        /// <summary>
        /// Get a filtered/sorted collection.
        /// </summary> 
        /// <param name="filter"><see cref="FilterCondition">Filter </see> condition for filtering.</param>		
        /// <param name="sorter"><see cref="SortCondition">Sort </see> criteria.</param>
        /// <param name="flag">OR if underlying types are drawn by ORing the criteria. Ignored by some implementations.</param>
        /// <returns></returns>
        ICoreObjectCollection ICoreObjectCollection.GetFilteredCollection(FilterCondition filter, SortCondition sorter, CollectionFlag flag)
        {
            throw new NotSupportedException("GetFilteredCollection is not supported.");
        }

        /// <summary>
        /// Creates a snapshot of the object collection so that it could be iterated in a read-only
        /// manner without being afraid of collection changes due to external events.
        /// </summary>
        ICoreObjectCollection ICoreObjectCollection.GetSnapShot()
        {
            // No snapshot is offered either. ToArray gives a fixed copy of the current entries
            // instead.
            throw new NotSupportedException("GetSnapShot is not supported.");
        }

        /// <summary>
        /// Convert collection to array.
        /// </summary>
        ICoreObject[] ICoreObjectCollection.ToArray()
        {
            // Check if we are already disposed...
            CheckIsDisposed();

            // Create result array.
            ICoreObject[] result = new ICoreObject[((ICollection) this).Count];

            // Copy collection.
            PrivateCopyTo(result, 0);

            // Return result.
            return (result);
        }

        /// <summary>
        /// This is equivalent to the Find(id) method.
        /// </summary>
        ICoreObject ICoreObjectCollection.this[ObjectId id]
        {
            // The ObjectId is boxed and takes the same PrivateFind path as this[object key].
            get { return PrivateFind(id); }
        }

        /// <summary>
        /// This is equivalent to the Find(key) method.
        /// </summary>
        ICoreObject ICoreObjectCollection.this[object key]
        {
            get
            {
                // The key is mapped through PrivateGetCoreObject, which accepts an IAttributeSet,
                // an ICoreObject or an ObjectId. A resolved object that is not in the list yields
                // null.
                return PrivateFind(key);
            }
        }

        /// <summary>
        /// Defines the (current) page size of the collection. -1 == infinity
        /// </summary>
        int ICoreObjectCollection.PageSize
        {
            // Not supported.
            get
            {
                // The page size is always reported as 0.
                return 0;
            }
            // Any page size is accepted and has no effect.
            set
            {
                // Dont't worry; simply ignore.
            }
        }

        /// <summary>
        /// Defines the type of objects contained in this collection.
        /// </summary>
        IObjectTypeInfo ICoreObjectCollection.Type
        {
            // Entries can link objects of any type, so there is no single type to report.
            get { throw new NotSupportedException("ExpandoBasedCollection is not limited to a single object type."); }
        }

        /// <summary>
        /// Gets the underlying CorePersistence object.
        /// </summary>
        ICorePersistence ICoreObjectCollection.CorePersistence
        {
            // The persistence comes from the host object's CoreObject, not from the linked
            // objects.
            get { return m_AttributeSet.CoreObject.Persistence; }
        }

        /// <summary>
        /// A collection has a Filter condition associated with
        /// <See cref="FilterCondition"/>
        /// </summary>
        FilterCondition ICoreObjectCollection.Filter
        {
            get
            {
                throw new NotSupportedException("ExpandoBasedCollection does not support filtering and sorting.");
            }
        }

        /// <summary>
        /// A collection has a Sort condition associated with <see cref="SortCondition"/>.
        /// </summary>
        SortCondition ICoreObjectCollection.Sort
        {
            get
            {
                throw new NotSupportedException("ExpandoBasedCollection does not support filtering and sorting.");
            }
        }

        /// <summary>
        /// Attribute dictionaries are not supported.
        /// </summary>
        ICoreObjectDictionary ICoreObjectCollection.Dictionary
        {
            get { throw new NotSupportedException("ExpandoBasedCollection does not support attribute dictionaries."); }
        }

        /// <summary>
        /// Gets the ILoadParams for the collection. This can and probably will return null if used for nonsecure storages.
        /// </summary>
        ILoadParams ICoreObjectCollection.LoadParams
        {
            // There are never any load parameters.
            get { return null; }
            // Assigned load parameters are discarded.
            set { }
        }

        /// <summary>
        /// Gets / sets a flag to convert the collection into a read-only collection.
        /// </summary>
        bool ICoreObjectCollection.IsReadOnly
        {
            // The list is always writable.
            get { return false; }
            // Setting the flag has no effect, so the list cannot be locked through this property.
            set { }
        }

        /// <summary>
        /// Start suppressing all events. This will not be done internally within Core Object because
        /// it might not always be recommendable because of object lifetime issues if the suppressed events
        /// would be raised when we actually finish the suppress.
        /// A typical reason for calling this method could be an expensive resorting of a collection. If
        /// we can avoid the resorting by not switching the property machine while the events are suppressed,
        /// the SuspendEvents() and ResumeEvents() calls will have been cost effective. Note that it's recommended
        /// to use the Core Object Event Suppressed Zone for the typical use case described above.
        /// </summary>
        void ICoreObjectCollectionEvents.SuspendEvents()
        {
            // Increase suppress counter.
            m_SuspendEventsCounter++;
        }

        /// <summary>
        /// Resume firing events. This method must eventually be called after a corresponding <see cref="Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents.SuspendEvents"/>
        /// call was issued.
        /// </summary>
        void ICoreObjectCollectionEvents.ResumeEvents()
        {
            // Check to prevent underflow.
            if (0 < m_SuspendEventsCounter)
            {
                // Decrease suppress counter.
                m_SuspendEventsCounter--;
            }
        }

        /// <summary>
        /// CollectionChanged event. For use by this sender only. The event sender will call the event handler.
        /// All clients of this sender will have to remove the delegate of the receiver in the receiver's
        /// Deactivate method.
        /// The client has to connect to this event.
        /// </summary>
        event CollectionChangedEventHandler ICoreObjectCollectionEvents.CollectionChangedEvent
        {
            // Adding the first handler to either collection event attaches the element delete
            // handlers and the host's changed handler; see AddListener.
            add { this.AddListener("CollectionChangedEvent", value); }
            // Removing the last handler across both events detaches them again.
            remove { this.RemoveListener("CollectionChangedEvent", value); }
        }

        /// <summary>
        /// The manager events of the collection: the objects of an expando are linked, not created
        /// through it, so listeners are kept as for the other events and raised by no change of its own.
        /// </summary>
        event CoreObjectEventHandler ICoreObjectManagerEvents.ObjectCreatedEvent
        {
            add { this.AddListener("ObjectCreatedEvent", value); }
            remove { this.RemoveListener("ObjectCreatedEvent", value); }
        }

        event CoreObjectEventHandler ICoreObjectManagerEvents.ObjectDeletedEvent
        {
            add { this.AddListener("ObjectDeletedEvent", value); }
            remove { this.RemoveListener("ObjectDeletedEvent", value); }
        }

        event Siemens.Automation.ObjectFrame.Events.ObjectChangedEventHandler ICoreObjectManagerEvents.ObjectChangedEvent
        {
            add { this.AddListener("ObjectChangedEvent", value); }
            remove { this.RemoveListener("ObjectChangedEvent", value); }
        }

        event CoreObjectEventHandler ICoreObjectManagerEvents.LinkCreatedEvent
        {
            add { this.AddListener("LinkCreatedEvent", value); }
            remove { this.RemoveListener("LinkCreatedEvent", value); }
        }

        event CoreObjectEventHandler ICoreObjectManagerEvents.LinkDeletedEvent
        {
            add { this.AddListener("LinkDeletedEvent", value); }
            remove { this.RemoveListener("LinkDeletedEvent", value); }
        }

        event CoreObjectEventHandler ICoreObjectManagerEvents.TextChangedEvent
        {
            add { this.AddListener("TextChangedEvent", value); }
            remove { this.RemoveListener("TextChangedEvent", value); }
        }

        /// <summary>
        /// Connects to an event which is raised after the cache timeout; not supported.
        /// </summary>
        /// <param name="eventName">the event to connect to</param>
        void ICoreObjectCollectionDelayedEvents.ConnectToEvent(string eventName)
        {
            throw new NotSupportedException("ConnectToEvent is not supported.");
        }

        /// <summary>
        /// Disconnects from an event which is raised after the cache timeout; not supported.
        /// </summary>
        /// <param name="eventName">the event to disconnect from</param>
        void ICoreObjectCollectionDelayedEvents.DisconnectFromEvent(string eventName)
        {
            throw new NotSupportedException("DisconnectFromEvent is not supported.");
        }	

        /// <summary>
        /// Property which allows to set and get the cache timeout in seconds. 
        /// If delayTime is set to 0 the object is not affected by the caching, therefore the event is raised immediately. 
        /// The event arguments will contain a reference to the object. 
        /// </summary>
        int ICoreObjectCollectionDelayedEvents.DelayTime
        {
            get;
            set;
        }

        /// <summary>
        /// Delayed variant of the collection changed event.
        /// </summary>
        event RecordDelayEventHandler ICoreObjectCollectionDelayedEvents.DelayedCollectionChangedEvent
        {
            // This shares the listener bookkeeping with CollectionChangedEvent, under its own
            // event name.
            add { this.AddListener("DelayedCollectionChangedEvent", value); }
            remove { this.RemoveListener("DelayedCollectionChangedEvent", value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a multicaster for the given event name if there is not already one existing, adds the given multicaster to
        /// the collected multicasters.
        /// </summary>
        private void AddListener(string eventName, Delegate eventHandler)
        {
            // If this is the first listener on this collection, create the multicaster dictionary and
            // connect to changes outside
            if (m_Multicasters == null)
            {
                // The dictionary exists only while at least one listener is registered. The
                // element delete handlers and the host's changed handler are attached only here.
                // While nobody listens, deleting a linked object therefore leaves its entry in the
                // list.
                m_Multicasters = new Dictionary<string, EventMulticaster>();

                // attach to delete events for anchors
                AttachToDeleteEvents();

                // Attach to expando's changed event for push attributes
                AttachToExternalChanges();
            }

            EventMulticaster multicaster;

            // try to find the event multicaster for the event
            if (m_Multicasters.TryGetValue(eventName, out multicaster) == false)
            {
                // There is one multicaster per event name, created when that name gets its first
                // listener.
                multicaster = new EventMulticaster(eventName);

                m_Multicasters.Add(eventName, multicaster);
            }

            multicaster.AddListener(eventHandler);
        }

        /// <summary>
        /// Removes a multicaster for the given event name and if there are no other multicasters existing, the multicaster
        /// dictionary is deleted and the ExpandoBasedCollection disconnects from the collection's changed event for push
        /// attributes and from the delete events for all collection entries.
        /// </summary>
        private void RemoveListener(string eventName, Delegate value)
        {
            EventMulticaster multicaster;

            // Removing a handler from an instance that has no listeners does nothing.
            if (m_Multicasters != null)
            {
                // try to find the event multicaster for the event and remove the listener
                if (m_Multicasters.TryGetValue(eventName, out multicaster) == true)
                {
                    multicaster.RemoveListener(value);

                    if (multicaster.Count == 0)
                    {
                        // Empty multicasters are removed. A key in m_Multicasters therefore always
                        // means that the event has at least one listener, and HasEventListeners
                        // relies on this.
                        m_Multicasters.Remove(eventName);
                    }

                    // check if last listener was removed from the collection
                    if (m_Multicasters.Count == 0)
                    {
                        // Dropping the dictionary together with the last listener returns the
                        // instance to its state without subscriptions. The next AddListener
                        // attaches everything again.
                        m_Multicasters = null;

                        // detach from the deleted events
                        DetachFromDeleteEvent();

                        // detach from expando's changed-event
                        DetachFromExternalChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Attaches to changes of the "expando" this collection is based upon so that
        /// the main collection can be informed of changes made in the "background" 
        /// </summary>
        private void AttachToExternalChanges()
        {
            // The flag keeps the handler from being added twice. Without it, every count change
            // would raise the collection events once for each extra subscription.
            if (!m_AttachedToExternalChanges)
            {
                // Get our Changed-event
                ICoreObjectEvents ourEvent = m_AttributeSet.CoreObject as ICoreObjectEvents;

                if (ourEvent != null)
                {
                    // The flag is set only when the host object implements ICoreObjectEvents. For
                    // any other host, outside changes of the count are never reported.
                    m_AttachedToExternalChanges = true;

                    // HandleExternalChanges is a bound method, so the delegate targets this
                    // instance and -= in DetachFromExternalChanges can find it again.
                    ourEvent.ObjectChangedEvent += new Siemens.Automation.ObjectFrame.Events.ObjectChangedEventHandler(HandleExternalChanges);
                }
            }
        }

        /// <summary>
        /// Detaches from the attribute set's event notifying about changes, so that an external
        /// modification of the collection is no longer detected.
        /// </summary>
        private void DetachFromExternalChanges()
        {
            if (m_AttachedToExternalChanges)
            {
                m_AttachedToExternalChanges = false;

                // Get our Changed-event
                ICoreObjectEvents ourEvent = m_AttributeSet.CoreObject as ICoreObjectEvents;

                if (ourEvent != null)
                {
                    // A new delegate instance still removes the earlier one, because delegates
                    // compare equal on target and method.
                    ourEvent.ObjectChangedEvent -= new Siemens.Automation.ObjectFrame.Events.ObjectChangedEventHandler(HandleExternalChanges);
                }
            }
        }

        /// <summary>
        /// Handles changes in the "expando" value attributes that sign an external modification by
        /// raising the collection's changed-event.
        /// </summary>
        private void HandleExternalChanges(object sender, Siemens.Automation.ObjectFrame.Events.ObjectChangedEventArgs args)
        {
            // if it was our "count" attribute, the collection was externally modified and the changed-event
            // has to be executed

            // Check if attribute is the same.
            if (PrivateMakeCountKey().Equals(args.Attribute))
            {
                // Only a change of the count attribute counts as a list change here. Writes to
                // element slots alone raise nothing. string.Equals(object) returns false for a
                // null or non-string Attribute, so such notifications are ignored without an
                // exception. When delete handlers are active, they are dropped and added again for
                // the entries stored at this moment.
                if(HasEventListeners("CollectionChangedEvent") 
                              || HasEventListeners("DelayedCollectionChangedEvent"))
                {
                    // Get rid of old attachments.
                    if (m_IsAttachedToDeleteEvent)
                    {
                        // detach from the delete events
                        DetachFromDeleteEvent();

                        // reattach to delete events for anchors
                        AttachToDeleteEvents();
                    }

                    // These args carry no item and no index, since the handler only knows that the
                    // count changed. Listeners have to treat the whole list as changed.
                    CoreObjectCollectionChangedEventArgs collectionChangedEventArgs =
                                                new CoreObjectCollectionChangedEventArgs();

                    // Check for undelayed event.
                    if (HasEventListeners("CollectionChangedEvent"))
                    {
                        InvokeEvent("CollectionChangedEvent", collectionChangedEventArgs);

                    }

                    // Check for delayed event.
                    if(HasEventListeners("DelayedCollectionChangedEvent"))
                    {
                        // Delayed listeners receive the same args, wrapped in RecordEventArgs with
                        // this collection as the source.
                        RecordEventArgs recordEventArgs = new RecordEventArgs(this, collectionChangedEventArgs);

                        InvokeEvent("DelayedCollectionChangedEvent", recordEventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches to the "deleted" event of each object in all collections
        /// </summary>
        private void AttachToDeleteEvents()
        {
            // check if already attached
            if (m_IsAttachedToDeleteEvent == false)
            {
                // The flag is set before the loop. PrivateInsert checks it to subscribe newly
                // inserted objects, so entries inserted later are covered too.
                m_IsAttachedToDeleteEvent = true;

                // iterate through collection items and connect to the Deleted event
                for (int index = 0; index < PrivateGetCount(); ++index)
                {
                    // Entries whose id cannot be parsed or resolved give null and get no handler.
                    // An object stored twice is subscribed twice, once for each slot.
                    ICoreObjectEvents objectEvents = PrivateGetAt(index) as ICoreObjectEvents;

                    if (objectEvents != null)
                    {
                        objectEvents.ObjectDeletedEvent += new CoreObjectEventHandler(HandleCoreObjectDeleted);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when an object in the collection is deleted
        /// </summary>
        private void HandleCoreObjectDeleted(object sender, CoreObjectEventArgs args)
        {
            // the object in the collection was deleted, so we remove it
            PrivateRemove(args.Object);

            // no further event is raised, as the collection remove raises an event
        }

        /// <summary>
        /// Detaches from the "deleted" event of each object of all collections.
        /// </summary>
        private void DetachFromDeleteEvent()
        {
            // check if still attached
            if (m_IsAttachedToDeleteEvent)
            {
                m_IsAttachedToDeleteEvent = false;

                // iterate through collection items and disconnect from the Deleted event
                for (int index = 0; index < PrivateGetCount(); ++index)
                {
                    // This walks the entries stored at the moment of the call, the same way
                    // AttachToDeleteEvents does.
                    ICoreObjectEvents objectEvents = PrivateGetAt(index) as ICoreObjectEvents;

                    if (objectEvents != null)
                    {
                        // This removes one subscription per stored slot, matching the one added
                        // per slot on attach.
                        objectEvents.ObjectDeletedEvent -= new CoreObjectEventHandler(HandleCoreObjectDeleted);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if an event has event listeners.
        /// </summary>
        private bool HasEventListeners(string eventName)
        {
            // No dictionary means no listener for any event.
            if (m_Multicasters == null)
            {
                return (false);
            }

            // Presence of the key is enough, because RemoveListener deletes a multicaster as soon
            // as it has no listeners left.
            return (m_Multicasters.ContainsKey(eventName));
        }

        /// <summary>
        /// Invokes all listeners of the collection with the given arguments
        /// </summary>
        private void InvokeEvent(string eventName, EventArgs args)
        {
            EventMulticaster multicaster;

            // check if m_Multicasters not is disposed
            if (m_Multicasters != null && m_SuspendEventsCounter == 0)
            {
                // try to find the event multicaster for the event and invoke the multicaster
                if (m_Multicasters.TryGetValue(eventName, out multicaster) == true)
                {
                    // Handlers receive this collection as the sender.
                    multicaster.Invoke(this, args);
                }
            }
        }

        /// <summary>
        /// Helper method for converting the ICoreObjectCollection to an array.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        void PrivateCopyTo(Array array, int index)
        {
            // Cache item count.
            int count = PrivateGetCount();
            
            // Process all children.
            for (int i = 0; i < count; i++)
            {
                // Copy a single element.
                array.SetValue(PrivateGetAt(i), index + i);
            }
        }
        
        /// <summary>
        /// Returns core object at a given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        ICoreObject PrivateGetAt(int index)
        {
            // Search flag.
            ObjectId id = ObjectId.Null;

            // Get such an element.
            if (ObjectId.TryParse(m_AttributeSet.GetAttribute(PrivateMakeKey(index)) as string, out id))
            {
                // Try to find and return result.
                return (m_AttributeSet.CoreObject.Context.LookupInstance(id));
            }

            // Nothing found.
            return (null);
        }

        /// <summary>
        /// Returns the number of elements in the collection.
        /// </summary>
        /// <returns></returns>
        int PrivateGetCount()
        {
            // Try to get element count.
            object result = m_AttributeSet.GetAttribute(PrivateMakeCountKey());

            // Check if a count exists yet.
            if (false == result is int)
            {
                // No, we don't have an element yet.
                return (0);
            }

            // Return result after cast.
            return ((int) result);
        }

        /// <summary>
        /// Tries to find a certain element within the collection.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        ICoreObject PrivateFind(object key)
        {
            // Try to find element.
            ICoreObject foundObject = PrivateGetCoreObject(key);

            // Check if element was found.
            if (!PrivateContains(foundObject))
            {
                // Element not found.
                return (null);
            }
            else
            {
                // Return found object.
                return (foundObject);
            }
        }

        /// <summary>
        /// Adds a new object to the rescue collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int PrivateAdd(ICoreObject value)
        {
            // The object is appended at the current count. With three entries it goes to slot 3,
            // the count becomes 4, and 3 is returned as its index. As in PrivateInsert, the slot
            // is written before the count.
            int index = PrivateGetCount();
            PrivateSetAt(index, value);
            m_AttributeSet.SetAttribute(PrivateMakeCountKey(), index + 1);

            if (m_IsAttachedToDeleteEvent)
            {
                ICoreObjectEvents objectEvents = value as ICoreObjectEvents;

                if (objectEvents != null)
                {
                    objectEvents.ObjectDeletedEvent += new CoreObjectEventHandler(HandleCoreObjectDeleted);
                }
            }

            if (HasEventListeners("CollectionChangedEvent") || HasEventListeners("DelayedCollectionChangedEvent"))
            {
                // Old index -1 marks a newly created entry, and the new index is the slot it was
                // written to.
                CoreObjectCollectionChangedEventArgs changedEventArgs =
                                                     new CoreObjectCollectionChangedEventArgs(
                                                                    new CoreObjectCollectionEventArgs(
                                                                                value,
                                                                                CollectionEventReason.Create,
                                                                                -1,       // old index
                                                                                index));  // new index

                if (HasEventListeners("CollectionChangedEvent"))
                {
                    InvokeEvent("CollectionChangedEvent", changedEventArgs);
                }

                if (HasEventListeners("DelayedCollectionChangedEvent"))
                {
                    InvokeEvent("DelayedCollectionChangedEvent", new RecordEventArgs(this, changedEventArgs));
                }
            }

            // Tell index.
            return(index);
        }

        /// <summary>
        /// Helper method for setting an item at a given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void PrivateSetAt(int index, ICoreObject value)
        {
            // This overwrites one slot in place and never changes the count. Callers that extend
            // or shrink the list write the count themselves.
            if (null != value)
            {
                // The slot holds the Id's string form, which PrivateGetAt parses back with
                // ObjectId.TryParse.
                m_AttributeSet.SetAttribute(PrivateMakeKey(index), value.Id.ToString());
            }
            else
            {
                // Null clears the slot. PrivateClear uses this on every slot, from the top down.
                m_AttributeSet.SetAttribute(PrivateMakeKey(index), null);
            }
        }

        /// <summary>
        /// Helper method for checking if a certain element is contained within our collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>True if value is contained within the collection else false.</returns>
        bool PrivateContains(ICoreObject value)
        {
            // Now actually check.
            return (0 <= PrivateIndexOf(value));
        }

        /// <summary>
        /// Helper method for getting the index of a specific core object.
        /// </summary>
        /// <param name="coreObject"></param>
        /// <returns>Index if found else -1 if not.</returns>
        int PrivateIndexOf(ICoreObject coreObject)
        {
            // Matching uses the string form of the Id. Different references with the same Id are
            // therefore the same entry, and the first matching slot wins when an object is stored
            // more than once.
            return (PrivateIndexOfId(coreObject.Id));
        }

        /// <summary>
        /// Provides the index of an element in the collection identified by its ObjectId.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int PrivateIndexOfId(ObjectId id)
        {
            // Stringify.
            string idString = id.ToString();

            // Cache item count.
            int count = PrivateGetCount();

            // Process all children.
            for (int i = 0; i < count; i++)
            {
                // Cache string id.
                string s = m_AttributeSet.GetAttribute(PrivateMakeKey(i)) as string;

                // Check if it matches.
                if (idString == s)
                {
                    // Return found item.
                    return (i);
                }
            }

            // Return failure flag.
            return (-1);
        }

        /// <summary>
        /// Helper method for clearing the collection.
        /// </summary>
        void PrivateClear()
        {
            // Process all items.
            for (int i = PrivateGetCount(); 0 < i; i--)
            {
                // Set one item to null.
                PrivateSetAt(i - 1, null);
            }

            // Reset count.
            m_AttributeSet.SetAttribute(PrivateMakeCountKey(), null);

            // Check to send event.
            if (HasEventListeners("CollectionChangedEvent") 
                        || HasEventListeners("DelayedCollectionChangedEvent"))
            {
                // Clearing carries no item detail in the args, so listeners have to reload the
                // whole list.
                CoreObjectCollectionChangedEventArgs collectionChangedEventArgs =
                                                    new CoreObjectCollectionChangedEventArgs();

                if (HasEventListeners("CollectionChangedEvent"))
                {
                    // Yes we have some, so send event. 
                    InvokeEvent("CollectionChangedEvent", collectionChangedEventArgs);
                }

                if (HasEventListeners("DelayedCollectionChangedEvent"))
                {
                    RecordEventArgs recordEventArgs = new RecordEventArgs(this, collectionChangedEventArgs);

                    // Yes we have some, so send event. 
                    InvokeEvent("DelayedCollectionChangedEvent", recordEventArgs);
                }
            }
        }

        /// <summary>
        /// Helper method for inserting an item at a given index.
        /// </summary>
        void PrivateInsert(int index, ICoreObject value)
        {
            // The count is read once, before the shift. The loop copies from the top down so that
            // no slot is overwritten before its value has moved. Inserting at 1 into three entries
            // copies slot 2 to 3 and slot 1 to 2, then writes slot 1 and stores count 4. An index
            // equal to the count skips the loop and appends. Duplicates are not checked, so the
            // same object can be stored twice.
            int count = PrivateGetCount();

            // Shift keys of anchors at index and longer.
            for (int i = count; index < i; i--)
            {
                // Shift properties.
                m_AttributeSet.SetAttribute(PrivateMakeKey(i),
                                            m_AttributeSet.GetAttribute(PrivateMakeKey(i - 1)));
            }

            // If the object gets deleted, we'll need to remove it from our collection. So let's attach to the object's ObjectDeletedEvent
            m_AttributeSet.SetAttribute(PrivateMakeKey(index), value.Id.ToString());
            // The count is written only after the new slot holds its id. If the host raises its
            // changed event for the count key, HandleExternalChanges then sees a list that is
            // already complete.
            m_AttributeSet.SetAttribute(PrivateMakeCountKey(), count + 1);

            // When delete handlers are active, the new object joins them. Its later deletion then
            // removes it from the list, just as for objects that were present at attach time.
            if (m_IsAttachedToDeleteEvent)
            {
                ICoreObjectEvents objectEvents = value as ICoreObjectEvents;

                if (objectEvents != null)
                {
                    objectEvents.ObjectDeletedEvent += new CoreObjectEventHandler(HandleCoreObjectDeleted);
                }
            }

            if (HasEventListeners("CollectionChangedEvent") || 
                HasEventListeners("DelayedCollectionChangedEvent"))
            {
                // The args have the same shape as in PrivateAdd: old index -1 marks a new entry,
                // and the new index is the insert position.
                CoreObjectCollectionChangedEventArgs collectionChangedEventArgs =
                                                        new CoreObjectCollectionChangedEventArgs(
                                                                        new CoreObjectCollectionEventArgs(
                                                                                value,
                                                                                CollectionEventReason.Create,
                                                                                -1,        // old index
                                                                                index));   // new index

                // Check for undelayed event.
                if (HasEventListeners("CollectionChangedEvent"))
                {
                    InvokeEvent("CollectionChangedEvent", collectionChangedEventArgs);
                }

                // Check for delayed event.
                if (HasEventListeners("DelayedCollectionChangedEvent"))
                {
                    RecordEventArgs recordEventArgs = new RecordEventArgs(this, collectionChangedEventArgs);

                    InvokeEvent("DelayedCollectionChangedEvent", recordEventArgs);
                }
            }
        }

        /// <summary>
        /// Helper method for removing a certain item from the collection.
        /// </summary>
        /// <param name="coreObject"></param>
        void PrivateRemove(ICoreObject coreObject)
        {
            // Get element index.
            int index = PrivateIndexOf(coreObject);

            // Remove if found. BEWARE: If not found (index < 0) it also might not be a collection item
            if (0 <= index)
            {
                // The found object is passed on, so PrivateRemoveAt does not look it up again and
                // can name it in the event args. Only the first matching slot is removed, and a
                // duplicate stays. When nothing matches, nothing changes and no event is raised.
                PrivateRemoveAt(index, coreObject);
            }
        }

        /// <summary>
        /// Removes an element at the given index; 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="coreObject">Element being removed; null if caller wasn't able to determine it.</param>
        void PrivateRemoveAt(int index, ICoreObject coreObject)
        {
            // If coreObject isn't provided resolve it.
            if (null == coreObject)
            {
                // Resolve coreObject.
                coreObject = ((ICoreObjectCollection) this)[index];
            }

            // Stop pinging.
            if (m_IsAttachedToDeleteEvent)
            {
                // coreObject can still be null here when the slot cannot be resolved. The cast
                // then yields null and nothing is unsubscribed, but the slot is still removed
                // below.
                ICoreObjectEvents objectEvents = coreObject as ICoreObjectEvents;

                if (null != objectEvents)
                {
                    objectEvents.ObjectDeletedEvent -= new CoreObjectEventHandler(HandleCoreObjectDeleted);
                }
            }
            
            // This is the count after the removal. Removing index 1 from four entries copies slot
            // 2 to 1 and slot 3 to 2, clears slot 3 and stores count 3. Removing the last index
            // skips the loop.
            int count = ((ICollection) this).Count - 1;
            
            // Shift coreObjectsand their keys up.
            for (int i = index; i < count; i++)
            {
                // The copy runs upward from the removed slot, so each slot is read before it is
                // overwritten.
                m_AttributeSet.SetAttribute(PrivateMakeKey(i), m_AttributeSet.GetAttribute(PrivateMakeKey(i + 1)));
            }
            
            // The last old slot is cleared so that no id stays stored beyond the new count.
            m_AttributeSet.SetAttribute(PrivateMakeKey(count), null);
            // The count is written last, after every slot has been moved, in the same order as
            // PrivateInsert and PrivateAdd.
            m_AttributeSet.SetAttribute(PrivateMakeCountKey(), count);

            // Trigger Events.
            if (HasEventListeners("CollectionChangedEvent") 
                  || HasEventListeners("DelayedCollectionChangedEvent"))
            {
                // We need to know whether the object is already deleted.
                CoreObjectCollectionChangedEventArgs args
                                                        = null;
                
                // Create/Init the event arguments.
                if (null != coreObject)
                {
                    // Create specified event arguments.
                    args = new CoreObjectCollectionChangedEventArgs(
                                      new CoreObjectCollectionEventArgs(
                                                    coreObject,
                                                    CollectionEventReason.Remove,
                                                    index,     // oldIndex
                                                    -1));      // newIndex
                }
                else
                {
                    // Create default event arguments without any information; in the hope someone will
                    // invalidate the entire collection when they get this event.
                    args = new CoreObjectCollectionChangedEventArgs();
                }

                // Check for undelayed event.
                if (HasEventListeners("CollectionChangedEvent"))
                {
                    // ... and actually fire event.
                    InvokeEvent("CollectionChangedEvent", args);
                }

                // Check for delayed event.
                if (HasEventListeners("DelayedCollectionChangedEvent"))
                {
                    // Delayed listeners receive the same args, wrapped with this collection as the
                    // source. When the removed object could not be resolved, those args carry no
                    // item detail.
                    var recordEventArgs = new RecordEventArgs(this, args);

                    // ... and actually fire event.
                    InvokeEvent("DelayedCollectionChangedEvent", recordEventArgs);
                
                }
            }

        }

        /// <summary>
        /// Helper method for removing a set of coreObjects.
        /// </summary>
        /// <param name="objects"></param>
        void PrivateRemoveRange(object[] objects)
        {
            // Each object is removed on its own, and each removed entry raises its own event.
            // Objects that are not in the list are skipped. An element of an unsupported type
            // throws ArgumentException after the earlier elements were already removed.
            foreach (object obj in objects)
            {
                this.PrivateRemove(PrivateGetCoreObject(obj));
            }
        }

        /// <summary>
        /// Converts a virtual index into a real key.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string PrivateMakeKey(int index)
        {
            // Element keys are built as c_Cookie, separator, base key, separator, index. For base
            // key "Items" and index 12 the key ends in ".Items.12". Each element is one string
            // attribute that holds the ObjectId of the linked object, so the whole list lives on
            // m_AttributeSet. Any other instance built on the same attribute set and base key
            // reads and writes the same entries.
            return (string.Format(c_KeyFormatString, m_BaseKey, index));
        }

        /// <summary>
        /// Converts a collection's base name into a corresponding key for storing the number of elements in a collection.
        /// </summary>
        /// <returns></returns>
        string PrivateMakeCountKey()
        {
            // The count key is the base key followed by ".Count", for example "Items.Count". It
            // has no cookie in front, which keeps it apart from the element keys, all of which
            // start with the cookie. Only the int stored here decides how many element keys are
            // read, so slots above it are ignored.
            return (m_BaseKey + c_Separator + "Count");
        }

        /// <summary>
        /// Checks if the implementation already got disposed and raises an exception if so.
        /// </summary>
        void CheckIsDisposed()
        {
            // Check and do work.
            if (m_IsDisposed)
            {
                // Every member that calls this fails once Dispose has run. m_AttributeSet is null
                // from that point on.
                throw new ObjectDisposedException("This object is already disposed.");
            }
        }

        /// <summary>
        /// Helper method for mapping value to corresponding core object..
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        ICoreObject PrivateGetCoreObject(object value)
        {
            // Check for supported types.
            if (value is IAttributeSet)
            {
                // IAttributeSet is tested first, so a value that is both IAttributeSet and
                // ICoreObject maps to its CoreObject. An ObjectId is resolved through the host's
                // context, and any other type throws ArgumentException.
                return (((IAttributeSet) value).CoreObject);
            }
            else if (value is ICoreObject)
            {
                // We're fine.
                return ((ICoreObject) value);
            }
            else if (value is ObjectId)
            {
                // Just resolve core object from id.
                return (PrivateGetCoreObjectFromId((ObjectId) value));
            }
            else
            {
                // Throw exception.
                throw new ArgumentException("Expected object of type ICoreObject or IAttributeSet or ObjectId.");
            }
        }

        /// <summary>
        /// Look up core object from given an object id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        ICoreObject PrivateGetCoreObjectFromId(ObjectId id)
        {
            // Try to find and return result...
            return (m_AttributeSet.CoreObject.Context.LookupInstance(id));
        }


        #endregion   
    }
}
