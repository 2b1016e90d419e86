using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Browsing filter that allow to check if a attribute is between two values
    /// </summary>
    [PublicUse]
    public sealed class RangeFilter : GenericFilter
    {
        /// <summary>
        /// Expression for the attribute to check
        /// </summary>
        private BrowsingAttributeReference m_ReferenceExpression;

        /// <summary>
        /// Expression for the lower limit
        /// </summary>
        private BrowsingInputExpression m_MinValueExpression;

        /// <summary>
        /// Expression for the upper limit
        /// </summary>
        private BrowsingInputExpression m_MaxValueExpression;

        /// <summary>
        /// Determines whether the search is case-sensitive.
        /// </summary>
        private bool m_IgnoreCase;

        /// <summary>
        /// Creates a new RangeFilter
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check</param>
        /// <param name="minValue">The requested minimum</param>
        /// <param name="maxValue">The requested maximum</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is null or empty or<br />
        /// <paramref name="minValue"/> is null or<br />
        /// <paramref name="maxValue"/> is null</exception>
        public RangeFilter(string attributeName, object minValue, object maxValue)
            : this(attributeName, minValue, maxValue, false)
        {
            // delegates all to the constructor below
        }

        /// <summary>
        /// Creates a new RangeFilter
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check</param>
        /// <param name="minValue">The requested minimum</param>
        /// <param name="maxValue">The requested maximum</param>
        /// <param name="ignoreCase">Determines whether the search is case-sensitive. The parameter is ignored if ovalue is not a string.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is null or empty or<br />
        /// <paramref name="minValue"/> is null or<br />
        /// <paramref name="maxValue"/> is null</exception>
        public RangeFilter(string attributeName, object minValue, object maxValue, bool ignoreCase)
        {
            // throw exceptions if arguments are not valid
            if (String.IsNullOrEmpty(attributeName))
            {
                // Null and empty are both reported as ArgumentNullException here. The
                // expression-based constructor below reports an empty name as ArgumentException.
                throw new ArgumentNullException("attributeName");
            }
            if (minValue == null)
            {
                throw new ArgumentNullException("minValue");
            }
            if (maxValue == null)
            {
                throw new ArgumentNullException("maxValue");
            }
            this.m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            // Constant limits are wrapped as expressions. MatchesFilter, GetExpressionTree and
            // Clone then handle every constructor form the same way.
            this.m_MinValueExpression = new BrowsingConstant(minValue);
            this.m_MaxValueExpression = new BrowsingConstant(maxValue);
            this.m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Creates a new RangeFilter
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check</param>
        /// <param name="minExpression">The search expression for the requested minimum</param>
        /// <param name="maxExpression">The search expression for the requested maximum</param>
        /// <param name="ignoreCase">Determines whether the search is case-sensitive, concerns <paramref name="minExpression"/> and <paramref name="maxExpression"/></param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is null or<br />
        /// <paramref name="minExpression"/> is null or<br />
        /// <paramref name="maxExpression"/> is null</exception>
        /// <exception cref="System.ArgumentException"><paramref name="attributeName"/> is an empty string</exception>
        public RangeFilter(string attributeName, BrowsingInputExpression minExpression, BrowsingInputExpression maxExpression, bool ignoreCase)
        {
            // throw exceptions if arguments are not valid
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }
            if (attributeName.Length == 0)
            {
                throw new ArgumentException("cannot be an empty string", "attributeName");
            }
            if (minExpression == null)
            {
                throw new ArgumentNullException("minExpression");
            }
            if (maxExpression == null)
            {
                throw new ArgumentNullException("maxExpression");
            }
            // The attribute name is turned into a reference expression. From here on, only the
            // expression form is used.
            this.m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            this.m_MinValueExpression = minExpression;
            this.m_MaxValueExpression = maxExpression;
            this.m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Creates a new RangeFilter
        /// </summary>
        /// <param name="referenceExpression">The search expression for the attribute to check</param>
        /// <param name="minExpression">The search expression for the requested minimum</param>
        /// <param name="maxExpression">The search expression for the requested maximum</param>
        /// <param name="ignoreCase">Determines whether the search is case-sensitive, concerns <paramref name="minExpression"/> and <paramref name="maxExpression"/></param>
        /// <remarks>If string compare is to be case-insensitive, all parameters must be strings</remarks>
        /// <exception cref="System.ArgumentNullException"><paramref name="referenceExpression"/> is null or<br />
        /// <paramref name="minExpression"/> is null or<br />
        /// <paramref name="maxExpression"/> is null</exception>
        public RangeFilter(BrowsingAttributeReference referenceExpression, BrowsingInputExpression minExpression, BrowsingInputExpression maxExpression, bool ignoreCase)
        {
            // throw exceptions if arguments are not valid
            if (referenceExpression == null)
            {
                throw new ArgumentNullException("referenceExpression");
            }
            if (minExpression == null)
            {
                throw new ArgumentNullException("minExpression");
            }
            if (maxExpression == null)
            {
                throw new ArgumentNullException("maxExpression");
            }
            // The expressions are kept by reference. Clone uses this constructor, so the clone
            // shares them.
            this.m_ReferenceExpression = referenceExpression;
            this.m_MinValueExpression = minExpression;
            this.m_MaxValueExpression = maxExpression;
            this.m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Returns true if the browsable should be returned by the search
        /// </summary>
        /// <param name="browsable">The browsable to filter</param>
        /// <returns>True if the browsable is included, otherwise false</returns>
        protected override bool MatchesFilter(IBrowsable browsable)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            bool returnValue = false;
            // A null attribute value never matches, whatever the limits are.
            object attrValue = ((IBrowsingExpression)this.m_ReferenceExpression).Evaluate(browsable);
            if (attrValue != null)
            {
                // Both limits are requested for the attribute's runtime type. CompareValues then
                // receives the attribute value together with a limit obtained for that type.
                object min = this.GetCompareValue(this.m_MinValueExpression, attrValue.GetType());
                object max = this.GetCompareValue(this.m_MaxValueExpression, attrValue.GetType());

                bool matchesMinLimit = true;
                // A null limit leaves that side open. Example: min null and max 10 accepts every
                // value up to and including 10.
                if(min != null)
                {
                    // Both limits are inclusive. Example: min 3 and max 7 accept 3 and 7 but
                    // reject 2 and 8. If min is above max, no value can satisfy both tests.
                    matchesMinLimit = this.CompareValues(attrValue, min, m_IgnoreCase) >= 0;
                }

                bool matchesMaxLimit = true;
                if(max != null)
                {
                    matchesMaxLimit = this.CompareValues(attrValue, max, m_IgnoreCase) <= 0;
                }
                returnValue = matchesMinLimit && matchesMaxLimit;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the expression tree presentation of the browsing filter.
        /// </summary>
        /// <param name="treeGenerator">The expression tree generator which is used for generating the expression tree</param>
        /// <returns>An expression tree node for this browsing filter</returns>
        protected override object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if(treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            // Query form of the same inclusive test: (attr < max OR attr == max) AND (attr > min
            // OR attr == min). Each limit expression is converted twice, once for each comparison
            // it appears in.
            string refName = ((IBrowsingExpression)this.m_ReferenceExpression).Name;
            return treeGenerator.AndOperation(
                treeGenerator.OrOperation(
                    treeGenerator.LessThanOperation(refName, this.m_MaxValueExpression.GetExpressionTree(treeGenerator), m_IgnoreCase),
                    treeGenerator.EqualsOperation(refName, this.m_MaxValueExpression.GetExpressionTree(treeGenerator), m_IgnoreCase)),
                treeGenerator.OrOperation(
                    treeGenerator.GreaterThanOperation(refName, this.m_MinValueExpression.GetExpressionTree(treeGenerator), m_IgnoreCase),
                    treeGenerator.EqualsOperation(refName, this.m_MinValueExpression.GetExpressionTree(treeGenerator), m_IgnoreCase)));
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            // The clone shares the reference and limit expressions with this instance.
            RangeFilter clone = new RangeFilter(this.m_ReferenceExpression, this.m_MinValueExpression, this.m_MaxValueExpression, this.m_IgnoreCase);
            this.CloneGuid(clone);
            return clone;
        }
    }
}
