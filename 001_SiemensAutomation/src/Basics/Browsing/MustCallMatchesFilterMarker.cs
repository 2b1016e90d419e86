using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A filter sophisticate to mark a filter to must call matchesfilter.
    /// </summary>
    [PublicUse]
    public sealed class MustCallMatchesFilterMarker : GenericFilter
    {
        #region fields
        /// <summary>
        /// May be null, which means the marker matches everything.
        /// </summary>
        private IBrowsingFilter m_Operand;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the MustCallMatchesFilterMarker class.
        /// </summary>
        /// <param name="operand">The operand filter used to test browsables. The operand will not be copied, but is dereferenced. If it is later changed, these changes will take effect.</param>
        public MustCallMatchesFilterMarker(IBrowsingFilter operand)
        {
            // The operand is stored by reference and not validated.
            m_Operand = operand;
        }

        #endregion
        #region overrides: GenericFilter

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>True if the operand return true.</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (m_Operand == null)
            {
                // With no operand, every browsable matches.
                return true;
            }

            // The marker only tags the filter tree; the result comes from the operand.
            return m_Operand.MatchesFilter(browsable);
        }

        /// <summary>
        /// Gets a model of the filter.
        /// </summary>
        /// <param name="treeGenerator">Generator for the expression tree representation of the filter.</param>
        /// <returns>An expression tree representation of the filter.</returns>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/Expressions.htm">Expressions and Filters</seealso>
        [SuppressMessage("Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Reviewed as OK")]
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            // A null operand becomes a null subtree for the generator.
            object operand = m_Operand == null ? null : m_Operand.GetExpressionTree(treeGenerator);
            return treeGenerator.MustCallMatchesFilter(operand);
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        protected override IBrowsingFilter Clone()
        {
            MustCallMatchesFilterMarker clone =
            new MustCallMatchesFilterMarker(m_Operand == null ? null : m_Operand.Clone());
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
