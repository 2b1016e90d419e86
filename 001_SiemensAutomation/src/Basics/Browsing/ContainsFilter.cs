using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// A filter matching a browsable's string attribute not equal to null against a string value.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The filter tests whether the string attribute of a browsable contains a given string value.
    /// </para>
    /// <para>
    /// This is a powerful filter expression limiting the number of objects. The object obtained by the filter match should be marginal to the object count. 
    /// Otherwise the browsing architecture may suffer from performance issues.
    /// </para>
    /// </remarks>
    [PublicUse]
    public sealed class ContainsFilter : GenericFilter
    {
        #region fields
        /// <summary>
        /// Only attribute references are accepted here, since the tree uses the reference's name.
        /// </summary>
        private BrowsingAttributeReference m_ReferenceExpression;
        private BrowsingInputExpression m_ValueExpression;
        /// <summary>
        /// This flag drives both the in-memory match and the generated tree, so the two stay
        /// consistent.
        /// </summary>
        private bool m_IgnoreCase;
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the ContainsFilter that tests the browsable's attribute of string type against a string value.
        /// </summary>
        /// <param name="attributeName">The name of a string type attribute to test.</param>
        /// <param name="value">The string value to test the attribute value against.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or <paramref name="value"/> is null or an empty string.</exception>
        /// <exception cref="ArgumentException"><paramref name="attributeName"/> is an empty string.</exception>
        public ContainsFilter(string attributeName, string value)
            : this(attributeName, value, false)
        { }

        /// <summary>
        /// Initializes a new instance of the ContainsFilter that tests the browsable's attribute of string type against a string value.
        /// </summary>
        /// <param name="attributeName">The name of a string type attribute to test.</param>
        /// <param name="value">The string value to test the attribute value against.</param>
        /// <param name="ignoreCase">true if the test is case-insensitive; otherwise, false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> is null or <paramref name="value"/> is null or an empty string.</exception>
        /// <exception cref="ArgumentException"><paramref name="attributeName"/> is an empty string.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code."), //using null check
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Verification code.")]
        public ContainsFilter(string attributeName, string value, bool ignoreCase)
        {
            // A null name and an empty name raise different exception types here, unlike the value
            // check below.
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }
            else if (attributeName.Length == 0)
            {
                throw new ArgumentException("cannot be an empty string", "attributeName");
            }

            // An empty search string is rejected as ArgumentNullException, because it would match
            // every non-null string.
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            m_ValueExpression = new BrowsingConstant(value);
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Initializes a new instance of the ContainsFilter that tests the browsable's attribute of string type against a string value.
        /// </summary>
        /// <param name="attributeName">The name of a string type attribute to test.</param>
        /// <param name="valueExpression">An expression that evaluates to a string type value to test the attribute value against.</param>
        /// <param name="ignoreCase">true if the test is case-insensitive; otherwise, false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attributeName"/> or <paramref name="valueExpression"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="attributeName"/> is an empty string or <paramref name="valueExpression"/> is not a string type.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code."), //using null check
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Verification code.")]
        public ContainsFilter(string attributeName, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }
            else if (attributeName.Length == 0)
            {
                throw new ArgumentException("cannot be an empty string", "attributeName");
            }
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }
            // Only the value's type at construction is checked. MatchesFilter casts it to string
            // on every call.
            if (!(valueExpression.Value is string))
            {
                throw new ArgumentException("Expression value must be a string.", "valueExpression");
            }

            m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            m_ValueExpression = valueExpression;
            m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Initializes a new instance of the ContainsFilter that tests the browsable's attribute of string type against a string value.
        /// </summary>
        /// <param name="referenceExpression">A reference to the string type attribute to test.</param>
        /// <param name="valueExpression">An expression that evaluates to a string type value to test the attribute value against.</param>
        /// <param name="ignoreCase">true if the test is case-insensitive; otherwise, false.</param>
        /// <exception cref="ArgumentNullException"><paramref name="referenceExpression"/> or <paramref name="valueExpression"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="valueExpression"/> is not a string type.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Verification code.")]
        public ContainsFilter(BrowsingAttributeReference referenceExpression, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            // This constructor does not check the reference for an empty name; that is left to the
            // reference instance.
            if (referenceExpression == null)
            {
                throw new ArgumentNullException("referenceExpression");
            }
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }
            if (!(valueExpression.Value is string))
            {
                throw new ArgumentException("Expression value must be a string.", "valueExpression");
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
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code."), //using null check
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Verification code.")]
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool matches = false;

            // A missing attribute yields null, which gives false rather than an error.
            object untestedValue = ((IBrowsingExpression)m_ReferenceExpression).Evaluate(browsable);
            if (untestedValue != null)
            {
                // A non-string attribute throws instead of returning false, so this filter must
                // only target string attributes.
                string testedValue = untestedValue as string;
                if (testedValue == null)
                {
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "ContainsFilter: attribute '{0}' is not of type string.", ((IBrowsingExpression)m_ReferenceExpression).Name), "browsable");
                }

                // The comparison uses the current thread culture. Results can differ between
                // threads with different cultures.
                StringComparison comparisonType = (m_IgnoreCase) ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
                // The value may occur anywhere in the attribute. For example, "Motor_12" contains
                // "tor_1" and matches.
                matches = testedValue.IndexOf((string)m_ValueExpression.Value, comparisonType) >= 0;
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

            // The value expression builds its own tree, while the attribute is passed by name
            // only.
            object value = m_ValueExpression.GetExpressionTree(treeGenerator);
            return treeGenerator.ContainsOperation(((IBrowsingExpression)m_ReferenceExpression).Name, value, m_IgnoreCase);
        }

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned <see cref="GenericFilter"/> instance.</returns>
        /// <seealso cref="AttributeValueFilter.GetExpressionTree"/>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No picky rule checking in Siemens code.")] //using verification pattern
        protected override IBrowsingFilter Clone()
        {
            // The clone shares the expression instances and keeps the same FilterId through
            // CloneGuid.
            ContainsFilter clone =
            new ContainsFilter(m_ReferenceExpression, m_ValueExpression, m_IgnoreCase);
            CloneGuid(clone);
            return clone;
        }

        #endregion
    }
}
