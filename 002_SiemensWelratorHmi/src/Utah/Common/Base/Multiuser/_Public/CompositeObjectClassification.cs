using Siemens.Automation.Basics.Multilingual;
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Multiuser._Public
{
  /// <summary>
  /// Combines multiple <see cref="IObjectClassification"/> and combines their behavior into a single <see cref="ObjectClassificationBase"/>.
  /// </summary>
  /// <remarks>
  /// This class is to be used when overriding the behavior of <see cref="ObjectClassificationBase"/> in a manner that keeps
  /// the original behavior, e.g. when an alarm become an instance of an alarm type, the alarm type itself does define 
  /// attributes that must not be changed, but the alarm still does.</remarks>
  public class CompositeObjectClassification : ObjectClassificationBase
  {
    /// <summary>
    /// Never null or empty, because the constructor enforces at least one entry.
    /// </summary>
    private readonly IObjectClassification[] s_Classifications;

    /// <summary>
    /// Forwards the event to the wrapped classifications. Allows the wrapped classifications to keep their events,
    /// but still support observation through in the composite.
    /// </summary>
    public override event EventHandler CanPendChangeInvalidated
    {
      // A handler subscribed here is attached to every inner classification, so it may be called
      // once for each of them.
      add
      {
        foreach (IObjectClassification classification in s_Classifications)
        {
          classification.CanPendChangeInvalidated += value;
        }
      }
      remove
      {
        foreach (IObjectClassification classification in s_Classifications)
        {
          classification.CanPendChangeInvalidated -= value;
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeObjectClassification"/> class.
    /// </summary>
    /// <param name="classifications">The classifications thant participate in this group.</param>
    /// <exception cref="ArgumentNullException">If the argument is null.</exception>
    /// <exception cref="ArgumentException">If the array is empty.</exception>
    public CompositeObjectClassification(IObjectClassification[] classifications)
    {
      if (classifications == null)
      {
        throw new ArgumentNullException("classifications");
      }
      else if (classifications.Length == 0)
      {
        throw new ArgumentException("At least one classification must be specified.");
      }
      s_Classifications = classifications;
    }

    /// <summary>
    /// Returns false if any of the contained classifications does not allow the classified object to be edited.
    /// </summary>
    /// <param name="rationale">The rationale.</param>
    /// <returns><c>True</c> if all the classifications of the object allow editing.</returns>
    public override bool CanPendChange(out MultilingualText rationale)
    {
      // Stops at the first refusal and returns that classification's rationale; the alternative
      // object is discarded.
      foreach (IObjectClassification classification in s_Classifications)
      {
        ICoreObject __;
        if (classification.CanPendChange(out rationale, out __) == false)
        {
          return false;
        }
      }
      rationale = null;
      return true;
    }

    /// <summary>
    /// Returns false if any of the contained classifications returns false.
    /// </summary>
    /// <param name="rationale">The rationale.</param>
    /// <returns><c>True</c> if identify can be resolved safely.</returns>
    public override bool CanProvideIdentity(out MultilingualText rationale)
    {
      // Short-circuits like CanPendChange: the first false wins and its rationale is returned.
      foreach (IObjectClassification classification in s_Classifications)
      {
        if (classification.CanProvideIdentity(out rationale) == false)
        {
          return false;
        }
      }
      rationale = null;
      return true;
    }

    /// <summary>
    /// Combines the dependent objects of all the classifications.
    /// </summary>
    /// <returns>The dependent objects that the core object has.</returns>
    public override IEnumerable<ICoreObject> GetDependentObjects()
    {
      // Results are streamed lazily in array order; duplicates across classifications are not
      // removed.
      foreach (IObjectClassification classification in s_Classifications)
      {
        foreach (ICoreObject obj in classification.GetDependentObjects())
        {
          yield return obj;
        }
      }
    }
  }
}
