using System;
using Siemens.Automation.ComponentContracts;

#pragma warning disable CS0067

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Defines a browsable collection that wraps existing browsable collections and only
	/// exposes those browsables that match the <see cref="IBrowsingFilter"/> that can be
	/// set on this collection.
	/// </summary>
	[PublicUse]
	public sealed class FilteringBrowsableCollection : FilteringBrowsableCollectionBase
	{
		private readonly SourceCollectionSynchronization m_SourceCollectionSynchronization;

		public FilteringBrowsableCollection(IBrowsableCollection sourceCollection, BrowsableCollectionBehavior behavior)
			: base(sourceCollection, behavior)
		{
			m_SourceCollectionSynchronization = SourceCollectionSynchronization.Partial;
		}

		public FilteringBrowsableCollection(
			IBrowsableCollection sourceCollection,
			SourceCollectionSynchronization sourceCollectionSynchronization,
			BrowsableCollectionBehavior behavior)
			: base(sourceCollection, behavior)
		{
			m_SourceCollectionSynchronization = sourceCollectionSynchronization;
		}

		protected override void OnSourceObjectChanged(object sender, BrowsableChangedEventArgs e)
		{
			if (FilteredCollectionView.Contains(e.Object))
			{
				// An object that no longer passes the filter is dropped, and one that starts
				// passing is added, so property changes can move objects in or out of the view.
				if (!MatchesFilter(e.Object))
					FilteredCollection.Remove(e.Object);
			}
			else
			{
				if (MatchesFilter(e.Object))
					FilteredCollection.Add(e.Object);
			}
		}

		protected override bool CanPartiallySynchronizeWithSourceCollection(BrowsableCollectionChangedEventArgs e)
		{
			// Any synchronization setting other than Partial turns down partial updates, whatever
			// the base class would allow.
			return m_SourceCollectionSynchronization == SourceCollectionSynchronization.Partial
				&& base.CanPartiallySynchronizeWithSourceCollection(e);
		}

		protected override void OnSourceCollectionChangedBrowsableAdded(IBrowsable addedElement)
		{
			if (MatchesFilter(addedElement))
				FilteredCollection.Add(addedElement);
		}

		protected override void OnSourceCollectionChangedBrowsableRemoved(IBrowsable removedElement)
		{
			// The element is removed even if it never passed the filter; this relies on the
			// collection's Remove accepting items it does not hold.
			FilteredCollection.Remove(removedElement);
		}

		protected override void OnSourceCollectionChangedBrowsablePositionChanged(IBrowsable element)
		{
			/* Because the filtering browsable collection only filters objects, the position of
                * browsables will not change and we can simply ignore this event here. */
		}
	}
}
