using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Implementation of an expression operand that returns a boolean value indicating whether a browsable is
    /// of a certain type, specified by name.
    /// </summary>
    /// <remarks>
    /// This expression operator is used, for example, by a filter that only allows accessible interface browsables
    /// in extranet configurations.
    /// </remarks>
    [PublicUse]
    public sealed class BrowsingIsTypeOfFunction : IBrowsingExpression
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BrowsingIsTypeOfFunction(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw new ArgumentNullException(nameof(typeName));
            }

            m_TypeName = typeName;
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return @"BrowsingIsTypeOfFunction";
        }

        #region IBrowsingExpression Members

        string IBrowsingExpression.Name
        {
            get { return "IsTypeOf"; }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            if(browsable == null)
            {
                throw new ArgumentNullException(nameof(browsable));
            }

            return IsTypeOf(browsable.GetBrowsableType(), m_TypeName);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            return generator.IsTypeOfFunctionOperation(m_TypeName);
        }

        #endregion

        #region Private interface

        /// <summary>
        /// Checks the exact name first, then searches the base types depth-first; the first match
        /// returns true. The comparison is case-sensitive.
        /// </summary>
        private static bool IsTypeOf(IBrowsableTypeInfo candidateType, string filterTypeName)
        {
            if (string.Equals(filterTypeName, candidateType.TypeName, StringComparison.InvariantCulture))
            {
                return true;
            }

            foreach (var baseType in candidateType.GetBaseTypes())
            {
                if (IsTypeOf(baseType, filterTypeName))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        readonly string m_TypeName;
    }
}
