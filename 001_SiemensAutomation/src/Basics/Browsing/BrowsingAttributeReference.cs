/*
 * Evaluates to the value of one named attribute of a browsable by asking PropertyAccessHelper for
 * it, and hands the same name to an expression tree generator as an attribute reference node. The
 * name is fixed at construction, and a flag set only through the internal constructor chooses
 * which helper method reads the value.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Implementation of an operand that returns the value of an attribute of <see cref="IBrowsable"/>
    /// </summary>
    [PublicUse]
    public sealed class BrowsingAttributeReference : IBrowsingExpression
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BrowsingAttributeReference(string attributeName)
        {
            if (string.IsNullOrEmpty(attributeName))
            {
                // An empty name is rejected here as well, and it is reported as an
                // ArgumentNullException.
                throw new ArgumentNullException(nameof(attributeName));
            }

            m_AttributeName = attributeName;
        }

        /// <summary>
        /// This constructor does not check the name. It is the only way to set the flag, because
        /// the public constructor leaves it false.
        /// </summary>
        internal BrowsingAttributeReference(string attributeName, bool ignoreMissingAttribute)
        {
            m_AttributeName = attributeName;
            m_IgnoreMissingAttribute = ignoreMissingAttribute;
        }

        /// <summary>
        /// Returns string representaion of the instance.
        /// </summary>
        public override string ToString()
        {
            return $"BrowsingAttributeReference(Name={m_AttributeName})";
        }

        string IBrowsingExpression.Name
        {
            get
            {
                return m_AttributeName;
            }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            // With the flag false, which is the case for every instance made by the public
            // constructor, the value comes from GetPropertyValue. Otherwise it comes from
            // TryGetPropertyValue.
            return m_IgnoreMissingAttribute
                       ? PropertyAccessHelper.TryGetPropertyValue(browsable, m_AttributeName)
                       : PropertyAccessHelper.GetPropertyValue(browsable, m_AttributeName);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator generator)
        {
            if(generator == null)
            {
                throw new ArgumentNullException(nameof(generator));
            }

            return generator.AttributeReferenceOperation(m_AttributeName);
        }

        readonly string m_AttributeName;
        readonly bool m_IgnoreMissingAttribute;
    }
}
