using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A filter matching a browsable's attribute less than a value.
    /// </summary>
    /// <remarks>
    /// <note type="note">If the attribute of the browsable does not exist, the test returns false. If the attribute supports no converter from the value type to the attributes type, an exception is thrown. If the attribute supports a converter, a conversion is performed.</note>
    /// </remarks>
    [PublicUse]
    public sealed class LessThanFilter : GenericFilter
    {
        #region fields
        /// <summary>
        /// Only attribute references are stored, since the tree sends the attribute by name.
        /// </summary>
        private BrowsingAttributeReference m_ReferenceExpression;
        private BrowsingInputExpression m_ValueExpression;
        private bool m_IgnoreCase;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the LessThanFilter class.
        /// </summary>
        /// <param name="attributeName">The name of an attribute defined on the browsable to test.</param>
        /// <param name="value">The value to test.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="value"/> is null.</exception>
        public LessThanFilter(string attributeName, object value)
            : this(attributeName, value, false)
        { }

        /// <summary>
        /// Initializes a new instance of the LessThanFilter class.
        /// </summary>
        /// <param name="attributeName">The name of an attribute defined on the browsable to test.</param>
        /// <param name="value">The value to test.</param>
        /// <param name="ignoreCase">true if case should be ignored when testing, otherwise; false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or an empty string, or <paramref name="value"/> is null.</exception>
        public LessThanFilter(string attributeName, object value, bool ignoreCase)
        {
            // An empty name is reported as ArgumentNullException here. The expression overload
            // below uses ArgumentException.
            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            // The raw value is kept and converted to the attribute's type on the first match.
            m_ValueExpression = new BrowsingConstant(value);
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Initializes a new instance of the LessThanFilter class.
        /// </summary>
        /// <param name="attributeName">The name of an attribute defined on the browsable to test.</param>
        /// <param name="valueExpression">An expression evaluating to the value to test.</param>
        /// <param name="ignoreCase">true if case should be ignored when testing, otherwise; false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> or <paramref name="valueExpression"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="attributeName"/> is an empty string.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code."), //using null check
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Verification code")]
        public LessThanFilter(string attributeName, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }
            else if (attributeName.Length == 0)
            {
                throw new ArgumentException("cannot be an empty string", "attributeName");
            }
            // The expression's value is not checked here. A null value throws later in
            // GetCompareValue.
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            m_ValueExpression = valueExpression;
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Initializes a new instance of the LessThanFilter class.
        /// </summary>
        /// <param name="referenceExpression">An expression evaluating to the attribute defined on the browsable to test.</param>
        /// <param name="valueExpression">An expression evaluating to the value to test.</param>
        /// <param name="ignoreCase">true if case should be ignored when testing, otherwise; false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="referenceExpression"/> or <paramref name="valueExpression"/> is null.</exception>
        public LessThanFilter(BrowsingAttributeReference referenceExpression, BrowsingInputExpression valueExpression, bool ignoreCase)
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
        #region overrides: GenericFilter

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>False if the attribute name is not defined on <paramref name="browsable"/> or true if the browsable has an attribute with the name and it matches the filter.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code.")] //using null check
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool matches = false;

            // A missing attribute gives null and the filter answers false.
            object attributeValue = ((IBrowsingExpression)m_ReferenceExpression).Evaluate(browsable);
            if (attributeValue != null)
            {
                // The converted value is written back into the shared value expression.
                object compareValue = GetCompareValue(m_ValueExpression, attributeValue.GetType());
                if (compareValue != null)
                {
                    // The match is strict. With attribute 10 and value 10, CompareValues returns
                    // 0, so there is no match.
                    matches = CompareValues(attributeValue, compareValue, m_IgnoreCase) < 0;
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
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code.")] //using null check
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            object value = m_ValueExpression.GetExpressionTree(treeGenerator);
            // The attribute is sent by name with the value's subtree and the case flag.
            return treeGenerator.LessThanOperation(((IBrowsingExpression)m_ReferenceExpression).Name, value, m_IgnoreCase);
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code.")] //using verification pattern
        protected override IBrowsingFilter Clone()
        {
            // The clone shares the expression instances and keeps the same FilterId.
            LessThanFilter clone =
            new LessThanFilter(m_ReferenceExpression, m_ValueExpression, m_IgnoreCase);
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
