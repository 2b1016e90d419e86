using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.BL.Common.CoreMapComparison
{
    /// <summary>
    /// The differences between two core maps: the records added, removed and modified, and the old values by path.
    /// </summary>
    /// <typeparam name="IDT">The type of the record identities.</typeparam>
    public interface ICoreMapComparisonResult<IDT>
    {
        string NameOfIdentityField { get; }
        Dictionary<string, object> OldValues { get; }
        IReadOnlyList<VirtualRef<IDT>> RemovedRecordIds { get; }
        IReadOnlyList<VirtualRef<IDT>> AddedRecordIds { get; }
        IReadOnlyList<VirtualRef<IDT>> ModifiedRecordIds { get; }
        bool HasChanges();
        ICoreMapComparisonResult<IDT> Append(ICoreMapComparisonResult<IDT> anotherCoreMapComparisonResult);
    }

    /// <summary>
    /// Compares two core maps.
    /// </summary>
    /// <typeparam name="IDT">The type of the record identities.</typeparam>
    public interface ICoreMapComparer<IDT>
    {
        bool IsIdBasedCouplingEnabled { get; set; }
        IList<string> RecordRootsToObserve { get; }
        ICoreMapComparisonResult<IDT> Compare(IDictionary oldCoreMap, IDictionary newCoreMap, bool skipNodesOnChildCountMismatch = false);
    }
}
