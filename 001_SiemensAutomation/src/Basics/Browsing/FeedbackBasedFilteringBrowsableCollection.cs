/*
 * Keeps a filtered view in step with a source collection. Added elements enter the view only if
 * they match the filter, and removed elements are taken out. Object changes and position changes
 * in the source are ignored. After a full resynchronization the current sorter is applied again.
 */
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
  /// <summary>
  ///   Filtering collection that follows the additions and removals of its source collection.
  /// </summary>
  /// <seealso cref="FilteringBrowsableCollectionBase"/>
  [PublicUse]
  public sealed class FeedbackBasedFilteringBrowsableCollection : FilteringBrowsableCollectionBase
  {
    #region Constructors

    public FeedbackBasedFilteringBrowsableCollection(IBrowsableCollection sourceCollection, BrowsableCollectionBehavior behavior)
      : base(sourceCollection, behavior)
    {
    }

    #endregion

    /// <summary>
    /// A changed source object is not re-tested against the filter here.
    /// </summary>
    protected override void OnSourceObjectChanged(object sender, BrowsableChangedEventArgs e)
    {
    }

    protected override void OnSourceCollectionChangedBrowsableAdded(IBrowsable addedElement)
    {
      if (MatchesFilter(addedElement))
        this.FilteredCollection.Add(addedElement);
    }

    protected override void OnSourceCollectionChangedBrowsableRemoved(IBrowsable removedElement)
    {
      // Removal skips the filter check, so every removed element is passed to Remove.
      this.FilteredCollection.Remove(removedElement);
    }

    protected override void OnSourceCollectionChangedBrowsablePositionChanged(IBrowsable element)
    {
    }

    protected override void SynchronizeWithSourceCollection()
    {
      base.SynchronizeWithSourceCollection();
      // A null sorter, or one without sort orders, leaves the order from the base synchronization
      // unchanged.
      if (this.Sorter != null && this.Sorter.GetSortOrders().Length > 0)
      {
        this.FilteredCollection.ApplySorter(Sorter);
      }
    }
  }
}
