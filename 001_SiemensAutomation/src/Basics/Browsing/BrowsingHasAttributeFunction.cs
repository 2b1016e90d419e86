using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Implementation of an expression operand that returns a boolean value indicating
    /// whether a browsable has a certain attribute, specified by name.
    /// </summary>
    /// <remarks>
    /// Is used in filter pattern expressions.
    /// </remarks>
    [PublicUse]
    public sealed class BrowsingHasAttributeFunction : IBrowsingExpression
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BrowsingHasAttributeFunction(string attributeName)
        {
            // Null and empty names are both rejected, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException(nameof(attributeName));
            }

            m_AttributeName    = attributeName;
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return @"BrowsingHasAttributeFunction";
        }

        string IBrowsingExpression.Name
        {
            get
            {
                return "HasAttribute";
            }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            // The browsable is passed on without a null check here.
            return PropertyAccessHelper.HasProperty(browsable, m_AttributeName);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            return generator.HasAttributeFunctionOperation(m_AttributeName);
        }

        private readonly string m_AttributeName;
    }
}
