namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
	using System.Collections;

	/// <summary>
	///	Simple List implementation appropriate for less complex list operations.
	/// </summary>
	[Serializable]
	public class HmiObjectHandleList : IHmiObjectHandleList
	{
		#region Events
		
		/// <summary>
		/// This event is raised if a new HmiObjectHandle was added the this list
		/// </summary>
		public event EventHandler HandleAdded;
		/// <summary>
		/// This event is raised if a new HmiObjectHandle was removed from this list
		/// </summary>
		public event EventHandler HandleRemoved;
		#endregion // Events

        #region Fields
		/// <summary>
		/// Slots of data from actualCount up to actualSize are unused, and actualSize always equals
		/// data.Length.
		/// </summary>
		private int initialSize;
        private int actualSize;
        private int sizeIncrement;
        private int actualCount;
        private bool typeLimitation;
        private System.Type typeLimitationType;
        private bool allowEmptyHandles = true;

		/// <summary>
		/// membervariable to store handles
		/// </summary>
		private HmiObjectHandle [] data;
        #endregion
		
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public HmiObjectHandleList()
		{
            // The default list starts with 10 slots and grows by 10.
            Initialize(10, 10, false, null, false);
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public HmiObjectHandleList( int size )
		{
            Initialize(size, 10, false, null, false);
		}
        /// <summary>
		/// Constructor
		/// </summary>
		public HmiObjectHandleList(int size, int sizeIncrement)
		{
            Initialize(size, sizeIncrement, false, null, false);
		}
		/// <summary>
		/// Constructor
		/// </summary>
        public HmiObjectHandleList(int size, System.Type typeLimitation)
		{
            Initialize(size, 10, true, typeLimitation, true);
		}
        /// <summary>
        /// Constructor
        /// </summary>
        public HmiObjectHandleList(int size, int sizeIncrement, bool allowEmptyHandles)
        {
            Initialize(size, sizeIncrement, false, null, allowEmptyHandles);
        }
		/// <summary>
		/// Constructor
		/// </summary>
		public HmiObjectHandleList( int size, int sizeIncrement, bool allowEmptyHandles, Type typeLimitation)
		{
            Initialize(size, sizeIncrement, true, typeLimitation, allowEmptyHandles);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectList"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
		public HmiObjectHandleList(IList objectList, int offset, int count)
		{
			// A count of zero or less takes everything from offset to the end. For example, 8
			// items with offset 3 give a count of 5.
			if(0 >= count)
			{
				 count = ( null != objectList ) ? (objectList.Count - offset) : 0;
			}
			
            Initialize(count, 10, false, null, true);

			if( null != objectList)
			{
				// Stops once count handles were added. Entries that are neither objects nor
				// handles are skipped and do not count toward the limit.
				for(int i = offset ; i < objectList.Count && Count < count ; i++)
				{
					IHmiObject o = objectList[i] as IHmiObject;
					if( null !=  o )
					{
						this.Add( o.Handle );
					}
					else if( objectList[i] is HmiObjectHandle )
					{
						Add( (HmiObjectHandle)objectList[i] );
					}
				}
			}
		
		}
		#endregion // Constructors

        #region Private Member Functions --------------------------------

        /// <summary>
        /// Allocates exactly size slots. With size 0 the first Add grows the array to
        /// sizeIncrement.
        /// </summary>
        private void Initialize(int size, int sizeIncrement, bool limitType, System.Type typeLimitation, bool allowEmptyHandles)
        {
            this.initialSize = size;
            this.actualSize = this.initialSize;
            this.sizeIncrement = sizeIncrement;
            this.typeLimitation = limitType;
            this.typeLimitationType = typeLimitation;
            this.allowEmptyHandles = allowEmptyHandles;
            this.data = new HmiObjectHandle[this.initialSize];
            this.actualCount = 0;
        }
		/// <summary>
		/// Fires the <see cref="HandleAdded"/> event
		/// </summary>
        /// <param name="handle"></param>
		private void OnHandleAdded( HmiObjectHandle handle )
		{
			// Handlers get empty EventArgs, so the handle passed in is not forwarded and they must
			// read the list themselves.
			if( null != HandleAdded )
			{
				HandleAdded.Invoke( this, new System.EventArgs() );
			}
		}
		/// <summary>
		/// Fires the <see cref="HandleRemoved"/> event
		/// </summary>
        /// <param name="handle"></param>
		private void OnHandleRemoved( HmiObjectHandle handle )
		{
			if( null != HandleRemoved )
			{
				HandleRemoved.Invoke( this, new System.EventArgs() );
			}
		}

		private void ShrinkArray()
		{
			// Shrinks only when more than 1.1 increments are free, so one removal just below a
			// boundary does not resize. With increment 10 and size 30, it shrinks once count drops
			// below 19.
			if( actualCount < (actualSize - 1.1 * sizeIncrement) )
			{
                // Rounds the count up to the next multiple of the increment and always leaves at
                // least one free slot. Count 18 gives 20, count 10 gives 20, and count 0 gives 10.
                actualSize = actualCount + (sizeIncrement - actualCount % sizeIncrement);

				System.Array.Resize<HmiObjectHandle>(ref data, this.actualSize);
			}
		}

		private void ResizeArray()
		{
            // Grows by a single increment; callers that need more room call this in a loop.
            actualSize += sizeIncrement;

            System.Array.Resize<HmiObjectHandle>(ref data, this.actualSize);
		}

		private bool CheckIfValidEntry( HmiObjectHandle handle )
		{
			// A rejected entry is ignored silently by Add and Insert, but the handle indexer
			// throws for it.
			if( false == allowEmptyHandles && HmiObjectHandle.Empty == handle )
			{
				return false;
			}
			// The handle's HmiType must equal the limit type exactly.
			if( typeLimitation && typeLimitationType != handle.HmiType )
			{
				return false;
			}

			return true;
		}
		#endregion // Private Member Functions --------------------------------

		#region IHmiObjectHandleList Members
		/// <summary>
		/// Removes the specified item from the list. 
		/// </summary>
		/// <param name="value">The object to remove from the list.</param>
		public void Remove(HmiObjectHandle value)
		{
			// IndexOf yields -1 for an absent handle. RemoveAt ignores that, so nothing is
			// removed, though a shrink may still happen.
			RemoveAt( this.IndexOf(value) );
		}

		/// <summary>
		/// Inserts an item into the list at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The Hmi-Handle to insert into the <see cref="IHmiObjectHandleList"/>.</param>
		public void Insert(int index,HmiObjectHandle value)
		{
			// An index equal to the count appends. A larger index or an invalid entry is ignored
			// with no event.
			if( (index <= actualCount) && CheckIfValidEntry(value))
			{
				// Keeps data[actualCount] in range for the shift below, so this grows one step
				// earlier than Add does.
				if(actualCount+1 >= actualSize)
				{
					ResizeArray();
				}
				
				// Shifts from the end backwards so that no element is overwritten before it has
				// moved.
				for(int i = actualCount - 1 ; index <= i ; i--)
				{
					data[i+1] = data[i];
				}

				data[index] = value;
				actualCount++;

				// raise handle added event
				OnHandleAdded(value);

			}
		}

		/// <summary>
		/// Determines whether a value is in the list.
		/// </summary>
		/// <param name="value"></param>
		/// <returns>true if the <see cref="HmiObjectHandle"/> is found int the list; otherwise, false.</returns>
		public bool Contains(HmiObjectHandle value)
		{
			if( -1 != IndexOf(value) )
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Determines the index of a handle instance.
		/// </summary>
		/// <param name="value"><see cref="HmiObjectHandle"/> instance to search for.</param>
		/// <returns>Index of the <see cref="HmiObjectHandle"/> instance in the list. -1 is returned if the specified value cannot be found.</returns>
		public int IndexOf(HmiObjectHandle value)
		{
			for(int i = 0 ; i < actualCount ; i++)
			{
				if(value == data[i])
				{
					return i;
				}
			}
			return -1; // index not found
		}

		public int LastIndexOf(HmiObjectHandle value)
		{
			int searchIndex = -1;

			if( null != data)
			{
				for(int i = (actualCount - 1) ; 0 <= i  ; i--)
				{
					if( value == data[i] )
					{
						searchIndex = i;
						break;
					}
				}
			}

			return searchIndex;
		}
		/// <summary>
		/// Adds an Hmi-Handle to the end of the list. 
		/// </summary>
		/// <param name="value"></param>
		/// <returns>The index where was <paramref name="value"/> has been added or -1 if nothing has been added</returns>
		public int Add(HmiObjectHandle  value)
		{
			if( CheckIfValidEntry( value ) )
			{
				if(actualCount >= actualSize)
				{
					ResizeArray();
				}

				data[actualCount] = value;
				actualCount++;

				// raise handle added event
				OnHandleAdded(value);

				// Returns the index of the added handle. The first Add returns 0.
				return (int)actualCount - 1;
			}

			return -1;
		}
		/// <summary>
		/// Adds a range at the end of the Hmi-Handle list. 
		/// </summary>
		/// <param name="coll"></param>
        public void AddRange(IHmiObjectHandleList coll)
		{
			if( null == coll )
			{
				throw new ArgumentNullException("coll");
			}
			// The array overload already raises HandleAdded, so this path raises it twice.
			AddRange(coll.ToArray());
            OnHandleAdded(HmiObjectHandle.Empty);
		}
        /// <summary>
        /// Adds a IList that contains Hmi-Handles or HmiObjects. 
        /// </summary>
        /// <param name="list"></param>
        public void AddRange(IList list)
        {
            // Null or empty input adds nothing and raises no event.
            if( null == list || 0 == list.Count)
            {
                return;
            }

            IHmiObjectHandleList hmiHandleList = list as IHmiObjectHandleList;

            if( null == hmiHandleList )
            {
                hmiHandleList = new HmiObjectHandleList(list.Count);

                // check on type in List
                if( list[0] is HmiObjectHandle )
                {
                    for( int i = 0 ; i < list.Count ; i++ )
                    {
                        if( list[i] is HmiObjectHandle )
                        {
                            hmiHandleList.Add( (HmiObjectHandle)(list[i]) );
                        }
                    }
                }
                else if( list[0] is IHmiObject )
                {
                    for( int i = 0 ; i < list.Count ; i++ )
                    {
                        IHmiObject o = list[i] as IHmiObject;
                        if( null != o )
                        {
                            hmiHandleList.Add( o.Handle );
                        }
                    }
                }
            }
            AddRange(hmiHandleList);
        }
		/// <summary>
		/// Adds a range of Hmi-Handles at the end of the list.
		/// </summary>
		/// <param name="handles"></param>
		public void AddRange(HmiObjectHandle [] handles)
		{
			if( null == handles )
			{
				throw new ArgumentNullException("handles");
			}
			
			// Grows in whole increments until everything fits. With size 10, count 8 and 15 new
			// handles, 23 are needed, so the array grows to 20 and then 30.
			int newCount = actualCount + (int)handles.Length;
			while(actualSize < newCount)
			{
				ResizeArray();
			}

			for(int i = 0 ; i < handles.Length ; i++)
			{
				if( CheckIfValidEntry( handles[i] ) )
				{
					data[actualCount] = handles[i];
					actualCount++;
				}
			}

			// raise handle added event
            OnHandleAdded(HmiObjectHandle.Empty);
		}
		/// <summary>
		/// Copies the Hmi-Handles in the list to a new HmiObjectHandles array
		/// </summary>
		/// <returns></returns>
		public HmiObjectHandle[] ToArray()
		{
			if(0 < actualCount)
			{
               HmiObjectHandle[] result = new HmiObjectHandle[actualCount];
				for(int i = 0 ; i < actualCount ; i++)
				{
					result[i] = data[i];
				}
				return result;
			}

			return new HmiObjectHandle[0];
		}

		public HmiObjectHandle this[int index]
		{
			get 
			{
				if( actualCount > index)
				{
					return data[index];
				}
                throw new ArgumentOutOfRangeException("index");
			}
			set
			{
				// An entry that fails CheckIfValidEntry also throws ArgumentOutOfRangeException,
				// not only a bad index.
				if( actualCount > index && 0 <= index && true == CheckIfValidEntry(value))
				{
					data[index] = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("index", "HmiObjectHandleList: Tried to access illeagle index");
				}

				// raise handle added event
                OnHandleAdded(HmiObjectHandle.Empty);
			}
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			// For an out-of-range index nothing is removed and no event is raised, but ShrinkArray
			// still runs.
			if( actualCount > index && 0 <= index)
			{
				for(int i = (index+1) ; i < actualCount ; i++)
				{
					data[i-1] = data[i];
				}

				actualCount--;

				// raise handle removed event
                OnHandleRemoved(HmiObjectHandle.Empty);
			}
			ShrinkArray();
		}

		#endregion // IHmiObjectHandleList Members

		#region IList Members
		void IList.Insert(int index, object value)
		{
			if( value is HmiObjectHandle )
			{
				Insert( index, (HmiObjectHandle)value );
				return;
			}
			throw new ArgumentException("Only HmiObjectHandles can be added to this list");
		}

		void IList.Remove(object value)
		{
			if( value is HmiObjectHandle )
			{
				RemoveAt( IndexOf( (HmiObjectHandle)value ) );
			}
		}

		bool IList.Contains(object value)
		{
			if( value is HmiObjectHandle )
			{
				if( -1 != IndexOf( (HmiObjectHandle)value ) )
				{
					return true;
				}
				return false;
			}
			return false;
		}

		public void Clear()
		{
            // Capacity drops to zero, so the next Add grows the array to sizeIncrement. The event
            // is raised even if the list was already empty.
            data = new HmiObjectHandle[0];
			
			actualSize = 0;
			actualCount = 0;

			// raise handle removed event
            OnHandleRemoved(HmiObjectHandle.Empty);
		}

		int IList.IndexOf(object value)
		{
			if( value is HmiObjectHandle )
			{
				return IndexOf( (HmiObjectHandle)value );
			}
			
			return -1;
		}

		/// <summary>
		/// Non-handles throw here, while IList.Remove ignores them silently.
		/// </summary>
		int IList.Add(object value)
		{
			if( value is HmiObjectHandle )
			{
				return Add( (HmiObjectHandle)value );
			}
			throw new ArgumentException("Only HmiObjectHandles can be added to this list");
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		object IList.this[int index]
		{
			get
			{
				// Returns Empty instead of throwing for an index at or past the count.
				if( actualCount > index )
				{
					return data[index];
				}
				return HmiObjectHandle.Empty;
			}
			set
			{
				if( value is HmiObjectHandle )
				{
                    if (actualCount >= index && 0 <= index && CheckIfValidEntry((HmiObjectHandle)value))
					{
						data[index] = (HmiObjectHandle)value;
					}
					else
					{
						throw new ArgumentOutOfRangeException("index" ,"HmiObjectHandleList: Tried to access illeagle index");
					}
				}
				else
				{
					throw new System.ArgumentException("Only HmiObjectHandles are allowed in the list");
				}

				// raise handle added event
                OnHandleAdded(HmiObjectHandle.Empty);
			}
		}
		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}
		#endregion //IList Members

		#region ICollection Members
		public void CopyTo(Array array, int index)
		{
			// Copies only the used slots. The target needs room for Count items starting at index.
			System.Array.Copy(data, 0, array, index, actualCount);
		}

		/// <summary>
		/// not implemented - returns always false
		/// </summary>
		public bool IsSynchronized
		{
			get 
			{
				return false;
			}
		}

		public int Count
		{
			get 
			{
				return actualCount;
			}
		}
		/// <summary>
		/// returns this instance
		/// </summary>
		public object SyncRoot
		{
			get 
			{
				return this;
			}
		}
		#endregion // ICollection Members

		#region Implements IEnumerable
		/// <summary>
		/// Returns a <see cref="IEnumerator"/> to iterate over the elements of the collection
		/// </summary>
		/// <returns>An instance of <see cref="IEnumerator"/>, that can iterate over the elements of the collection </returns>
		public IEnumerator GetEnumerator()
		{
			return new HmiObjectHandleListEnumerator(this);
		}
		#endregion // Implements IEnumerable

		#region Implements ICloneable
		/// <summary>
		/// Returns a cloned instance of the collection. 
		/// </summary>
		/// <returns>The clone</returns>
		/// <remarks>This is a shallow copy</remarks>
		public object Clone()
		{
			// The clone uses the default increment of 10 and has no type limit, whatever this list
			// was built with.
			HmiObjectHandleList clonedList = new HmiObjectHandleList(actualCount);
			clonedList.AddRange( this );
			return clonedList;
		}
		#endregion

		#region Implements ISynchronized Support

		/// <summary>
		/// returns a synchronized list of the given list 
		/// </summary>
		/// <param name="list">list to synchronize</param>
		/// <returns></returns>
		public IHmiObjectHandleList Synchronized(IHmiObjectHandleList list)
		{   
            // Return null or the input list if already Synchronized
            if ( null != list )
            {
                // Returns the argument unchanged when it is already synchronized; this instance is
                // not used.
                if( list.IsSynchronized )
                {               
                    return list;
                }
                
                // Return Synchronized list
                return new SynchronizedHandleList ( list );
            }
            
            return null;
            
		}
		#endregion // Implements ISynchronized Support
	}
}
