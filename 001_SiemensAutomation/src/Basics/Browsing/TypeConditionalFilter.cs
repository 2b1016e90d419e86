using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Browsing filter that check a expression only if the browsable type matches a specified type.
    /// <br />
    /// Browsable objects of another type will be always in the search result.
    /// </summary>
    [PublicImplements]
    public class TypeConditionalFilter : GenericFilter
    {
        /// <summary>
        /// Type name of the requested browsable type to filter
        /// </summary>
        private string m_ConditionalTypeName;

        /// <summary>
        /// Browsing filter to apply
        /// </summary>
        private IBrowsingFilter m_ConditionalFilter;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter">The browsing filter to check only if the type matches.</param>
        /// <param name="conditionalTypeName">The type name of the requested browsable type to filter</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="filter"/> is null or <paramref name="conditionalTypeName"/> is null</exception>
        /// <exception cref="System.ArgumentException"><paramref name="conditionalTypeName"/> is empty</exception>
        public TypeConditionalFilter(IBrowsingFilter filter, string conditionalTypeName)
        {
            // throw exceptions if arguments are not valid
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            if (conditionalTypeName == null)
            {
                throw new ArgumentNullException("conditionalTypeName");
            }
            if (conditionalTypeName.Length == 0)
            {
                throw new ArgumentException("conditionalTypeName must not be empty", "conditionalTypeName");
            }

            this.m_ConditionalFilter = filter;
            this.m_ConditionalTypeName = conditionalTypeName;
        }

        /// <summary>
        /// Returns true if the browsable should be returned by the search
        /// </summary>
        /// <param name="browsable">The browsable to filter</param>
        /// <returns>True if the browsable is included, otherwise false</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="browsable"/> is null</exception>
        /// <see cref="TargetTypeFilter.MatchesFilter"/>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            // Only execute Filter-Expression if the type is the one we need to filter.
            // Otherwise return true
            bool returnValue = true;
            // A new TargetTypeFilter is built on every call. Objects whose type is the conditional
            // type or derives from it must also pass m_ConditionalFilter. Every other object is
            // accepted unchecked. Example: with conditional type "A" and a name filter, objects
            // not derived from A pass without any name test.
            IBrowsingFilter TypeFilter = new TargetTypeFilter(this.m_ConditionalTypeName);
            if (TypeFilter.MatchesFilter(browsable))
                returnValue = this.m_ConditionalFilter.MatchesFilter(browsable);

            return returnValue;
        }

        /// <summary>
        /// Returns the expression tree presentation of the browsing filter.
        /// </summary>
        /// <param name="treeGenerator">The expression tree generator which is used for generating the expression tree</param>
        /// <returns>An expression tree node for this browsing filter</returns>
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            // The query form hands the type name and the nested tree to the generator as one node.
            // It is not built from a TargetTypeFilter as MatchesFilter is.
            object returnValue = treeGenerator.TypeConditionalFilterOperation(
                this.m_ConditionalTypeName,  this.m_ConditionalFilter.GetExpressionTree(treeGenerator));
            return returnValue;
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            // The nested filter is cloned, and the type name is revalidated by the constructor.
            TypeConditionalFilter clone = new TypeConditionalFilter(this.m_ConditionalFilter.Clone(), this.m_ConditionalTypeName);
            this.CloneGuid(clone);
            return clone;
        }
    }
}
