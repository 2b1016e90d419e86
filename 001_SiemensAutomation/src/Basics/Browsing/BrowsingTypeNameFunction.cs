/*
 * Evaluates to the exact type name reported by a browsable's type info. It takes no arguments, so
 * its expression tree node is built from nothing but the generator call. Unlike the type test in
 * BrowsingIsTypeOfFunction, it returns only the browsable's own type name and does not walk base
 * types.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Implementation of an expression operand that represents the browsable´s type name.
    /// </summary>
    [PublicUse]
    public sealed class BrowsingTypeNameFunction : IBrowsingExpression
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BrowsingTypeNameFunction()
        {
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return @"BrowsingTypeNameFunction";
        }

        #region IBrowsingExpression Members

        string IBrowsingExpression.Name
        {
            get { return "TypeName"; }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            if (browsable == null)
            {
                // A null browsable is rejected before GetBrowsableType is called on it.
                throw new ArgumentNullException(nameof(browsable));
            }

            // Only the direct type name is returned; base type names are never included.
            return browsable.GetBrowsableType().TypeName;
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            return generator.TypeNameFunctionOperation();
        }

        #endregion
    }
}
