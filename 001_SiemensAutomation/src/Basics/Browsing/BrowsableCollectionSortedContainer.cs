using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ComponentContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Automation.Basics.Browsing
{
  /// <summary>
  /// Offers additional functionality by just having this wrapper for creating a passive and flat read only introspectable.
  /// </summary>
  [PublicImplements]
  public class BrowsableCollectionSortedContainer : BrowsableCollectionContainerBase
  {
    #region Fields

    /// <summary>
    /// Flat view merged from all child collections. Changes to the child list and sorter changes
    /// rebuild it completely; child hints patch it in place.
    /// </summary>
    private readonly IContainerItemListFacade m_FlatCollection;
    /// <summary>
    /// Output hints gathered between the start and end of a bulk bracket. They are raised together
    /// when the bracket ends.
    /// </summary>
    private readonly List<BrowsableCollectionEventArgs> m_CorrectedHintsDuringBulk;
    private bool m_DisposeChildCollections;

    #endregion

    #region Constructors


    /// <summary>
    /// Constructor.
    /// </summary>
    public BrowsableCollectionSortedContainer(BrowsableCollectionBehavior behavior)
      : this(behavior, new ContainerItemListFacade())
    {
    }



    internal BrowsableCollectionSortedContainer(BrowsableCollectionBehavior behavior, IContainerItemListFacade containerItemListFacade)
      : base(behavior)
    {
      this.m_FlatCollection = containerItemListFacade;
      this.m_CorrectedHintsDuringBulk = new List<BrowsableCollectionEventArgs>();
    }



    #endregion

    #region Public Property


    /// <summary>
    /// Gets or sets whether the child collections are disposed together with this container.
    /// </summary>
    public bool DisposeChildCollections
    {
      [SuppressMessage(
        "Siemens.Automation.Measurement.I0300PerformanceRules", 
        "I03025:ShortMethodBody",
        Justification = "Performance is not affected as automatic call path optimization applies")]
      get { return m_DisposeChildCollections; }
      [SuppressMessage(
        "Siemens.Automation.Measurement.I0300PerformanceRules", 
        "I03025:ShortMethodBody",
        Justification = "Performance is not affected as automatic call path optimization applies")]
      set { m_DisposeChildCollections = value; }
    }


    #endregion

    #region Public Methods + IBrowsableCollection


    /// <summary>
    /// Adds a collection to the container.
    /// </summary>
    /// <param name="collection">The collection.</param>
    /// <param name="sorted">The sorted flag.</param>
    /// <exception cref="ArgumentNullException">If the collection is null.</exception>
    public override void AddCollection(IBrowsableCollection collection, bool sorted)
    {
      CheckDisposed();

      if (collection == null)
      {
        throw new ArgumentNullException("collection");
      }

      // The child must be in Collections before the rebuild, because BuildFlatCollection reads
      // Collections.
      Collections.Add(collection);

      m_FlatCollection.BuildFlatCollection(Collections, Sorter);

      bool dummy;
      RegisterCollectionChangedEvent(collection, out dummy);
      RegisterObjectChangedEvent(collection);
      RegisterTypeChangedEventIfNeeded(collection);

      // Raised without hints, so viewers treat it as an unspecific change and reread everything.
      InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
    }


    /// <summary>
    /// Removes the collection at the specified index.
    /// </summary>
    /// <param name="index">The index of the collection which should be removed.</param>
    /// <exception cref="ArgumentOutOfRangeException">If index is out of range.</exception>
    public override void RemoveCollectionAt(int index)
    {
      CheckDisposed();

      // This also catches the -1 that RemoveCollection passes for a collection that is not
      // contained.
      if (index < 0 || index >= Collections.Count)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      // Handlers are detached while the index still refers to this child.
      UnregisterAllEvents(Collections[index]);

      Collections.RemoveAt(index);
      m_FlatCollection.BuildFlatCollection(Collections, Sorter);

      InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
    }


    /// <summary>
    /// Removes the collection.
    /// </summary>
    /// <param name="collection">The collection that should be removed.</param>
    public override void RemoveCollection(IBrowsableCollection collection)
    {
      CheckDisposed();

      if (collection == null)
      {
        throw new ArgumentNullException("collection");
      }

      // A collection that is not contained gives -1 here, so RemoveCollectionAt throws
      // ArgumentOutOfRangeException.
      RemoveCollectionAt(Collections.IndexOf(collection));
    }


    /// <summary>
    /// Gets an enumerator to the collection.
    /// </summary>
    /// <returns>An enumerator.</returns>
    public override IEnumerator GetEnumerator()
    {
      CheckDisposed();

      return new BrowsableCollectionEnumerator(this);
    }

    /// <summary>
    /// Gets the count of the collection.
    /// </summary>
    public override int Count
    {
      get
      {
        CheckDisposed();

        return m_FlatCollection.Count;
      }
    }


    /// <summary>
    /// Copies the collection to array.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    /// <exception cref="ArgumentNullException">If array is null.</exception>
    /// <exception cref="ArgumentException">If array has multiple dimensions.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If there is not enough space in the array.</exception>
    public override void CopyTo(Array array, int index)
    {
      CheckDisposed();

      if (array == null)
      {
        throw new ArgumentNullException("array");
      }
      if (array.Rank != 1)
      {
        throw new ArgumentException("Multi dimensional arrays are not supported.", "array");
      }
      // Example: with 4 items, an array of length 10 and index 7, 7 + 4 = 11 > 10, so it throws.
      if (index < 0 || index + m_FlatCollection.Count > array.Length)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      for (int i = 0; i < m_FlatCollection.Count; i++)
      {
        array.SetValue(m_FlatCollection.GetBrowsable(i), index + i);
      }
    }


    /// <summary>
    /// Gets the interfaces at the specified index.
    /// </summary>
    public override IBrowsable this[int index]
    {
      get
      {
        CheckDisposed();

        return m_FlatCollection.GetBrowsable(index);
      }
    }


    /// <summary>
    /// Checks if the collection contains the provided browsable object.
    /// </summary>
    /// <param name="value">The interface to be tested.</param>
    /// <returns><c>true</c> if found, <c>false</c> otherwise.</returns>
    public override bool Contains(IBrowsable value)
    {
      CheckDisposed();

      // Asks each child rather than the flat view.
      foreach (IBrowsableCollection collection in this.Collections)
      {
        if (collection.Contains(value))
        {
          return true;
        }
      }

      return false;
    }


    /// <summary>
    /// Searches the collection for the provided interface.
    /// </summary>
    /// <param name="value">The interface to be search for.</param>
    /// <returns>The index if found, <c>-1</c> otherwise.</returns>
    public override int IndexOf(IBrowsable value)
    {
      CheckDisposed();

      return m_FlatCollection.IndexOf(value);
    }

    /// <summary>
    /// Requests manual refreshing of the content using the given sorter.
    /// It is typically reasonable only for IBrowsableCollectionBehavior.StaticOrderAndSize.
    /// </summary>
    public override void Refresh()
    {
    }


    /// <summary>
    /// Requests to the collection to use the specified sorter to sort
    /// its children.
    /// </summary>
    /// <param name="sorter">
    /// This sorter will replace the previous one.
    /// If null or if the SortOrders array is empty, the request is ignored.
    /// </param>
    /// <returns>True if the sorting is applied, otherwise - false.</returns>
    public override bool ApplySorter(IBrowsingSorter sorter)
    {
      CheckDisposed();

      // A null sorter or one without sort orders keeps the current sorter and raises no event.
      if (sorter == null || sorter.GetSortOrders().Length == 0)
      {
        return true;
      }

      // The same instance is already applied, so there is no rebuild and no notification.
      if (ReferenceEquals(Sorter, sorter))
      {
        return true;
      }

      Sorter = sorter;

      m_FlatCollection.BuildFlatCollection(Collections, Sorter);

      InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());

      return true;
    }

    protected override IPropertyContainer GetPropertyContainer()
    {
      return new CommonPropertyContainer(this);
    }


    #endregion

    #region Protected Members


    /// <summary>
    /// This class keeps handlers registered.
    /// </summary>
    protected override bool KeepCollectionAndObjectChangedHandlers
    {
      get { return true; }
    }

    /// <summary>
    /// Implements IDispose methods.
    /// </summary>
    /// <param name="disposing">True if the IDispose.Dispose() was called.</param>
    protected override void Dispose(bool disposing)
    {
      // Read before base.Dispose, so that children are disposed and the flat view is cleared only
      // if the container was not already disposed before this call.
      bool alreadyDisposed = IsDisposed;

      base.Dispose(disposing);

      if (!alreadyDisposed && disposing)
      {
        if (m_DisposeChildCollections)
        {
          foreach (IBrowsableCollection collection in Collections)
          {
            collection.Dispose();
          }
        }
        m_FlatCollection.Clear();
      }

    }

    /// <summary>
    /// Handles child-collection change events.
    /// </summary>
    protected override void HandleCollectionChangedEvent(object sender, BrowsableCollectionChangedEventArgs args)
    {
      // While not listening, child changes neither patch the flat view nor reach viewers.
      if (ListenEvents)
      {
        // Only Added, Removed and PositionChanged can be patched in. Any other reason, or no hints
        // at all, causes a full rebuild.
        if (HasSpecificHints(args))
        {
          List<BrowsableCollectionEventArgs> outputHints = ProcessHints(sender, args);
          // PositionChanged produces no output hint, so a change made only of position hints
          // raises nothing.
          if (outputHints.Count > 0)
          {
            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(outputHints));
          }
        }
        else
        {
          ProcessUnspecifiedChange();
          InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs());
        }
      }
    }

    /// <summary>
    /// Handles child object-changed events. 
    /// </summary>
    protected override void HandleObjectChangedEvent(object sender, BrowsableChangedEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      // Re-sorting on object changes happens only for SortedDynamic, and only when the changed
      // attribute matters to a sort order.
      if (Behavior == BrowsableCollectionBehavior.SortedDynamic)
      {
        if (IsAttributeSortRelevant(e.AttributeName))
        {
          BrowsableCollectionEventArgs outputHint = ProcessObjectChanged(e.Object);
          if (null != outputHint)
          {
            InvokeCollectionChangedEvent(new BrowsableCollectionChangedEventArgs(outputHint));
          }
        }
      }
    }

    /// <summary>
    /// The flat view is patched right away, but the resulting hints are held until the bracket
    /// ends. An unspecific child change discards them, so the end of the bracket falls back to base
    /// handling.
    /// </summary>
    protected override void ProcessChildBulkEvent(object sender, BrowsableCollectionChangedEventArgs args)
    {
      if (HasSpecificHints(args))
      {
        List<BrowsableCollectionEventArgs> outputHints = ProcessHints(sender, args);
        if (outputHints.Count > 0)
        {
          this.m_CorrectedHintsDuringBulk.AddRange(outputHints);
        }
      }
      else
      {
        this.m_CorrectedHintsDuringBulk.Clear();
      }
    }

    protected override void ProcessEndBulkBracket()
    {
      if (m_CorrectedHintsDuringBulk.Count > 0)
      {
        // Copied and cleared before raising, so any hint collected while handlers run starts a new
        // set.
        List<BrowsableCollectionEventArgs> storedChildBulkHints = new List<BrowsableCollectionEventArgs>(this.m_CorrectedHintsDuringBulk);
        this.m_CorrectedHintsDuringBulk.Clear();
        List<BrowsableCollectionEventArgs> validHints = BrowsableCollectionSortedContainer.CollapseHints(storedChildBulkHints);
        if (validHints.Count > 0)
        {
          BrowsableCollectionChangedEventArgs outputArgs = new BrowsableCollectionChangedEventArgs(validHints);
          InvokeCollectionChangedEvent(outputArgs);
        }
      }
      else
      {
        base.ProcessEndBulkBracket();
      }
    }


    #endregion

    #region Private Methods


    /// <summary>
    /// True only if there is at least one hint and every hint has a patchable reason. One other
    /// reason makes the whole change unspecific.
    /// </summary>
    private static bool HasSpecificHints(BrowsableCollectionChangedEventArgs e)
    {
      bool hasSpecificHints = false;
      if (e.HasHints && e.Hints.Count > 0)
      {
        hasSpecificHints = true;
        for (int i = 0; hasSpecificHints && i < e.Hints.Count; i++)
        {
          BrowsableCollectionEventReason hint = e.Hints[i].Reason;
          switch (hint)
          {
            case BrowsableCollectionEventReason.Added:
            case BrowsableCollectionEventReason.Removed:
            case BrowsableCollectionEventReason.PositionChanged:
              break;
            default:
              hasSpecificHints = false;
              break;
          }
        }
      }
      return hasSpecificHints;
    }

    /// <summary>
    /// Groups hints by object using its Equals and GetHashCode. Any object with two or more hints
    /// in the bracket is dropped entirely. For example, an object added and then removed yields two
    /// hints and is not reported. A null Object makes Dictionary throw.
    /// </summary>
    private static List<BrowsableCollectionEventArgs> CollapseHints(IEnumerable<BrowsableCollectionEventArgs> hints)
    {
      var argsDict = new Dictionary<IBrowsable, List<BrowsableCollectionEventArgs>>();
      foreach (BrowsableCollectionEventArgs args in hints)
      {
        List<BrowsableCollectionEventArgs> lst;
        if (!argsDict.TryGetValue(args.Object, out lst))
        {
          lst = new List<BrowsableCollectionEventArgs>();
          argsDict.Add(args.Object, lst);
        }
        lst.Add(args);
      }

      // Only objects with a single hint during the bulk change are reported.
      List<BrowsableCollectionEventArgs> validHints = new List<BrowsableCollectionEventArgs>();
      foreach (KeyValuePair<IBrowsable, List<BrowsableCollectionEventArgs>> pair in argsDict)
      {
        if (pair.Value.Count == 1)
        {
          validHints.Add(pair.Value[0]);
        }
      }

      // Remove the hints which don't change the position of the object.
      for (int i = validHints.Count - 1; i >= 0; i--)
      {
        if (validHints[i].OldIndex == validHints[i].NewIndex)
        {
          validHints.RemoveAt(i);
        }
      }
      return validHints;
    }


    /// <summary>
    /// Compares by reference, unlike the Equals-based IndexOf used in RemoveCollection. Returns -1
    /// if the sender is not a child.
    /// </summary>
    private int GetCollectionIndex(IBrowsableCollection value)
    {
      for (int i = 0; i < Collections.Count; i++)
      {
        if (ReferenceEquals(Collections[i], value))
          return i;
      }

      return -1;
    }

    private bool IsAttributeSortRelevant(string attributeName)
    {
      if (Sorter != null)
      {
        foreach (SortOrder sortOrder in Sorter.GetSortOrders())
        {
          if (SortOrderHelper.IsAttributeSortRelevant(attributeName, sortOrder))
          {
            return true;
          }
        }
      }

      return false;
    }


    private List<BrowsableCollectionEventArgs> ProcessHints(object sender, BrowsableCollectionChangedEventArgs args)
    {
      var outputHints = new List<BrowsableCollectionEventArgs>();

        // A sender that is not an IBrowsableCollection throws InvalidCastException.
        IBrowsableCollection collection = (IBrowsableCollection)sender;
        int collectionIndex = GetCollectionIndex(collection);

        foreach (BrowsableCollectionEventArgs hint in args.Hints)
        {
          switch (hint.Reason)
          {
            case BrowsableCollectionEventReason.Added:
              outputHints.Add(ProcessAddition(collectionIndex, hint));
              break;
            case BrowsableCollectionEventReason.Removed:
              outputHints.Add(ProcessRemoval(collectionIndex, hint));
              break;
            case BrowsableCollectionEventReason.PositionChanged:
              break;
            default:
              // The callers screen hints with HasSpecificHints first, so other reasons do not get
              // this far through them.
              throw new NotSupportedException();
          }
        }
      

      return outputHints;
    }


    private BrowsableCollectionEventArgs ProcessAddition(int collectionIndex, BrowsableCollectionEventArgs childHint)
    {
      // Maps the child's position to a position in the flat view. OldIndex -1 marks the hint as an
      // addition.
      int destinationIndex = m_FlatCollection.Insert(collectionIndex, childHint.NewIndex, this.Behavior, Sorter);
      return new BrowsableCollectionEventArgs(childHint.Object, -1, destinationIndex);
    }

    private BrowsableCollectionEventArgs ProcessRemoval(int collectionIndex, BrowsableCollectionEventArgs childHint)
    {
      // NewIndex -1 marks the hint as a removal.
      int browsableObjectIndex = m_FlatCollection.RemoveAt(collectionIndex, childHint.OldIndex);
      return new BrowsableCollectionEventArgs(childHint.Object, browsableObjectIndex, -1);
    }

    private BrowsableCollectionEventArgs ProcessObjectChanged(IBrowsable obj)
    {
      // Read before Replace, which may move the object to a new sorted position.
      int oldIndex = m_FlatCollection.IndexOf(obj);
      int newIndex = m_FlatCollection.Replace(obj, Sorter);

      return new BrowsableCollectionEventArgs(obj, oldIndex, newIndex);
    }

    private void ProcessUnspecifiedChange()
    {
      m_FlatCollection.BuildFlatCollection(Collections, Sorter);
    }
    #endregion

  }
}
