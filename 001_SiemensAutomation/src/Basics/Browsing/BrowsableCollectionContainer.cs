/*
 * Presents zero or more browsable collections as one indexed collection. It keeps a flat list of
 * lightweight ghost entries, each holding a source position (collection index, item index), a weak
 * reference to the real item and a snapshot of its sort-relevant property values. Indexing,
 * copying and searching resolve a ghost back to the live item in its source collection. When a
 * sorter is set, the flat list is ordered by comparing ghosts, so ordering uses the stored
 * snapshots. Change events from the sub-collections are turned into flat-list edits and raised
 * again with flat indexes, where -2 marks a position that could not be determined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;


namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Implements a virtual collection output by joining zero or more browsable collections.
	/// <para>
	/// NOTE: The cleanup of objects is not supported in current implementation. In ordinary case, it is not a problem. 
	///       But when the underlying collection has huge amout of data and is CachedQueryBrowsable, we may opt to make a improvement for that.
	/// </para>
	/// </summary>
	[PublicImplements]
	public class BrowsableCollectionContainer : BrowsableCollectionContainerBase
	{
		#region class GhostBrowsableComparer

		/// <summary>
		/// Adapts the browsing sorter to List.Sort. The ghosts themselves are compared, and a ghost
		/// answers IPropertyContainer requests with its own stored values, so the order comes from
		/// the snapshot rather than the live item.
		/// </summary>
		private sealed class GhostBrowsableComparer : IComparer<GhostBrowsable>
		{
			private readonly IBrowsingSorter m_Sorter;

			public GhostBrowsableComparer(IBrowsingSorter sorter) => m_Sorter = sorter;

			public int Compare(GhostBrowsable x, GhostBrowsable y) => m_Sorter.Compare(x, y);
		}

		#endregion

		#region class GhostBrowsable

		/// <summary>
		/// Identity is the pair (CollectionIndex, BrowsableIndex) only; Equals and GetHashCode
		/// ignore the other state. A freshly built ghost therefore finds the stored entry for a
		/// source position through List.IndexOf or Contains. Both indexes can be changed, and the
		/// event handlers shift them whenever items in the same source collection are inserted,
		/// removed or moved.
		/// </summary>
		private sealed class GhostBrowsable : IBrowsable, IPropertyContainer, IServiceProvider
		{
			#region public properties

			public int CollectionIndex { get; set; }
			public int BrowsableIndex { get; set; }

			#endregion

			#region fields

			/// <summary>
			/// A weak handle, so the ghost does not keep the real item alive. Once the item is
			/// collected, Target becomes null and GetService returns null for IBrowsable.
			/// </summary>
			private GCHandle m_RealBrowsable;

			/// <summary>
			/// Snapshot of sort-relevant values keyed by attribute name, filled by
			/// FillGhostBrowsable and read by the sorter through this ghost's indexer.
			/// </summary>
			private readonly Dictionary<string, IPropertyAdapter> m_Properties = new Dictionary<string, IPropertyAdapter>();

			private IBrowsableTypeInfo m_BrowsableType;

			#endregion

			#region constructors

			public GhostBrowsable(int collectionIndex, int browsableIndex)
			{
				CollectionIndex = collectionIndex;
				BrowsableIndex = browsableIndex;
			}

			#endregion

			#region IBrowsable Members

			public bool IsLink => false;

			public bool IsDeleted => false;

			public IBrowsableTypeInfo GetBrowsableType() => m_BrowsableType;

			internal IBrowsableTypeInfo BrowsableType
			{
				set => m_BrowsableType = value;
			}

			public bool SupportsMultiRelationQuery => false;

			public IBrowsableCollection GetRelatedObjects(
				string[] relationNames,
				IBrowsingFilter filter,
				IBrowsingSorter sorter,
				string[] preloadAttributes,
				BrowsableCollectionBehavior collectionBehavior) => null;

			/// <summary>
			/// A null name throws; an unknown name returns null instead of throwing.
			/// </summary>
			public IPropertyAdapter this[string name]
			{
				get
				{
					if(name == null)
						throw new ArgumentNullException("name");
					m_Properties.TryGetValue(name, out var property);
					return property;
				}
			}

			/// <summary>
			/// Returns a new list, so changing it does not alter the stored snapshot.
			/// </summary>
			public IList<string> Properties => new List<string>(m_Properties.Keys);

			/// <summary>
			/// Never raises anything; snapshot values only change through AddProperty.
			/// </summary>
			event EventHandler IPropertyContainer.ObjectChanged
			{
				add { }
				remove { }
			}

			#endregion

			#region IServiceProvider Members

			/// <summary>
			/// IPropertyContainer resolves to the ghost itself, which gives a sorter access to the
			/// snapshot. IBrowsable resolves to the real item while the handle is allocated. Every
			/// other type yields null.
			/// </summary>
			public object GetService(Type serviceType)
			{
				if(serviceType == typeof(IPropertyContainer))
					return this;

				if(serviceType == typeof(IBrowsable) && m_RealBrowsable.IsAllocated)
					return m_RealBrowsable.Target;

				return null;
			}

			#endregion

			#region methods

			/// <summary>
			/// An allocated handle is retargeted rather than allocated again, so refilling a ghost
			/// several times keeps a single handle.
			/// </summary>
			public void SetRealBrowsable(IBrowsable realBrowsable)
			{
				if(m_RealBrowsable.IsAllocated)
					m_RealBrowsable.Target = realBrowsable;
				else
					m_RealBrowsable = GCHandle.Alloc(realBrowsable, GCHandleType.Weak);
			}

			/// <summary>
			/// A GCHandle is not released by the garbage collector, so the finalizer frees it.
			/// </summary>
			~GhostBrowsable()
			{
				if(m_RealBrowsable.IsAllocated)
					m_RealBrowsable.Free();
			}

			/// <summary>
			/// A name that is already present is overwritten, so refilling a ghost replaces earlier
			/// snapshot values instead of throwing on a duplicate key.
			/// </summary>
			public void AddProperty(string name, object value)
			{
				var propertyGhost = new PropertyAdapterLite();
				propertyGhost.PropertyName = name;
				propertyGhost.PropertyValue = value;
				if(m_Properties.ContainsKey(name))
					m_Properties[name] = propertyGhost;
				else
					m_Properties.Add(name, propertyGhost);
			}

			public void ResetProperties() => m_Properties.Clear();

			#endregion

			#region object overrides

			public override string ToString() => string.Format("GhostBrowsable({0}/{1})", CollectionIndex, BrowsableIndex);

			public override bool Equals(object obj)
			{
				if(obj is GhostBrowsable browsable)
					return CollectionIndex == browsable.CollectionIndex && BrowsableIndex == browsable.BrowsableIndex;
				return false;
			}

			/// <summary>
			/// XOR of both indexes; for example (1,2) and (2,1) share a hash, and Equals still
			/// tells them apart.
			/// </summary>
			public override int GetHashCode() => CollectionIndex.GetHashCode() ^ BrowsableIndex.GetHashCode();

			#endregion
		}

		#endregion

		#region class PropertyAdapterLite

		/// <summary>
		/// Minimal property adapter that only stores a name and a value for ghost snapshots. Every
		/// metadata member returns a fixed default, and change events are ignored.
		/// </summary>
		private sealed class PropertyAdapterLite : IPropertyAdapter, IServiceProvider
		{
			#region IPropertyAdapter Members

			private string m_Name;

			private object m_Value;

			public object PropertyValue
			{
				get => m_Value;
				set => m_Value = value;
			}

			public void SetValueWithoutCommand(object value) => m_Value = value;

			public TypeConverter TypeConverter => null;

			public object TypeEditor => null;

			public bool ReadOnly => false;

			public bool Browsable => false;

			public bool Enable => false;

			public string PropertyName
			{
				get => m_Name;
				set => m_Name = value;
			}

			public object PropertyOwner => null;

			public Type PropertyType => m_Value.GetType();

			event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
			{
				add { }
				remove { }
			}

			#endregion

			#region IServiceProvider Members

			public object GetService(Type serviceType) => null;

			#endregion
		}

		#endregion

		#region fields

		/// <summary>
		/// One ghost per item across all sub-collections, in flat order. It may lag behind the
		/// sources, which is why callers compare its length with Count and rebuild. It is set to
		/// null only by Dispose.
		/// </summary>
		private List<GhostBrowsable> m_FlatCollection = new List<GhostBrowsable>();

		#endregion

		#region constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="behavior">Specifies type of collection</param>
		public BrowsableCollectionContainer(BrowsableCollectionBehavior behavior) : base(behavior) { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="collection">Collection to initialize BrowsableCollectionContainer from</param>
		/// <exception cref="ArgumentNullException"><paramref name="collection"/> is null</exception>
		public BrowsableCollectionContainer(IBrowsableCollection collection) : base(GetBehaviorFromCollection(collection))
		{
			if(collection == null)
				throw new ArgumentNullException("collection");

			// The flat list is not built here; the indexer and CopyTo build it when its length
			// differs from Count.
			Collections.Add(collection);
			RegisterCollectionChangedEvent(collection, out _);
			RegisterObjectChangedEvent(collection);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="collection">Collection to initialize BrowsableCollectionContainer from</param>
		/// <param name="sorter">Sorter for the initial state of the two collections. Null is allowed.</param>
		/// <param name="sorted">Specifies whether the initial state of the two collections is sorted.</param>
		/// <exception cref="ArgumentNullException"><paramref name="collection"/> is null</exception>
		public BrowsableCollectionContainer(IBrowsableCollection collection, IBrowsingSorter sorter, bool sorted)
			: base(GetBehaviorFromCollection(collection))
		{
			if(collection == null)
				throw new ArgumentNullException("collection");

			Sorter = sorter;
			// The collection is re-sorted only when a sorter exists and the caller says it is not
			// already sorted.
			if(Sorter != null && !sorted)
				ApplySorterToSubCollection(collection, sorter);
			Collections.Add(collection);
			RegisterCollectionChangedEvent(collection, out _);
			RegisterObjectChangedEvent(collection);
		}

		#endregion

		#region collection related methods

		public override void AddCollection(IBrowsableCollection collection, bool sorted)
		{
			CheckDisposed();

			if(collection == null)
				throw new ArgumentNullException("collection");
			// && binds tighter than ||. The sub-collection is re-sorted when it is unsorted and a
			// sorter exists, or whenever its behavior differs from this container's. In the second
			// case the sorter may be null.
			if(!sorted && Sorter != null || Behavior != collection.Behavior)
				ApplySorterToSubCollection(collection, Sorter);

			#region DebugCollection
			// In debug mode, an item already present in any joined collection makes the whole add
			// fail before anything is registered.
			if(DebugCollection)
			{
				foreach(IBrowsable item in collection)
				{
					if(Contains(item))
						throw new DebugCollectionsException(DebugCollectionsException.CreateExceptionMessage(item));
				}
			}
			#endregion

			// InsertCollection merges the new items into the existing list. BuildFlatCollection
			// then rebuilds every ghost and re-sorts with the sorter, so the final order comes
			// from the full rebuild.
			InsertCollection(collection);
			BuildFlatCollection();
			InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
		}

		public override void RemoveCollectionAt(int index)
		{
			CheckDisposed();

			RemoveCollection(index);
			InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
		}
		
		/// <summary>
		/// Unbind the browsable collection from this container. Notice, it does not dispose the collection. 
		/// </summary>
		public override void RemoveCollection(IBrowsableCollection collection)
		{
			CheckDisposed();
			// Not disposed here; Dispose, by contrast, disposes every collection that is still
			// joined.
			RemoveCollectionAt(Collections.IndexOf(collection));
		}

		public override IEnumerator GetEnumerator()
		{
			CheckDisposed();

			return new BrowsableCollectionEnumerator(this);
		}

		#endregion

		#region overridden members

		/// <summary>
		/// Recomputed from the sub-collections on every call rather than taken from the flat list.
		/// Other members compare the two to detect a stale flat list.
		/// </summary>
		public override int Count
		{
			get
			{
				CheckDisposed();

				int count = 0;
				foreach(var item in Collections)
					count += item.Count;
				return count;
			}
		}

		public override void CopyTo(Array array, int index)
		{
			CheckDisposed();

			if(array == null)
				throw new ArgumentNullException("array");

			// Rebuilds only when the flat list is shorter than the total. Items are then written
			// in flat order into array[index], array[index + 1] and so on.
			if(m_FlatCollection == null || m_FlatCollection.Count < Count)
			{
				RebuildCompleteFlatCollection();
			}
			for(int i = 0; i < m_FlatCollection.Count; i++)
			{
				GhostBrowsable ghostBrowsable = m_FlatCollection[i];
				IBrowsable browsable = GetBrowsable(ghostBrowsable);
				array.SetValue(browsable, index + i);
			}
		}

		public override IBrowsable this[int index]
		{
			get
			{
				CheckDisposed();

				// Rebuilds when the index lies beyond the flat list or the lengths disagree.
				// BuildFlatCollection sorts whenever a sorter is set, whatever the behavior.
				if(m_FlatCollection == null || index >= m_FlatCollection.Count || Count != m_FlatCollection.Count)
				{
					BuildFlatCollection();
				}

				GhostBrowsable GhostBrowsable = m_FlatCollection[index];
				return GetBrowsable(GhostBrowsable);
			}
		}

		public override bool Contains(IBrowsable value)
		{
			CheckDisposed();

			bool result = false;
			// The loop condition stops at the first collection that reports the item, and the
			// increment clause is where Contains is called.
			for(int i = 0; (i < Collections.Count) && (result == false); result |= Collections[i].Contains(value), i++)
				;
			return result;
		}

		public override int IndexOf(IBrowsable value)
		{
			CheckDisposed();

			return IndexOf(value, 0);
		}

		public override void Refresh() { }

		/// <summary>
		/// Passing the sorter already in use returns true without re-sorting or raising events.
		/// </summary>
		public override bool ApplySorter(IBrowsingSorter sorter)
		{
			CheckDisposed();

			if(Sorter == sorter)
				return true;

			bool result = true;
			try
			{
				// Events are switched off while sub-collections re-sort, so the change events they
				// raise are ignored by HandleCollectionChangedEvent. The finally block restores
				// listening even if a sub-collection throws.
				ListenEvents = false;
				Sorter = sorter;
				foreach(var item in Collections)
				{
					// The result is true only if every sub-collection accepted the sorter.
					result &= ApplySorterToSubCollection(item, sorter);
				}
				InitFlatCollection();
				if(Sorter != null)
					m_FlatCollection.Sort(new GhostBrowsableComparer(Sorter));
			}
			finally
			{
				ListenEvents = true;
			}

			// A single hint-less reset event is raised, and only when at least one collection is
			// joined.
			if(Collections.Count != 0)
				InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());

			return result;
		}

		protected override IPropertyContainer GetPropertyContainer() => new CommonPropertyContainer(this);

		protected override bool KeepCollectionAndObjectChangedHandlers => true;

		protected override void Dispose(bool disposing)
		{
			//do this, because base.Dispose() sets the IsDisposed Flag to true
			bool wasDisposed = IsDisposed;
			// IsDisposed is read before the base call sets it. Sub-collections are therefore
			// disposed only on the first explicit disposal and not from a finalizer.
			base.Dispose(disposing);
			if(!wasDisposed && disposing)
			{
				foreach(var collection in Collections)
					collection.Dispose();
				Collections.Clear();
				m_FlatCollection = null;
			}
		}

		protected override void HandleCollectionChangedEvent(object sender, BrowsableCollectionChangedEventArgs args)
		{
			if(args == null)
				throw new ArgumentNullException("args");
			if(IsDisposed)
				return;

			if(ListenEvents == false)
				return;

			// Without hints, the flat list is reset and the original arguments are forwarded
			// unchanged.
			if(args.HasHints == false)
			{
				InitFlatCollection();
				this.InvokeCollectionChangedEvent(args);
			}
			else
			{
				// Each hint is translated from a sub-collection position to a flat position. Null
				// results, which come from senders that are not collections, are dropped.
				List<BrowsableCollectionEventArgs> argsList = new List<BrowsableCollectionEventArgs>();

				foreach(var item in args.Hints)
				{
					BrowsableCollectionEventArgs result;
					switch(item.Reason)
					{
						case BrowsableCollectionEventReason.Added:
							result = HandleCollectionChangedObjectAdded(sender, item);
							if(result != null)
								argsList.Add(result);
							break;

						case BrowsableCollectionEventReason.Removed:
							result = HandleCollectionChangedObjectRemoved(sender, item);
							if(result != null)
								argsList.Add(result);
							break;

						case BrowsableCollectionEventReason.PositionChanged:
							// Position changes are handled here only for SortedDynamic and only
							// when flagged as moves without a property change. Other moves go
							// through HandleObjectChangedEvent.
							if(Behavior == BrowsableCollectionBehavior.SortedDynamic && item.IsPositionChangeWithoutPropertyChange == true)
							{
								result = HandleObjectPositionChanged(sender, item, false);
								if(result != null)
									argsList.Add(result);
							}
							break;

						case BrowsableCollectionEventReason.Unspecified:
							break;
					}
				}
				// A full rebuild brings the flat list back in line when the incremental edits left
				// it a different length from the sources.
				if(m_FlatCollection.Count != Count)
				{
					RebuildCompleteFlatCollection();
				}
				if(argsList.Count > 0)
				{
					bool doInvalidate = false;
					foreach(var item in argsList)
					{
						// A translated OldIndex of -2 means a flat position could not be found, so
						// the batch is raised as the invalid-arguments type. NewIndex is not
						// checked.
						if(item.OldIndex == -2)
						{
							doInvalidate = true;
							break;
						}
					}

					EventArgs eventArgs;

					if(doInvalidate)
						eventArgs = new BrowsableCollectionChangedEventArgsInvalid(argsList);
					else
						eventArgs = new BrowsableCollectionChangedEventArgs(argsList);

					InvokeCollectionChangedEvent(eventArgs);
				}
			}

			#region debugging
			if(DebugCollection)
			{
				for(int i = 0; i < m_FlatCollection.Count - 1; i++)
				{
					for(int j = i + 1; j < m_FlatCollection.Count; j++)
					{
						// GhostBrowsable does not overload ==, so this compares references and
						// catches the same ghost object appearing twice.
						if(m_FlatCollection[i] == m_FlatCollection[j])
							throw new DebugCollectionsException(
								string.Format("Exception in Event {0}", args.Hints[0].Reason)
								+ string.Format("(newIndex={0},oldIndex={1})", args.Hints[0].NewIndex, args.Hints[0].OldIndex));
					}
				}
			}
			#endregion
		}

		private BrowsableCollectionEventArgs HandleCollectionChangedObjectAdded(object sender, BrowsableCollectionEventArgs e) =>
			Behavior == BrowsableCollectionBehavior.SortedDynamic ?
				HandleCollectionChangedObjectAddedSorted(sender, e) :
				HandleCollectionChangedObjectAddedNotSorted(sender, e);

		/// <summary>
		/// For a sorted insert, the flat list still uses the old sub-collection indexes at this
		/// point. For example, with item 3 added to collection 1, the ghost (1,2) still denotes the
		/// predecessor. Its flat position plus one becomes the search start for InsertElement. A
		/// missing predecessor yields -2, and nothing is inserted.
		/// </summary>
		private BrowsableCollectionEventArgs HandleCollectionChangedObjectAddedSorted(object sender, BrowsableCollectionEventArgs e)
		{
			var senderCollection = (IBrowsableCollection)sender;
			int collectionIndex = Collections.IndexOf(senderCollection);

			int newIndex = e.NewIndex;
			GhostBrowsable ghostBrowsable = new GhostBrowsable(collectionIndex, newIndex);
			FillGhostBrowsable(ghostBrowsable, e.Object);

			int position = 0;
			if(e.NewIndex > 0)
			{
				var before = new GhostBrowsable(collectionIndex, e.NewIndex - 1);
				if(m_FlatCollection.Contains(before))
					position = IndexOf(senderCollection[e.NewIndex - 1]) + 1;
				else 
					newIndex = -2;
			}
			
			if(newIndex > -2)
			{
				int i = InsertElement(e.Object, ghostBrowsable, position);
				if(i >= m_FlatCollection.Count)
					newIndex = IndexOf(senderCollection[e.NewIndex], e.NewIndex);
				else
				{
					newIndex = i;
					// After the insert, every other ghost of the same collection at or after the
					// added index moves up by one. The new ghost is skipped through j != newIndex.
					for(var j = 0; j < m_FlatCollection.Count; ++j)
					{
						var item2 = m_FlatCollection[j];
						if(j != newIndex && item2.CollectionIndex == collectionIndex && item2.BrowsableIndex >= e.NewIndex)
							item2.BrowsableIndex += 1;
					}
				}
			}
			return new BrowsableCollectionEventArgs(e.Object, e.OldIndex, newIndex, e.IsPositionChangeWithoutPropertyChange);
		}

		/// <summary>
		/// Flat behavior rebuilds everything and reports the item's position before any sorting.
		/// Any other unsorted behavior appends a ghost and reports the previous length as its flat
		/// index.
		/// </summary>
		private BrowsableCollectionEventArgs HandleCollectionChangedObjectAddedNotSorted(object sender, BrowsableCollectionEventArgs e)
		{
			var senderColection = sender as IBrowsableCollection;
			if(senderColection == null)
				return null;
			int newIndex;
			if(Behavior == BrowsableCollectionBehavior.Flat)
				newIndex = BuildFlatCollection(e.Object);
			else
			{
				var ghostBrowsable = new GhostBrowsable(Collections.IndexOf(senderColection), e.NewIndex);
				FillGhostBrowsable(ghostBrowsable, e.Object);
				newIndex = AddGhostBrowsable(ghostBrowsable);
			}
			return new BrowsableCollectionEventArgs(e.Object, e.OldIndex, newIndex, e.IsPositionChangeWithoutPropertyChange);
		}

		private BrowsableCollectionEventArgs HandleCollectionChangedObjectRemoved(object sender, BrowsableCollectionEventArgs e)
		{
			int collectionIndex = Collections.IndexOf((IBrowsableCollection)sender);
			int oldIndex = e.OldIndex;
			// A negative OldIndex is passed through unchanged, and the flat list is left as it is.
			if(oldIndex > -1)
			{
				// First, find Index in Flatlist ..
				var ghostBrowsable = new GhostBrowsable(collectionIndex, oldIndex);
				oldIndex = m_FlatCollection.IndexOf(ghostBrowsable);
				if(oldIndex >= 0)
				{
					// Ok found the Object => remove it ...
					foreach(var item in m_FlatCollection)
					{
						// Example: in collection 0 with items 0..4, removing 2 turns ghosts (0,3)
						// and (0,4) into (0,2) and (0,3). The removed ghost keeps index 2 because
						// of the strict >, and RemoveAt then drops it by its flat position.
						if(item.CollectionIndex == collectionIndex && item.BrowsableIndex > e.OldIndex)
							item.BrowsableIndex--;
					}
					m_FlatCollection.RemoveAt(oldIndex);
				}
				else
				{
					// we should never get here, since flat array is supposed to contain this item
					oldIndex = -2;
				}
			}
			return new BrowsableCollectionEventArgs(e.Object, oldIndex, e.NewIndex, e.IsPositionChangeWithoutPropertyChange);
		}

		/// <summary>
		/// Dispatches on the direction of the move within the source collection. By default it
		/// raises its own single-hint event; HandleCollectionChangedEvent passes false so the
		/// result can join its batch.
		/// </summary>
		private BrowsableCollectionEventArgs HandleObjectPositionChanged(object sender, BrowsableCollectionEventArgs e, bool invokeEvent = true)
		{
			int collectionIndex = Collections.IndexOf((IBrowsableCollection)sender);
			int newI;
			int oldI;
			if(e.OldIndex < e.NewIndex)
				HandleObjectPositionLarger(e, collectionIndex, out newI, out oldI);
			else if(e.OldIndex == e.NewIndex)
				HandleObjectPositionEqual(e, collectionIndex, out newI, out oldI);
			else
				HandleObjectPositionSmaller(e, collectionIndex, out newI, out oldI);
			var tmp = new BrowsableCollectionEventArgs(e.Object, oldI, newI, e.IsPositionChangeWithoutPropertyChange);
			if(invokeEvent)
				InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(tmp));
			return tmp;
		}

		/// <summary>
		/// The item moved to a later position in its source collection. The sorter compares it with
		/// the current last flat entry. If it sorts after the last entry, it is removed, later
		/// ghosts of its collection shift down, and it is re-added near the end. Otherwise the
		/// target is searched from NewIndex and the item is reinserted there. Without a sorter,
		/// compare is null and the list is rebuilt, with -2 as the old index.
		/// </summary>
		private void HandleObjectPositionLarger(BrowsableCollectionEventArgs e, int collectionIndex, out int newI, out int oldI)
		{
			if(m_FlatCollection.Count < Count)
				RebuildCompleteFlatCollection();
			var ghostBrowsable = new GhostBrowsable(collectionIndex, e.OldIndex);
			oldI = m_FlatCollection.IndexOf(ghostBrowsable);
			if(oldI == -1)
				oldI = -2;
			ghostBrowsable = new GhostBrowsable(collectionIndex, e.NewIndex);
			var last = m_FlatCollection[m_FlatCollection.Count - 1];
			// Refreshes the last entry's snapshot from its live item, so the comparison uses
			// current values.
			FillGhostBrowsable(last, last.GetService<IBrowsable>());
			int? compare = Sorter?.Compare(e.Object, last);
			if((compare != null) && (compare > 0))
			{
				m_FlatCollection.RemoveAt(oldI);
				newI = -2;
				for(int i = oldI; i < m_FlatCollection.Count; i++)
				{
					var item = m_FlatCollection[i];
					if(item.CollectionIndex == collectionIndex)
						item.BrowsableIndex--;
				}
				ghostBrowsable = new GhostBrowsable(collectionIndex, e.NewIndex);
				// Re-added only when the removal leaves the flat list exactly one short of Count;
				// otherwise newI stays -2.
				if(m_FlatCollection.Count + 1 == Count)
					newI = InsertElement(e.Object, ghostBrowsable, m_FlatCollection.Count - 1);
			}
			else if((compare != null) && (compare <= 0))
			{
				newI = e.NewIndex < m_FlatCollection.Count ? m_FlatCollection.IndexOf(ghostBrowsable, e.NewIndex) : -2;
				for(int i = oldI; i <= newI; i++)
				{
					var item = m_FlatCollection[i];
					if(item.CollectionIndex == collectionIndex)
						item.BrowsableIndex--;
				}
				ghostBrowsable = new GhostBrowsable(collectionIndex, e.NewIndex);
				FillGhostBrowsable(ghostBrowsable, e.Object);
				m_FlatCollection.RemoveAt(oldI);
				// Clamps the insert start into the list after the removal, so newI ends up between
				// 0 and Count - 1.
				newI = m_FlatCollection.Count > newI ? newI : m_FlatCollection.Count - 1;
				newI = newI > -1? newI : 0;
				newI = InsertElement(e.Object, ghostBrowsable, newI);
			}
			else
			{
				oldI = -2;
				newI = BuildFlatCollection(e.Object);
			}
		}

		/// <summary>
		/// Same source position, but a property change may require a different flat position. The
		/// item is removed and reinserted by scanning from the start, or from near the end when it
		/// sorts after the last entry. No sibling indexes change because the source position is
		/// unchanged.
		/// </summary>
		private void HandleObjectPositionEqual(BrowsableCollectionEventArgs e, int collectionIndex, out int newI, out int oldI)
		{
			if(m_FlatCollection.Count < Count)
				RebuildCompleteFlatCollection();
			var ghostBrowsable = new GhostBrowsable(collectionIndex, e.OldIndex);
			oldI = m_FlatCollection.IndexOf(ghostBrowsable);
			if(oldI == -1)
				oldI = -2;
			var last = m_FlatCollection[m_FlatCollection.Count - 1];
			FillGhostBrowsable(last, last.GetService<IBrowsable>());
			int? compare = Sorter?.Compare(e.Object, last);
			if((compare != null) && (compare > 0))
			{
				m_FlatCollection.RemoveAt(oldI);
				newI = -2;
				if(m_FlatCollection.Count + 1 == Count)
					newI = InsertElement(e.Object, ghostBrowsable, m_FlatCollection.Count - 1);
			}
			else if((compare != null) && (compare <= 0))
			{
				FillGhostBrowsable(ghostBrowsable, e.Object);
				m_FlatCollection.RemoveAt(oldI);
				newI = InsertElement(e.Object, ghostBrowsable, 0);
			}
			else
			{
				oldI = -2;
				newI = BuildFlatCollection(e.Object);
			}
		}

		/// <summary>
		/// The item moved to an earlier source position. compare starts at -1, so an empty flat
		/// list, a missing sorter or an item sorting after the last entry all give -2 for both
		/// indexes with no edit. Otherwise the search starts at the ghost of the new predecessor
		/// (NewIndex - 1). The item is reinserted there, and siblings between the new and old flat
		/// positions move up by one.
		/// </summary>
		private void HandleObjectPositionSmaller(BrowsableCollectionEventArgs e, int collectionIndex, out int newI, out int oldI)
		{
			if(m_FlatCollection.Count < Count)
				RebuildCompleteFlatCollection();
			var ghostBrowsable = new GhostBrowsable(collectionIndex, e.NewIndex - 1);
			int compare = -1;
			if(m_FlatCollection.Count > 0)
			{
				var last = m_FlatCollection[m_FlatCollection.Count - 1];
				FillGhostBrowsable(last, last.GetService<IBrowsable>());
				if(Sorter != null)
					compare = Sorter.Compare(last, e.Object);
			}
			if(compare < 0)
			{
				newI = -2;
				oldI = -2;
			}
			else
			{
				if(e.NewIndex == 0)
					newI = 0;
				else
					newI = e.NewIndex < m_FlatCollection.Count ? m_FlatCollection.IndexOf(ghostBrowsable, e.NewIndex - 1) : -2;
				ghostBrowsable = new GhostBrowsable(collectionIndex, e.OldIndex);
				var ghostBrowsable2 = new GhostBrowsable(collectionIndex, e.NewIndex);
				FillGhostBrowsable(ghostBrowsable2, e.Object);
				oldI = m_FlatCollection.IndexOf(ghostBrowsable);
				// Only removed when the old flat position is known.
				if(oldI >= 0)
					m_FlatCollection.RemoveAt(oldI);
				newI = InsertElement(e.Object, ghostBrowsable2, newI);
				if(oldI < 0)
				{
					oldI = -2;
					// When the old position was unknown, every later ghost of the same collection
					// is shifted, because the extent of the move cannot be bounded.
					for(int i = newI + 1; i < m_FlatCollection.Count; i++)
					{
						var item2 = m_FlatCollection[i];
						if(item2.CollectionIndex == collectionIndex)
							item2.BrowsableIndex++;
					}
				}
				else
				{
					for(int i = newI + 1; i <= oldI; i++)
					{
						var item2 = m_FlatCollection[i];
						if(item2.CollectionIndex == collectionIndex)
							item2.BrowsableIndex++;
					}
				}
			}
		}

		protected override void HandleObjectChangedEvent(object sender, BrowsableChangedEventArgs e)
		{
			if(e == null)
				throw new ArgumentNullException("e");
			if(IsDisposed)
				return;
			// For unsorted behaviors, a changed item whose source position has no ghost triggers a
			// full flat rebuild. No position translation is done.
			if(Behavior != BrowsableCollectionBehavior.SortedDynamic)
			{
				if(sender is IBrowsableCollection senderCollection)
				{
					var ghostBrowsable = new GhostBrowsable(Collections.IndexOf(senderCollection), senderCollection.IndexOf(e.Object));
					if(!m_FlatCollection.Contains(ghostBrowsable))
					{
						FillGhostBrowsable(ghostBrowsable, e);
						BuildFlatCollection(ghostBrowsable);
					}
				}
			}
			else
			{
				var att = false;
				if(Sorter != null)
				{
					// Decides whether the changed attribute is one the sorter orders by; only then
					// can the item's flat position change.
					foreach(var sortOrder in Sorter.GetSortOrders())
					{
						if(sortOrder.AttributeName == e.AttributeName)
						{
							att = true;
							break;
						}
					}
				}
				// Without position data, a sort-relevant change resets the flat list and raises a
				// reset event. The object event is then forwarded with both positions set to -2.
				if(!(e is BrowsableChangedEventArgsWithPosition pos))
				{
					if(att)
					{
						InitFlatCollection();
						InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
					}
					e = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName, e.OldValue, -2, -2);
				}
				else
				{
					// -1 on either side disables move handling, while differing positions force it
					// even for attributes that are not sort-relevant. When both are -2, the
					// arguments are forwarded unchanged.
					if(pos.OldPosition == -1 || pos.NewPosition == -1)
						att = false;
					else if(pos.OldPosition != pos.NewPosition)
						att = true;
					if(pos.OldPosition != -2 || pos.NewPosition != -2)
					{
						if(att)
						{
							// This call raises its own collection-changed event. The object event
							// then carries the translated flat indexes.
							var tmp = HandleObjectPositionChanged(sender, new BrowsableCollectionEventArgs(pos.Object, pos.OldPosition, pos.NewPosition));
							pos = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName, e.OldValue, tmp.OldIndex, tmp.NewIndex);
						}
						else
						{
							// With no move, the item's current flat index is reported as both old
							// and new position.
							int index = IndexOf(e.Object);
							pos = new BrowsableChangedEventArgsWithPosition(e.Object, e.AttributeName, e.OldValue, index, index);
						}
					}
					e = pos;
				}
			}

			this.InvokeObjectChangedEvent(e);
		}
		#endregion

		#region helper methods

		#region dynamic flat list handling

		private int AddGhostBrowsable(GhostBrowsable ghost)
		{
			var result = m_FlatCollection.Count;
			m_FlatCollection.Add(ghost);
			return result;
		}

		/// <summary>
		/// Discards the flat list and rebuilds only when both the previous flat length and Count
		/// are at least 1. An empty previous list stays empty until the indexer or another member
		/// rebuilds it.
		/// </summary>
		private void InitFlatCollection()
		{
			int cnt = m_FlatCollection.Count;
			m_FlatCollection = new List<GhostBrowsable>();
			if(Math.Min(cnt, Count) - 1 >= 0)
				BuildFlatCollection();
		}

		/// <summary>
		/// Searches every collection that holds the value, starting at startIndex in the flat list.
		/// A miss triggers a full rebuild and one retry. Each collection that holds the value
		/// overwrites the result, so the last one wins, and -1 means no collection holds it.
		/// </summary>
		private int IndexOf(IBrowsable value, int startIndex)
		{
			int result = -1;

			for(int ind1 = 0; ind1 < Collections.Count; ind1++)
			{
				var searchIndex = Collections[ind1].IndexOf(value);
				if(searchIndex >= 0)
				{
					var index = new GhostBrowsable(ind1, searchIndex);
					if(m_FlatCollection != null && m_FlatCollection.Count > startIndex)
					{
						result = m_FlatCollection.IndexOf(index, startIndex);
					}
					if(result < 0)
					{
						BuildFlatCollection(value);
						result = m_FlatCollection.IndexOf(index, startIndex);
					}
				}
			}

			return result;
		}

		private int InsertElement(IBrowsable element, GhostBrowsable ghost, int position)
		{
			if(m_FlatCollection == null)
				m_FlatCollection = new List<GhostBrowsable>();
			// The snapshot is filled before comparing, because the sorter reads existing entries
			// through their stored values.
			if(Sorter != null)
				FillGhostBrowsable(ghost, element);
			if(m_FlatCollection.Count == 0)
				return AddGhostBrowsable(ghost);
			else
			{
				if(Sorter == null)
					return AddGhostBrowsable(ghost);
				else
				{
					int flatPosition = -1;
					// Takes the first slot from position onward where the element fits, so the
					// start position bounds the search. If no slot fits, the element is appended.
					for(int collectionIdx = position; collectionIdx < m_FlatCollection.Count && flatPosition < 0; collectionIdx++)
					{
						if(FitsInFlatCollectionAt(element, ghost, collectionIdx) == true)
							flatPosition = collectionIdx;
					}
					if(flatPosition >= 0)
					{
						//-- Insert into internal flat collection
						m_FlatCollection.Insert(flatPosition, ghost);
						return flatPosition;
					}
					else
					{
						//-- Insert at end of internal flat collection
						return AddGhostBrowsable(ghost);
					}
				} // of else of if(Sorter == null)
			}
		}

		/// <summary>
		/// With a sorter, the element fits before any entry that sorts after it. It also fits
		/// before an equal entry from another collection, or before an equal entry from the same
		/// collection at the same or a higher source index. Example: with snapshots [10,20,30], a
		/// 20 from collection 1 fits at 1 before collection 0's 20. Without a sorter, every
		/// existing slot fits.
		/// </summary>
		private bool FitsInFlatCollectionAt(IBrowsable element, GhostBrowsable elementGhost, int position)
		{
			if(position >= m_FlatCollection.Count)
			{
				return false;
			}
			else
			{
				if(Sorter != null)
				{
					var posExemplar = m_FlatCollection[position];
					int compareResult = Sorter.Compare(element, posExemplar);

					if(compareResult < 0)
						//is smaller than this element
						return true;
					else if(compareResult == 0)
						//is equal to this element
						return elementGhost.CollectionIndex != posExemplar.CollectionIndex || elementGhost.BrowsableIndex <= posExemplar.BrowsableIndex;
					else
						//is greater than this element
						return false;
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Registers the collection's events before merging its items. The merge runs only when a
		/// sorter exists and the flat list is non-empty. Each search starts just after the previous
		/// insert, so items are placed in their own order, and the loop stops once the search start
		/// reaches the end of the list.
		/// </summary>
		private void InsertCollection(IBrowsableCollection collection)
		{
			Collections.Add(collection);
			RegisterCollectionChangedEvent(collection, out _);
			RegisterObjectChangedEvent(collection);
			RegisterTypeChangedEventIfNeeded(collection);
			int newIndex = Collections.Count - 1;
			if((Sorter != null) && (m_FlatCollection != null) && m_FlatCollection.Count > 0)
			{
				for(int i = 0, j = 0; (j < collection.Count) && (i < m_FlatCollection.Count); j++)
				{
					i = InsertElement(collection[j], new GhostBrowsable(newIndex, j), i) + 1;
				}
			}
		}

		/// <summary>
		/// Events are removed first, so the removed collection's changes no longer reach this
		/// container.
		/// </summary>
		private void RemoveCollection(int index)
		{
			// Unregister Events
			UnregisterAllEvents(Collections[index]);

			Collections.RemoveAt(index);

			// Alle Einträge bzgl. der Collection  löschen auf die wir uns hier beziehen ..
			// und alle Höheren runterzählen
			for(int i = 0; i < m_FlatCollection.Count; i++)
			{
				var item = m_FlatCollection[i];
				if(item.CollectionIndex > index)
					item.CollectionIndex--;
				else if(item.CollectionIndex == index)
				{
					m_FlatCollection.RemoveAt(i);
					// Steps back after RemoveAt so the element moved into slot i is not skipped.
					i--;
				}
			}
		}

		/// <summary>
		/// Rebuilds every ghost in collection order and records where value appears, compared by
		/// reference, before sorting. Example: with collections of 2 and 3 items, item 1 of the
		/// second collection gives 3. Sorting happens only for SortedDynamic, so a sorted list may
		/// place the item elsewhere. The result is -1 if value is absent.
		/// </summary>
		private int BuildFlatCollection(IBrowsable value)
		{
			if(m_FlatCollection == null)
				m_FlatCollection = new List<GhostBrowsable>();
			else
				m_FlatCollection.Clear();

			int resultIndex = -1;
			int browsableIndex = -1;

			for(int ind1 = 0; ind1 < Collections.Count; ind1++)
			{
				var coll = Collections[ind1];
				for(int ind2 = 0; ind2 < coll.Count; ind2++)
				{
					browsableIndex++;
					IBrowsable browsable = coll[ind2];
					if(browsable == value)
						resultIndex = browsableIndex;
					var index = new GhostBrowsable(ind1, ind2);
					FillGhostBrowsable(index, browsable);
					m_FlatCollection.Add(index);
				}
			}

			if(Behavior == BrowsableCollectionBehavior.SortedDynamic && Sorter != null)
			{
				m_FlatCollection.Sort(new GhostBrowsableComparer(Sorter));
			}

			return resultIndex;
		}

		/// <summary>
		/// Sorts whenever a sorter is set, unlike RebuildCompleteFlatCollection, which sorts only
		/// for SortedDynamic.
		/// </summary>
		private void BuildFlatCollection()
		{
			// create new list of needed capacity -> too less capacity explodes
			if(m_FlatCollection == null)
				m_FlatCollection = new List<GhostBrowsable>(Count);
			else
				m_FlatCollection.Clear();

			for(int ind1 = 0; ind1 < Collections.Count; ind1++)
			{
				for(int ind2 = 0; ind2 < Collections[ind1].Count; ind2++)
				{
					var index = new GhostBrowsable(ind1, ind2);
					IBrowsable elem = Collections[ind1][ind2];
					FillGhostBrowsable(index, elem);
					m_FlatCollection.Add(index);
				}
			}

			if(Sorter != null)
			{
				m_FlatCollection.Sort(new GhostBrowsableComparer(Sorter));
			}
		}

		/// <summary>
		/// Same full rebuild as BuildFlatCollection(), but the sort depends on SortedDynamic
		/// behavior as well as a sorter.
		/// </summary>
		private void RebuildCompleteFlatCollection()
		{
			// create new list of needed capacity -> too less capacity explodes
			if(m_FlatCollection == null)
				m_FlatCollection = new List<GhostBrowsable>(Count);
			else
				m_FlatCollection.Clear();

			for(int ind1 = 0; ind1 < Collections.Count; ind1++)
			{
				for(int ind2 = 0; ind2 < Collections[ind1].Count; ind2++)
				{
					var index = new GhostBrowsable(ind1, ind2);
					IBrowsable elem = Collections[ind1][ind2];
					FillGhostBrowsable(index, elem);
					m_FlatCollection.Add(index);
				}
			}

			if(Behavior == BrowsableCollectionBehavior.SortedDynamic && Sorter != null)
			{
				m_FlatCollection.Sort(new GhostBrowsableComparer(Sorter));
			}
		}

		/// <summary>
		/// Passes the change arguments along, so the changed attribute is recorded with its old
		/// value.
		/// </summary>
		private void FillGhostBrowsable(GhostBrowsable ghostBrowsable, BrowsableChangedEventArgs e) => FillGhostBrowsable(ghostBrowsable, e.Object, e);

		private void FillGhostBrowsable(GhostBrowsable ghostBrowsable, IBrowsable element, BrowsableChangedEventArgs e = null)
		{
			if(element != null)
			{
				ghostBrowsable.BrowsableType = element.GetBrowsableType();
				ghostBrowsable.SetRealBrowsable(element);
			}
			if(Sorter != null)
			{
				for(int i = 0; i < Sorter.GetSortOrders().Length; i++)
				{
					foreach(var att in SortOrderHelper.GetSortRelevantAttributes(Sorter.GetSortOrders()[i]))
					{
						// For the attribute named in a change event, the old value is stored, so
						// the snapshot keeps the value from before the change. Other sort
						// attributes are read live through the element's property container.
						if(e != null && string.Equals(e.AttributeName, att, StringComparison.InvariantCulture))
						{
							ghostBrowsable.AddProperty(e.AttributeName, e.OldValue);
						}
						else
						{
							var propertyContainer = ServiceProviderHelper.AccessService<IPropertyContainer>(element);
							if(propertyContainer != null)
							{
								var property = propertyContainer[att];
								if(property != null)
									ghostBrowsable.AddProperty(att, property.PropertyValue);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves through the current collection list, so ghost indexes must stay in step with
		/// the sub-collections for this to return the right item.
		/// </summary>
		private IBrowsable GetBrowsable(GhostBrowsable di) => Collections[di.CollectionIndex][di.BrowsableIndex];

		/// <summary>
		/// IBrowsableCollectionEx also receives this container's behavior. A plain collection is
		/// asked only when a sorter is given; a null sorter returns false without calling it.
		/// </summary>
		private bool ApplySorterToSubCollection(IBrowsableCollection collection, IBrowsingSorter sorter) =>
			(collection is IBrowsableCollectionEx collectionEx) ? collectionEx.ApplySorter(sorter, Behavior) :
				(sorter != null && collection.ApplySorter(sorter));

		#endregion

		#endregion
	}
}
