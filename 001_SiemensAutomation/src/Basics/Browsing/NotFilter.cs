using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Browsing filter that checks whether a browsable matches not another browsable
    /// </summary>
    [PublicUse]
    public sealed class NotFilter : GenericFilter
    {
        /// <summary>
        /// Negaed expression
        /// </summary>
        private IBrowsingFilter m_Operand;
        
        /// <summary>
        /// Creates a new NotFilter
        /// </summary>
        /// <param name="operand">The browsing filter to negate</param>
        /// <exception cref="ArgumentNullException"><paramref name="operand"/> is null</exception>
        public NotFilter(IBrowsingFilter operand)
        {
            // throw exceptions if arguments are not valid
            if (operand == null)
            {
                throw new ArgumentNullException("operand");
            }
            // The operand is held by reference; Clone clones it.
            this.m_Operand = operand;
        }

        /// <summary>
        /// Returns true if the browsable should be returned by the search
        /// </summary>
        /// <param name="browsable">The browsable to filter</param>
        /// <returns>Returns true if the browsable does not match the negated filter, otherwise false</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            // This is the plain negation of the operand. Example: a RangeFilter returns false when
            // the attribute is null, so NotFilter around it accepts objects without that
            // attribute.
            return !this.m_Operand.MatchesFilter(browsable);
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
            // The operand's tree is generated first and then wrapped in a single NOT node.
            return treeGenerator.NotOperation(this.m_Operand.GetExpressionTree(treeGenerator));
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            NotFilter clone = new NotFilter(this.m_Operand.Clone());
            this.CloneGuid(clone);
            return clone;
        }
    }
}
