using System;
using System.Collections;
using Siemens.Automation.Basics.Browsing.Wrappers;
using Siemens.Automation.ComponentContracts;

#pragma warning disable CS0067

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Wraps an existing <see cref="IBrowsableCollection"/> but can be used in places where 
	/// a specific implementation of <see cref="IBrowsableCollection"/> is needed.
	/// </summary>
	[PublicUse]
	public sealed class BrowsableCollectionView : IBrowsableCollection
	{
		#region Member variables

		/// <summary>
		/// The wrapped <see cref="IBrowsableCollection"/>.
		/// </summary>
		private readonly IBrowsableCollection m_BrowsableCollection;

		/// <summary>
		/// <see cref="IBrowsableCollection"/> wrapped as <see cref="IBrowsableCollectionEvents"/>.
		/// </summary>
		private readonly IBrowsableCollectionEvents m_BrowsableCollectionEvents;

		/// <summary>
		/// <see cref="IBrowsableCollection"/> wrapped as <see cref="IBrowsableEvents"/>.
		/// </summary>
		private readonly IBrowsableEvents m_BrowsableEvents;

		/// <summary>
		/// <see cref="IBrowsableCollection"/> wrapped as <see cref="IServiceProvider"/>.
		/// </summary>
		private readonly IServiceProvider m_ServiceProvider;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="BrowsableCollectionView"/> class.
		/// </summary>
		/// <param name="browsableCollection">The <see cref="IBrowsableCollection"/>.</param>
		public BrowsableCollectionView(IBrowsableCollection browsableCollection)
		{
			// A null source is rejected here so that every member below can forward without its
			// own null check.
			if (browsableCollection == null)
				throw new ArgumentNullException("browsableCollection");

			m_BrowsableCollection = browsableCollection;
			// Each event and service interface is resolved once from the same source and kept, so
			// subscribe and unsubscribe always reach the same wrapper instance.
			m_BrowsableCollectionEvents = BrowsableCollectionEvents.For(browsableCollection);
			m_BrowsableEvents = BrowsableEvents.For(browsableCollection);
			m_ServiceProvider = ServiceProvider.For(browsableCollection);
		}

		#region IBrowsableCollection Members

		#region ICollection

		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		/// <returns>An System.Collections.IEnumerator that can be used to iterate through the collection</returns>
		public IEnumerator GetEnumerator()
		{
			// The enumerator belongs to the wrapped collection, so changes to that collection
			// during iteration behave exactly as they would on the source itself.
			return m_BrowsableCollection.GetEnumerator();
		}

		/// <summary>
		/// Copies the elements of the ICollection to an System.Array, starting at a particular System.Array index.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional System.Array that is the destination of the elements
		/// copied from ICollection. The System.Array must have zero-based indexing.
		/// </param>
		/// <param name="index">
		/// The zero-based index in array at which copying begins.
		/// </param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is outside the range of valid indexes for the destination.</exception>
		/// <exception cref="System.ArgumentException">The number of elements in the source ICollection is greater than the available space from index to the end of the destination array.</exception>
		public void CopyTo(Array array, int index)
		{
			// Range and size checks on the target array are left to the wrapped collection; this
			// view adds none of its own.
			m_BrowsableCollection.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the number of elements contained in the ICollection.
		/// </summary>
		public int Count => m_BrowsableCollection.Count;

		/// <summary>
		/// Gets an object that can be used to synchronize access to the ICollection.
		/// </summary>
		public object SyncRoot => m_BrowsableCollection.SyncRoot;

		/// <summary>
		/// Gets a value indicating whether access to the ICollection is synchronized (thread safe).
		/// </summary>
		public bool IsSynchronized => m_BrowsableCollection.IsSynchronized;

		#endregion

		#region IDisposable

		/// <summary>
		/// Disposing the view disposes the wrapped collection as well, so a view must not be
		/// disposed while the source is still in use elsewhere.
		/// </summary>
		public void Dispose()
		{
			m_BrowsableCollection.Dispose();
		}

		#endregion

		#region Indexer

		/// <summary>
		/// see <see cref="IList"/>.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The element.</returns>
		public IBrowsable this[int index] => m_BrowsableCollection[index];

		#endregion

		#region IBrowsableCollection initialization

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public int PageSize
		{
			get => m_BrowsableCollection.PageSize;
			// Setting the page size changes the wrapped collection, so every other holder of the
			// same source sees the new value.
			set => m_BrowsableCollection.PageSize = value;
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public void SetPreloadAttributes(string[] value)
		{
			// The preload attribute array is handed through unchanged; any validation or copying
			// is up to the wrapped collection.
			m_BrowsableCollection.SetPreloadAttributes(value);
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public string[] GetPreloadAttributes()
		{
			return m_BrowsableCollection.GetPreloadAttributes();
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public BrowsableCollectionBehavior Behavior => m_BrowsableCollection.Behavior;

		#endregion

		#region IBrowsableCollection operations

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public bool Contains(IBrowsable value)
		{
			return m_BrowsableCollection.Contains(value);
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public int IndexOf(IBrowsable value)
		{
			return m_BrowsableCollection.IndexOf(value);
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public void Refresh()
		{
			m_BrowsableCollection.Refresh();
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public IBrowsingFilter CloneFilter()
		{
			return m_BrowsableCollection.CloneFilter();
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public IBrowsingSorter CloneSorter()
		{
			return m_BrowsableCollection.CloneSorter();
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public bool ApplyFilter(IBrowsingFilter filter)
		{
			// Filtering and sorting act on the wrapped collection itself, not on a separate copy
			// held by this view.
			return m_BrowsableCollection.ApplyFilter(filter);
		}

		/// <summary>
		/// see <see cref="IBrowsableCollection"/>.
		/// </summary>
		public bool ApplySorter(IBrowsingSorter sorter)
		{
			return m_BrowsableCollection.ApplySorter(sorter);
		}

		#endregion

		#region IBrowsableCollectionEvents Members

		/// <summary>
		/// The <see cref="E:CollectionChangedEvent"/> event.
		/// </summary>
		public event BrowsableCollectionChangedEventHandler CollectionChangedEvent
		{
			// Handlers are attached to the wrapper built in the constructor, so removing a handler
			// only works through this same view.
			add => m_BrowsableCollectionEvents.CollectionChangedEvent += value;
			remove => m_BrowsableCollectionEvents.CollectionChangedEvent -= value;
		}

		#endregion

		#region IBrowsableEvents Members

		/// <summary>
		/// Object and type change notifications come straight from the wrapped collection; this
		/// view raises none of its own.
		/// </summary>
		public event BrowsableChangedEventHandler ObjectChangedEvent
		{
			add => m_BrowsableEvents.ObjectChangedEvent += value;
			remove => m_BrowsableEvents.ObjectChangedEvent -= value;
		}

		public event EventHandler<BrowsableTypeChangedEventArgs> TypeChangedEvent
		{
			add => m_BrowsableEvents.TypeChangedEvent += value;
			remove => m_BrowsableEvents.TypeChangedEvent -= value;
		}

		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Service lookups are answered by the wrapper around the source collection, so this view
		/// offers no services beyond those of the source.
		/// </summary>
		public object GetService(Type serviceType)
		{
			return m_ServiceProvider.GetService(serviceType);
		}

		#endregion

		#endregion
	}
}
