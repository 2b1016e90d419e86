using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// The IBrowsingFilter interface defines methods to query a browsable object during browsing.
    /// </summary>
    [PublicImplements]
    public interface IBrowsingFilter
    {
        /// <summary>
        /// MatchesFilter tests a single object; GetExpressionTree offers the same condition to a
        /// generator.
        /// </summary>
        Guid FilterId { get; }
        bool MatchesFilter(IBrowsable browsable);
        object GetExpressionTree(IExpressionTreeGenerator treeGenerator);
        IBrowsingFilter Clone();
    }
}
