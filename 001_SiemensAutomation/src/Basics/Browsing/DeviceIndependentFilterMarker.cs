using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A filter sophisticate to mark a filter as device independent.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="IBrowsable.GetBrowsableCollection"/> allows to declare a filter as device independent by using this browsing filter. A device independent filter is an operand
    /// of a device independent filter. Every other filter is by default device dependent (no other filter introduces deviceness).
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>
    /// The example collects all device independent projects.
    /// </para>
    /// <code>
    /// [VB.NET]
    /// Dim collection As IBrowsableCollection = deviceProject.GetBrowsableCollection(New DeviceIndependentFilterMarker(New Basics.Browsing.AttributeValueFilter("_is_token", True)))
    /// </code>
    /// </example>
    [PublicUse]
    public sealed class DeviceIndependentFilterMarker : GenericFilter
    {
        #region fields
        /// <summary>
        /// May be null; every member below treats null as "no restriction".
        /// </summary>
        private IBrowsingFilter m_Operand;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the DeviceIndependentFilterMarker class.
        /// </summary>
        /// <param name="operand">The operand filter used to test browsables. The operand will not be copied, but is dereferenced. If it is later changed, these changes will take effect.</param>
        public DeviceIndependentFilterMarker(IBrowsingFilter operand)
        {
            // The operand is stored by reference and not validated, so null is accepted.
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
            // With no operand, every browsable matches.
            if (m_Operand == null)
            {
                return true;
            }

            // The marker adds no test of its own; matching is decided entirely by the operand.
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

            // A null operand is passed to the generator as a null subtree.
            object operand = m_Operand == null ? null : m_Operand.GetExpressionTree(treeGenerator);
            return treeGenerator.DeviceIndependentOperation(operand);
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        protected override IBrowsingFilter Clone()
        {
            DeviceIndependentFilterMarker clone =
            new DeviceIndependentFilterMarker(m_Operand == null ? null : m_Operand.Clone());
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
