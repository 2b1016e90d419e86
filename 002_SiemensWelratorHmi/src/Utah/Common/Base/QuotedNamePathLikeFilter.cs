using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices.StructureProvider;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Ensures that the quoted structure name path starts with a given name path.
    /// </summary>
    public class QuotedNamePathLikeFilter : IBrowsingFilter
    {
        private readonly Guid filterId;
        private readonly string pattern;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuotedNamePathLikeFilter" /> class.
        /// </summary>
        /// <param name="pattern">The regular expression or pattern to be used.</param>
        public QuotedNamePathLikeFilter(string pattern)
        {
            this.filterId = Guid.NewGuid();
            this.pattern = pattern;
        }

        /// <summary>
        /// Gets the unique filter identifier.
        /// </summary>
        public Guid FilterId
        {
            get { return this.filterId; }
        }

        /// <summary>
        /// Gets the regular expression or pattern to be used.
        /// </summary>
        public string Pattern
        {
            get { return this.pattern; }
        }

        /// <summary>
        /// Should return an expression tree which is returned by the treeGenerator if implemented. There are no SQL search arguments known for this type of filter.
        /// </summary>
        /// <param name="treeGenerator">The tree generator.</param>
        /// <returns>
        /// Always null.
        /// </returns>
        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return null;
        }

        /// <summary>
        /// Checks whether the browsable matches the filter.
        /// </summary>
        /// <param name="browsable">The browsable.</param>
        /// <returns>
        /// True if it matches, otherwise false.
        /// </returns>
        public bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                // Here a null browsable, a missing structure item, or a missing path all fail the
                // filter.
                return false;
            }

            var item = this.GetStructureItemFromBrowsable(browsable);
            if (item != null)
            {
                var quotedNamePath = item.GetQuotedNamePath();

                if (quotedNamePath != null)
                {
                    // All '%' characters are removed and the rest is used as a prefix. A null
                    // pattern throws here.
                    var pattern = this.Pattern.Replace("%", string.Empty);
                    // The comparison depends on the current culture and ignores case.
                    return quotedNamePath.StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase);
                }
            }

            return false;
        }

        /// <summary>
        /// Clones the filter.
        /// </summary>
        /// <returns>
        /// A identical clone.
        /// </returns>
        IBrowsingFilter IBrowsingFilter.Clone()
        {
            // The clone keeps the pattern but gets a new FilterId.
            return new QuotedNamePathLikeFilter(this.Pattern);
        }

        /// <summary>
        /// Gets the structure item from browsable.
        /// </summary>
        /// <param name="browsable">The browsable.</param>
        /// <returns>
        /// The IStructureItem or null if not available.
        /// </returns>
        protected virtual IStructureItem GetStructureItemFromBrowsable(IBrowsable browsable)
        {
            // This is virtual so that derived filters can find the structure item another way.
            return browsable.AccessService<IStructureItem>();
        }
    }
}
