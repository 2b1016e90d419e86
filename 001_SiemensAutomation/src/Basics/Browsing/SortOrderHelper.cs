using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Reads sort values from browsables and finds the attributes a sort order depends on.
    /// </summary>
    [InternalUse]
    static class SortOrderHelper
    {
        /// <summary>
        /// Returns whether sorting by the given sortOrder is relevant for the attribute.
        /// Sort order is relevant if the sort order is an attribute sorting and attribute name equals 
        /// or the sort order uses an expression where the attribute is used in.
        /// </summary>
        internal static bool IsAttributeSortRelevant(string attributeName, SortOrder sortOrder)
        {
            // check if order is an attribute sorting and attribute name equals
            if (String.Equals(sortOrder.AttributeName, attributeName, StringComparison.InvariantCulture))
            {
                return true;
            }

            // check if order uses an expression where the attribute is used
            IBrowsingExpression browsingExpression = sortOrder.GetExpression();
            // The name test above is case-sensitive. An expression sort order counts as relevant
            // when its expression reads the attribute anywhere. Example: a sort on an expression
            // built over "Name" is relevant to "Name".
            if (browsingExpression != null)
            {
                BrowsingExpressionTreeAnalyser analyser = new BrowsingExpressionTreeAnalyser();
                // The analyser is passed as the tree generator. Walking the expression tree fills
                // UsedAttributes.
                browsingExpression.GetExpressionTree(analyser);
                if (analyser.UsedAttributes.Contains(attributeName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a HashSet with attribute names that are used in the sortOrder expression.
        /// </summary>
        internal static HashSet<string> GetSortRelevantAttributes(SortOrder sortOrder)
        {
            IBrowsingExpression browsingExpression = sortOrder.GetExpression();
            if (browsingExpression != null)
            {
                BrowsingExpressionTreeAnalyser analyser = new BrowsingExpressionTreeAnalyser();
                browsingExpression.GetExpressionTree(analyser);
                // The analyser's own set is returned. Without an expression the result is an empty
                // set, even when AttributeName is set.
                return analyser.UsedAttributes;
            }
            else
            {
                return new HashSet<string>();
            }
        }

        /// <summary>
        /// Evaluates the sortOrder expression on the given browsable and returns the result.
        /// If the sortOrder does not contain a sortOrwder expression, the attribute name is read
        /// from the sortOrder.
        /// Get value from output expression or from a browsable's attribute.
        /// </summary>
        /// <param name="browsable">BrowsableObject to evaluate data on</param>
        /// <param name="sortOrder">SortOrder containing attributeName or BrowsingExpression</param>
        /// <returns>Attributes value, null if an exception occurs.</returns>
        /// <exception cref="System.ArgumentNullException">If browsable = null</exception>
        internal static object TryEvaluateSortAttribute(IBrowsable browsable, SortOrder sortOrder)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            object valueObject;
            IBrowsingExpression expression = sortOrder.GetExpression();
            // An expression takes precedence over AttributeName.
            if (expression != null)
            {
                valueObject = expression.Evaluate(browsable);
            }
            else
            {
                // Only this branch goes through a Try helper. The expression branch above calls
                // Evaluate directly.
                valueObject = PropertyAccessHelper.TryGetPropertyValue(browsable, sortOrder.AttributeName);
            }
            return valueObject;
        }
    }
}
