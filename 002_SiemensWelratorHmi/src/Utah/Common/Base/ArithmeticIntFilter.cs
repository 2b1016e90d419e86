using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using ObjectFrameFilter = Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Represents a base-class for arithmetic integer filters.
    /// </summary>
    // _______________________________________________________________________
    public class ArithmeticIntFilter
        : IMemberSelectorFilter
        , ICloneable
        , IBrowsingFilter
    {
        private Guid m_FilterId;
        private IHmiObjectMemberSelector memberSelector;
        /// <summary>
        /// The value is kept as a plain object and converted to the attribute's type only when it
        /// is matched.
        /// </summary>
        private Object intValue;
        private ArithmeticOperation operation;
        private string propertyName;
        private Type attributeSetType;

        /// <summary>
        /// Constructs an instance of ArithmeticIntFilter.
        /// </summary>
        /// <param name="intValue">The int value to compare to.</param>
        /// <param name="operation">The arithmetic operation</param>
        /// <param name="propertyName">The attribute name</param>
        /// <param name="attributeSetType">The attribute set type.</param>
        // ___________________________________________________________________
        public ArithmeticIntFilter(object intValue, ArithmeticOperation operation, string propertyName, Type attributeSetType)
        {
            this.intValue = intValue;
            this.operation = operation;
            this.propertyName = propertyName;
            this.attributeSetType = attributeSetType;
            // Each instance, including each clone, gets a new filter id.
            m_FilterId = Guid.NewGuid();
        }

        /// <summary>
        /// The int value to compare the attributes.
        /// </summary>
        /// <value>Object containing the value.</value>
        // ___________________________________________________________________
        public object IntValue
        {
            get { return intValue; }
        }

        /// <summary>
        /// Gets the attribute set type this filter is used with.
        /// </summary>
        /// <value>THe attribute set type</value>
        // ___________________________________________________________________
        public Type AttributeSetType
        {
            get
            {
                return attributeSetType;
            }
        }

        /// <summary>
        /// Gets the name of the attribute this filter checks.
        /// </summary>
        /// <value>The attribute name.</value>
        // ___________________________________________________________________
        public string PropertyName
        {
            get
            {
                return propertyName;
            }
        }

        /// <summary>
        /// Gets the full attribute name (attribute set type + propertyname.
        /// </summary>
        /// <value>The full name.</value>
        // ___________________________________________________________________
        protected string FullAttributeName 
        { 
            get
            {
                // Example: an attribute set type "N.S" and the property "Value" give "N.S.Value".
                // AttributeSetType must not be null here.
                return AttributeSetType.FullName + "." + PropertyName;
            }
        }

        /// <summary>
        /// Clones the item.
        /// </summary>
        /// <returns>The cloned element.</returns>
        // ___________________________________________________________________
        public object Clone()
        {
            // We could also check, if the instance to copy from is the right type.
            return new ArithmeticIntFilter(intValue, operation, propertyName, attributeSetType);
        }

        /// <summary>
        /// Gets or sets the member selector.
        /// </summary>
        /// <value>The member selector.</value>
        // ___________________________________________________________________
        public IHmiObjectMemberSelector MemberSelector
        {
            get
            {
                return memberSelector;
            }
            set
            {
                memberSelector = value;
            }
        }

        /// <summary>
        /// Returns true if it matches, otherwise false. Note that this method is no longer supported,
        /// use the IBrowsingFilter interface instead.
        /// </summary>
        /// <param name="hmiObject">The item to be filtered.</param>
        /// <returns>True if matched, otherwise false.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        // ___________________________________________________________________
        public virtual bool MatchesFilter(IHmiObject hmiObject)
        {
            // Callers must use the IBrowsable overload; this overload always throws.
            throw new NotImplementedException("MatchesFilter is no longer supported.");
        }
		// _______________________________________________________________________
		public bool IterateOverSpecificTypes()
		{
			return false; // not supported
		}


        /// <summary>
        /// Creates a filter expression holding the node tree for the filter.
        /// </summary>
        /// <param name="manager">The manager to use.</param>
        /// <param name="iterator">The iterator to use.</param>
        /// <returns>The filter expression or <code>null</code> if no criterion is to query.</returns>
        // ___________________________________________________________________
        public ObjectFrameFilter.FilterExpression GetFilterExpression(IHmiObjects manager, ObjectFrameFilter.Iterator iterator)
        {
            if (null == manager)
            {
                throw new ArgumentNullException("manager");
            }

            // The manager's core context is needed to resolve the attribute reference, so a null
            // manager is rejected first.
            var attributeExp = new ObjectFrameFilter.AttributeReferenceExpression(manager.Context.PeCoreContext, AttributeSetType, PropertyName, iterator);
            var constExp = new ObjectFrameFilter.ConstantExpression(IntValue);

            ObjectFrameFilter.FilterExpression Expression = null;

            // An operation value with no matching case returns null, which means there is no
            // criterion to query.
            switch (operation)
            {
                case ArithmeticOperation.EQ:
                    Expression = new ObjectFrameFilter.EqualExpression(attributeExp, constExp);
                    break;
                case ArithmeticOperation.LT:
                    Expression = new ObjectFrameFilter.LessThanExpression(attributeExp, constExp);
                    break;
                case ArithmeticOperation.LTE:
                    Expression = new ObjectFrameFilter.LessThanOrEqualExpression(attributeExp, constExp);
                    break;
                case ArithmeticOperation.GT:
                    Expression = new ObjectFrameFilter.GreaterThanExpression(attributeExp, constExp);
                    break;
                case ArithmeticOperation.GTE:
                    Expression = new ObjectFrameFilter.GreaterThanOrEqualExpression(attributeExp, constExp);
                    break;
            }

            return Expression;
        }

        /// <summary>
        /// Builds an iterator used with the member selector to iterate the cactus by.
        /// </summary>
        /// <param name="manager">The manager to use.</param>
        /// <param name="iterator">The current iterator</param>
        /// <returns>A list of iterators or <code>null</code> if no iterators are used.</returns>
        // ___________________________________________________________________
        public IList<ObjectFrameFilter.Iterator> GetIterators(IHmiObjects manager, ObjectFrameFilter.Iterator iterator)
        {
            return null;
        }

        /// <summary>
        /// Provides a list of start objects, derived from the created iterator.
        /// </summary>
        /// <param name="manager">The manager to use.</param>
        /// <returns></returns>
        // ___________________________________________________________________
        public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return null;
        }

        /// <summary>
        /// Gets the filter id.
        /// </summary>
        /// <value></value>
        // ___________________________________________________________________
        public Guid FilterId
        {
            get { return m_FilterId; }
        }

        /// <summary>
        /// Returns true if the browsable matches the filter, otherwise false.
        /// </summary>
        /// <param name="browsable">The browsable to check.</param>
        /// <returns>True on match.</returns>
        // ___________________________________________________________________
        public bool MatchesFilter(IBrowsable browsable)
        {
            if (null == browsable)
            {
                throw new ArgumentNullException("browsable");
            }

            bool success = false;
            // A browsable without the attribute, or where the attribute is null, never matches.
            var attributeValue = BaseAttributeFilter.GetAttributeValue(browsable, FullAttributeName, true);

            if (null != attributeValue)
            {
                var instance = HmiObjectConstants.GetHmiBaseObjectFromBrowsable(browsable);

                // Only HMI objects are accepted when the attribute exists; anything else throws
                // instead of returning false.
                if (null == instance)
                {
                    throw new InvalidOperationException("Can only handle HmiObjects here.");
                }

                // The constant is converted to the attribute's runtime type; if that conversion
                // gives null, the filter does not match.
                object compareValue = BaseAttributeFilter.GetCompareValue(IntValue, attributeValue.GetType());

                if (null != compareValue)
                {
                    // result is the attribute compared with the constant: a negative value
                    // satisfies LT and a positive value satisfies GT, as in the filter
                    // expression.
                    int result = BaseAttributeFilter.CompareValues(attributeValue, compareValue, false);

                    switch (operation)
                    {
                        case ArithmeticOperation.EQ:
                            success = (result == 0);
                            break;
                        case ArithmeticOperation.LT:
                            success = (result < 0);
                            break;
                        case ArithmeticOperation.LTE:
                            success = (result <= 0);
                            break;
                        case ArithmeticOperation.GT:
                            success = (result > 0);
                            break;
                        case ArithmeticOperation.GTE:
                            success = (result >= 0);
                            break;
                        default:
                            throw new InvalidOperationException(string.Format("Invalid operation '{0}'.", operation));
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Returns an expression tree, that is passed to a given tree generator.
        /// </summary>
        /// <returns>The result of the GenerateTreeNode method on the given tree generator to this browsing filter.</returns>
        // ___________________________________________________________________
        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (null == treeGenerator)
                throw new ArgumentNullException("treeGenerator");

            object result = null;
            switch (operation)
            {
                case ArithmeticOperation.EQ:
                    result = treeGenerator.EqualsOperation(FullAttributeName, IntValue, false);
                    break;
                case ArithmeticOperation.LT:
                    result = treeGenerator.LessThanOperation(FullAttributeName, IntValue, false);
                    break;
                case ArithmeticOperation.LTE:
                    // The tree generator is given only strict comparisons and equality, so LTE and
                    // GTE are built as an OR of the two.
                    result = treeGenerator.OrOperation(treeGenerator.LessThanOperation(FullAttributeName, IntValue, false), treeGenerator.EqualsOperation(FullAttributeName, IntValue, false));
                    break;
                case ArithmeticOperation.GT:
                    result = treeGenerator.GreaterThanOperation(FullAttributeName, IntValue, false);
                    break;
                case ArithmeticOperation.GTE:
                    result = treeGenerator.OrOperation(treeGenerator.GreaterThanOperation(FullAttributeName, IntValue, false), treeGenerator.EqualsOperation(FullAttributeName, IntValue, false));
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Invalid operation '{0}'.", operation));
            }
            return result;
        }

        IBrowsingFilter IBrowsingFilter.Clone()
        {
            // This explicit implementation uses the ICloneable clone, so the copy gets a new
            // FilterId and no MemberSelector.
            return Clone() as IBrowsingFilter;
        }
    }
}
