using System;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Browsing Filter that allow to compare string values and check if they start with another string value
    /// </summary>
    [PublicUse]
    public sealed class StartsWithFilter : GenericFilter
    {
        private BrowsingAttributeReference m_ReferenceExpression;
        private BrowsingInputExpression m_ValueExpression;
        private bool m_IgnoreCase;

        /// <summary>
        /// Creates a new StartsWithFilter. The internal compare is case-sensitive.
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check</param>
        /// <param name="value">The string value between to create a range</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is null
        /// </exception>
        /// <exception cref="System.ArgumentException"><paramref name="attributeName"/> is an empty string</exception>

        public StartsWithFilter(string attributeName, string value)
            : this(attributeName, value, false)
        {
            // delegates all to the constructor below
        }

        /// <summary>
        /// Creates a new StartsWithFilter
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check</param>
        /// <param name="value">The string value between to create a range</param>
        /// <param name="ignoreCase">Determines whether the search is case-sensitive</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is null
        /// </exception>
        /// <exception cref="System.ArgumentException"><paramref name="attributeName"/> is an empty string</exception>
        public StartsWithFilter(string attributeName, string value, bool ignoreCase)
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
            this.m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            this.m_ValueExpression = new BrowsingConstant(value);
            this.m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Creates a new StartsWithFilter
        /// </summary>
        /// <param name="attributeName">The name of the attribute to check</param>
        /// <param name="valueExpression">The search string alue which the attribute must start with</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="attributeName"/> is null or<br />
        /// <paramref name="valueExpression"/> is null</exception>
        /// <exception cref="System.ArgumentException"><paramref name="attributeName"/> is an empty string</exception>
        public StartsWithFilter(string attributeName, BrowsingInputExpression valueExpression, bool ignoreCase)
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
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }
            // Checked at construction so the cast in MatchesFilter cannot fail. A null Value fails
            // this test too, because null is not a string.
            if (valueExpression.Value is string == false)
            {
                throw new ArgumentException("Expression value must be a string.", "valueExpression");
            }
            this.m_ReferenceExpression = new BrowsingAttributeReference(attributeName);
            this.m_ValueExpression = valueExpression;
            this.m_IgnoreCase = ignoreCase;
        }

        /// <summary>
        /// Creates a new StartsWithFilter
        /// </summary>
        /// <param name="referenceExpression">The search expression tha returns the attribute in the browsable object to check</param>
        /// <param name="valueExpression">The search string alue which the attribute must start with</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="referenceExpression"/> is null or<br />
        /// <paramref name="valueExpression"/> is null</exception>
        /// <exception cref="System.ArgumentException">The value of <paramref name="valueExpression"/> is not a string</exception>
        public StartsWithFilter(BrowsingAttributeReference referenceExpression, BrowsingInputExpression valueExpression, bool ignoreCase)
        {
            // throw exceptions if arguments are not valid
            if (referenceExpression == null)
            {
                throw new ArgumentNullException("referenceExpression");
            }
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }
            // Same check as in the other expression constructor. Clone also passes through here,
            // so the value type is verified again.
            if (valueExpression.Value is string == false)
            {
                throw new ArgumentException("Expression value must be a string.", "valueExpression");
            }
            this.m_ReferenceExpression = referenceExpression;
            this.m_ValueExpression = valueExpression;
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
            object attrValue = ((IBrowsingExpression)this.m_ReferenceExpression).Evaluate(browsable);
            if (attrValue != null)
            {
                // A non-string attribute is treated as a usage error and throws, instead of
                // counting as a non-match. A null attribute, by contrast, simply returns false.
                if (attrValue is string == false)
                {
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "StartsWithFilter: The attribute to check ({0})" +
                        "is not of type string.", ((IBrowsingExpression)this.m_ReferenceExpression).Name), "browsable");
                }
                // check whether the attribute start with the given subString
                string attrString = (string)attrValue;
                string subString = (string)this.m_ValueExpression.Value;
                // Culture-sensitive comparison in the current culture. Example: with ignoreCase
                // true, "Motor1" starts with "mot". An empty prefix matches every non-null string
                // attribute.
                returnValue = attrString.StartsWith(subString, this.m_IgnoreCase, CultureInfo.CurrentCulture);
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
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            // The query form receives only the ignoreCase flag, not a culture. How culture is
            // applied is up to the tree generator.
            object value = this.m_ValueExpression.GetExpressionTree(treeGenerator);
            return treeGenerator.StartsWithOperation(((IBrowsingExpression)this.m_ReferenceExpression).Name, value, this.m_IgnoreCase);
        }

        /// <summary>
        /// Implements the cloning functionality
        /// </summary>
        /// <returns>The cloned browsing filter instance</returns>
        protected override IBrowsingFilter Clone()
        {
            // The clone shares the reference and value expressions with this instance.
            StartsWithFilter clone = new StartsWithFilter(this.m_ReferenceExpression, this.m_ValueExpression, this.m_IgnoreCase);
            this.CloneGuid(clone);
            return clone;
        }
    }
}
