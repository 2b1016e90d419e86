using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A filter matching a browsable's attribute against a value.
    /// </summary>
    /// <remarks>
    /// <note type="note">If the attribute of the browsable does not exist, the test returns false. If the attribute supports no converter from the value type to the attributes type, an exception is thrown. If the attribute supports a converter, a conversion is performed.</note>
    /// <example>
    /// <para>
    /// The example collects all subsystem instances.
    /// </para>
    /// <code>
    /// [VB.NET]
    /// Dim collection As IBrowsableCollection = deviceProject.GetBrowsableCollection(New Basics.Browsing.AttributeValueFilter("_object_instance_name", "Subsystem:*"))
    /// </code>
    /// </example>
    /// </remarks>
    [PublicImplements]
    public class EqualsFilter : GenericFilter
    {
        #region fields
        /// <summary>
        /// This can be any expression, not only an attribute reference. GetExpressionTree branches
        /// on the actual type.
        /// </summary>
        private IBrowsingExpression m_ReferenceExpression;
        private BrowsingInputExpression m_ValueExpression;
        private bool m_IgnoreCase;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the EqualsFilter class.
        /// </summary>
        /// <param name="attributeName">The name of an attribute defined on the browsable to test.</param>
        /// <param name="value">The value to test.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="value"/> is null.</exception>
        public EqualsFilter(string attributeName, object value)
            : this(attributeName, value, false)
        { }

        /// <summary>
        /// Initializes a new instance of the EqualsFilter class with the option to preform case insensitive matches.
        /// </summary>
        /// <param name="attributeName">The name of an attribute defined on the browsable to test.</param>
        /// <param name="value">The value to test.</param>
        /// <param name="ignoreCase">true if case should be ignored when testing, otherwise; false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="value"/> is null.</exception>
        public EqualsFilter(string attributeName, object value, bool ignoreCase)
        {
            // An empty name is reported as ArgumentNullException, the same as null.
            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            // The constant keeps the raw value. Conversion to the attribute's type happens on the
            // first match.
            m_ValueExpression = new BrowsingConstant(value);
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Initializes a new instance of the EqualsFilter class with the option to preform case insensitive matches.
        /// </summary>
        /// <param name="attributeName">The name of an attribute defined on the browsable to test.</param>
        /// <param name="valueExpression">The literal expression to test.</param>
        /// <param name="ignoreCase">true if case should be ignored when testing, otherwise; false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="valueExpression"/> is null.</exception>
        public EqualsFilter(string attributeName, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }
            // Unlike the string-name overload with a value, the expression's value itself is not
            // checked for null here. A null value throws later in GetCompareValue.
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            m_ValueExpression = valueExpression;
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Initializes a new instance of the EqualsFilter class with the option to preform case insensitive matches.
        /// </summary>
        /// <param name="referenceExpression">An expression evaluating to an attribute defined on the browsable to test.</param>
        /// <param name="valueExpression">The literal expression to test.</param>
        /// <param name="ignoreCase">true if case should be ignored when testing, otherwise; false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="referenceExpression"/> or <paramref name="valueExpression"/> is null.</exception>
        public EqualsFilter(IBrowsingExpression referenceExpression, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            if (referenceExpression == null)
            {
                throw new ArgumentNullException("referenceExpression");
            }
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }

            m_ReferenceExpression = referenceExpression;
            m_ValueExpression = valueExpression;
            m_IgnoreCase = ignoreCase;
        }
        #endregion
        #region GenericFilter

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>False if the attribute name is not defined on <paramref name="browsable"/> or true if the browsable has an attribute with the name and it matches the filter.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Null check")]
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool matches = false;

            // A null result, for example from a missing attribute, gives false.
            object attributeValue = m_ReferenceExpression.Evaluate(browsable);
            if (attributeValue != null)
            {
                // Conversion targets the runtime type of this browsable's attribute. The converted
                // value is written back into m_ValueExpression, so later calls start from the
                // converted value.
                object compareValue = GetCompareValue(m_ValueExpression, attributeValue.GetType());
                if (compareValue != null)
                {
                    // The case option only matters for values that BrowsingComparer treats as
                    // text.
                    matches = AreEqual(attributeValue, compareValue, m_IgnoreCase);
                }
            }

            return matches;
        }

        /// <summary>
        /// Gets a model of the filter.
        /// </summary>
        /// <param name="treeGenerator">Generator for the expression tree representation of the filter.</param>
        /// <returns>An expression tree representation of the filter.</returns>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/Expressions.htm">Expressions and Filters</seealso>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Verification is OK")]
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            object value = m_ValueExpression.GetExpressionTree(treeGenerator);

            // A plain attribute reference is sent by name; any other expression is sent as its own
            // subtree.
            if (m_ReferenceExpression is BrowsingAttributeReference)
            {
                return treeGenerator.EqualsOperation(m_ReferenceExpression.Name, value, m_IgnoreCase);
            }
            else
            {
                object reference = m_ReferenceExpression.GetExpressionTree(treeGenerator);
                return treeGenerator.EqualsOperation(reference, value, m_IgnoreCase);
            }
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Verification is OK")]
        protected override IBrowsingFilter Clone()
        {
            // The clone shares the reference and value expressions, including any value already
            // converted in place.
            EqualsFilter clone =
            new EqualsFilter(m_ReferenceExpression, m_ValueExpression, m_IgnoreCase);
            CloneGuid(clone);
            return clone;
        }
        #endregion
    }
}
