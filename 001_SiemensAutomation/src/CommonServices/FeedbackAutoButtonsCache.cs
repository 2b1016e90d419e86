using System;
using System.Collections.Generic;

namespace Siemens.Automation.CommonServices {

  /// <summary>
  /// A simple cache for FeedbackAutoButtons. Equality of two objects of this class is established by comparing all cached auto buttons. The order of cached auto buttons is irrelevant for equality.
  /// </summary>
  internal class FeedbackAutoButtonsCache : IEquatable<FeedbackAutoButtonsCache> {
    /// <summary>
    /// Maps each feedback id to the answer the user chose with "do not show again"; at most one
    /// stored answer per id.
    /// </summary>
    private readonly SortedDictionary<FeedbackId, FeedbackService.ConfirmationResult> m_DoNotShowAgainCache;
    private static readonly IEnumerable<KeyValuePair<FeedbackId, FeedbackService.ConfirmationResult>> s_EmptyCache = new KeyValuePair<FeedbackId, FeedbackService.ConfirmationResult>[0];

    /// <summary>
    /// Initializes an instance of the <see cref="FeedbackAutoButtonsCache"/> class.
    /// </summary>
    public FeedbackAutoButtonsCache()
      : this(s_EmptyCache) {
    }

    /// <summary>
    /// Makes a copy of the given <see cref="FeedbackAutoButtonsCache"/>. The copy is independent of the given original.
    /// </summary>
    /// <param name="feedbackAutoButtonsCache">Cache to copy.</param>
    public FeedbackAutoButtonsCache(FeedbackAutoButtonsCache feedbackAutoButtonsCache)
      : this(feedbackAutoButtonsCache.GetAll()) {
    }

    /// <summary>
    /// Uses Add, so a duplicate key in the source would throw; the sources used here are an empty
    /// array or another cache, whose keys are unique.
    /// </summary>
    private FeedbackAutoButtonsCache(IEnumerable<KeyValuePair<FeedbackId, FeedbackService.ConfirmationResult>> initialCache) {
      m_DoNotShowAgainCache = new SortedDictionary<FeedbackId, FeedbackService.ConfirmationResult>();
      foreach (var item in initialCache) {
        m_DoNotShowAgainCache.Add(item.Key, item.Value);
      }
    }

    /// <summary>
    /// Gets the number of stored auto buttons.
    /// </summary>
    public int Count {
      get {
        return m_DoNotShowAgainCache.Count;
      }
    }

    /// <summary>
    /// Compare auto buttons caches for equality.
    /// </summary>
    /// <param name="other">Other auto button cache.</param>
    /// <returns>Returns true if each contained pair of all auto buttons can be found in the other given <see cref="FeedbackAutoButtonsCache"/>. Returns false otherwise. If the given <see cref="FeedbackAutoButtonsCache"/> is «null» «false» is returned.</returns>
    public bool Equals(FeedbackAutoButtonsCache other) {
      // Counts are compared first, so the loop below only has to check that every entry of the
      // other cache matches here; equal counts plus that check mean the same set of pairs, in any
      // order.
      if (other == null || other.m_DoNotShowAgainCache == null || m_DoNotShowAgainCache.Count != other.m_DoNotShowAgainCache.Count) {
        return false;
      }
      foreach (var otherAutoButton in other.m_DoNotShowAgainCache) {
        FeedbackService.ConfirmationResult result;
        // An entry counts as a match only if the key exists here and holds the same confirmation
        // result.
        if (!m_DoNotShowAgainCache.TryGetValue(otherAutoButton.Key, out result) || result != otherAutoButton.Value) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns the confirmationResult that belongs to a given feedbackId.
    /// </summary>
    /// <param name="feedbackId">The given feedbackId.</param>
    /// <returns>null if no entry for the given feedbackId can be found.</returns>
    public FeedbackService.ConfirmationResult? Get(FeedbackId feedbackId) {
      FeedbackService.ConfirmationResult result;
      // Null means no remembered answer, so the caller shows the message normally; a stored value
      // means the message is answered automatically.
      if (m_DoNotShowAgainCache.TryGetValue(feedbackId, out result)) {
        return result;
      }
      return null;
    }

    /// <summary>
    /// Stores an auto button for a certain feedback id.
    /// </summary>
    /// <param name="feedbackId">Feedback Id to associate an auto button with.</param>
    /// <param name="autoButton">Auto button to store per feedback id.</param>
    public virtual void Set(FeedbackId feedbackId, FeedbackService.ConfirmationResult autoButton) {
      // The indexer overwrites an existing entry, so setting the same id twice keeps the latest
      // answer.
      m_DoNotShowAgainCache[feedbackId] = autoButton;
    }

    /// <summary>
    /// Removes the entry for the given feedbackId.
    /// </summary>
    /// <param name="feedbackId">The given feedbackId.</param>
    public virtual void Remove(FeedbackId feedbackId) {
      // Removing an id that is not stored does nothing and does not throw.
      m_DoNotShowAgainCache.Remove(feedbackId);
    }

    /// <summary>
    /// Clears all stored auto buttons.
    /// </summary>
    public virtual void Clear() {
      m_DoNotShowAgainCache.Clear();
    }

    /// <summary>
    /// Compare auto buttons caches for equality.
    /// </summary>
    /// <param name="obj">Other auto button cache.</param>
    /// <returns>Returns true if the other object is the <see cref="FeedbackAutoButtonsCache"/>and each contained pair of all auto buttons can be found in the other given <see cref="FeedbackAutoButtonsCache"/>. Returns false otherwise. If the given object is «null» or not a <see cref="FeedbackAutoButtonsCache"/> «false» is returned.
    /// </returns>
    public override bool Equals(object obj) {
      var other = obj as FeedbackAutoButtonsCache;
      return other != null && Equals(other);
    }

    /// <summary>
    /// Returns the hash code for this <see cref="FeedbackAutoButtonsCache"/>.
    /// </summary>
    /// <returns>The hash code for this <see cref="FeedbackAutoButtonsCache"/></returns>
    public override int GetHashCode() {
      // Equals compares contents, but this hash code does not; two equal caches can therefore have
      // different hash codes.
      return base.GetHashCode();
    }

    /// <summary>
    /// Gets an iterator for auto buttons
    /// </summary>
    protected IEnumerable<KeyValuePair<FeedbackId, FeedbackService.ConfirmationResult>> GetAll() {
      // Returns the live dictionary rather than a snapshot; the copy constructor adds every entry
      // into a fresh dictionary, so later changes to either cache do not affect the other.
      return m_DoNotShowAgainCache;
    }
  }
}
