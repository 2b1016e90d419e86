/*
 * Filters HMI objects by whether one attribute equals any value in a fixed list, like an SQL IN
 * clause. The list is given once to the constructor and feeds three paths. GetFilterExpression
 * builds an object-frame filter expression, DoMatchesFilter tests a single browsable object in
 * memory, and DoGetExpressionTree builds a tree through an IExpressionTreeGenerator. Each path
 * makes one comparison per list value and joins them with OR, so one matching value is enough. The
 * base class supplies the attribute lookup, the value conversion and the comparison helpers.
 */
using System;
using System.Collections;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This class is a Filter which returns true, if attribute of an IHmiObject has one of many values.
    /// It implements a SQL-In statement.
    /// </summary>
    public class AttributeInFilter : BaseAttributeFilter
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeInFilter"/> class.
        /// </summary>
        /// <param name="constValues">The compare value.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="attributeSetType">Type of the attribute set.</param>
        public AttributeInFilter(IList constValues, string attributeName, Type attributeSetType)
            :base(ArithmeticOperation.EQ, attributeName, attributeSetType)
        {
            // An empty list is rejected with the same exception as null, so every instance holds
            // at least one value and the OR chains built below always have a first element.
            if (null == constValues || constValues.Count == 0)
            {
                throw new ArgumentNullException("constValues");
            }
            // The list is stored by reference, not copied, so later changes to the caller's list
            // change what this filter matches.
            this.constValues = constValues;
        }
        #endregion

        /// <summary>
        /// Returns a Clone from this Filter.
        /// </summary>
        /// <remarks>Only the filtervalues are set, all other members are null.</remarks>
        /// <returns>Clone.</returns>
        public override object Clone()
        {
            // The clone receives the same list instance, so both filters share their values. The
            // member selector is not carried over, and the base constructor gives the clone a new
            // filter id.
            return new AttributeInFilter(this.constValues, AttributeName, AttributeSetType);
        }

        #region IHmiObjectsFilter Members

        /// <summary>
        /// Gets the filter expression based on the Manager iterator, to iterate with this filter.
        /// </summary>
        /// <param name="manager">Manager to which the select is connected.</param>
        /// <param name="iterator">Current used iterator.</param>
        /// <returns>Filter expression.</returns>
        public override FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            FilterExpression result = null;
            // The reference is built once and reused for every value. The base class picks a
            // property-link reference when the attribute's data type is a core object.
            AttributeReferenceExpression reference = this.GetReferenceExpression(manager, iterator);

            if (constValues != null)
            {
                for (int i = 0; i < constValues.Count; i++)
                {
                    // Each value goes through the base conversion, which for property-link
                    // attributes turns an empty handle into ObjectId.Null and anything else into
                    // its core object.
                    ConstantExpression constant = this.GetConstantExpression(manager, constValues[i]);
                    // The arithmetical operation is ignored, because ConstValues is a list of equals expressions.
                    FilterExpression currentExpression = new EqualExpression(reference, constant);
                    // Expressions nest to the left: for values 1, 2, 3 the result is Or(Or(attr =
                    // 1, attr = 2), attr = 3).
                    result = result == null ? currentExpression : new LogicalOrExpression(result, currentExpression);
                }
            }

            return result;
        }
        #endregion

        #region BaseAttributeFilter Members
        protected override bool DoMatchesFilter(IBrowsable browsable, bool throwOnError)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool result = false;
            // A missing attribute value gives null, and the object then fails the filter. With
            // throwOnError true, a missing property adapter throws instead.
            object filterValue = BaseAttributeFilter.GetAttributeValue(browsable, this.FullAttributeName, throwOnError);
            if (filterValue != null)
            {
                // Only objects that resolve to an HMI base object are accepted. Any other
                // browsable with a non-null attribute value throws.
                IHmiObject obj = HmiObjectConstants.GetHmiBaseObjectFromBrowsable(browsable);
                if (obj == null)
                {
                    throw new InvalidOperationException("Can only handle HmiObjects here.");
                }
                IList compareValues = ConstValues;
                if (compareValues != null)
                {
                    result = false;
                    // The !result test stops the loop at the first value that matches.
                    for(int i=0; !result && i < compareValues.Count; i++)
                    {
                        // Each list value is converted to the runtime type of the attribute value.
                        // For an int attribute of 5 and values "3" and "5", the strings become 3
                        // and 5, the second compares equal, and the loop ends. A null list entry,
                        // or one with no converter, throws.
                        object compareValue = BaseAttributeFilter.GetCompareValue(compareValues[i], filterValue.GetType());
                        if (compareValue != null)
                        {
                            int compareResult = BaseAttributeFilter.CompareValues(filterValue, compareValue, false);
                            // The constructor passes EQ to the base, so the operation here is EQ
                            // and a match means equality with one list value.
                            switch (this.TheOperation)
                            {
                                case ArithmeticOperation.EQ:
                                    result = (0 == compareResult);
                                    break;
                                case ArithmeticOperation.LT:
                                    result = (0 < compareResult);
                                    break;
                                case ArithmeticOperation.LTE:
                                    result = (0 <= compareResult);
                                    break;
                                case ArithmeticOperation.GT:
                                    result = (0 > compareResult);
                                    break;
                                case ArithmeticOperation.GTE:
                                    result = (0 >= compareResult);
                                    break;
                                default:
                                    throw new InvalidOperationException("Invalid operation '" + this.TheOperation + "'.");
                            }
                        }
                    }
                }
            }
            return result;
        }

		protected override object DoGetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            object result = null;
            if (this.ConstValues != null)
            {
                for (int i = 0; i < this.ConstValues.Count; i++)
                {
                    object currentExpression;
                    object currentValue = this.ConstValues[i];
                    // Each value gets one comparison node. LTE and GTE have no single generator
                    // call, so they are built as an OR of a strict comparison and an equality.
                    switch (this.TheOperation)
                    {
                        case ArithmeticOperation.EQ:
                            currentExpression = treeGenerator.EqualsOperation(this.FullAttributeName, currentValue, false);
                            break;
                        case ArithmeticOperation.LT:
                            currentExpression = treeGenerator.LessThanOperation(this.FullAttributeName, currentValue, false);
                            break;
                        case ArithmeticOperation.LTE:
                            currentExpression = treeGenerator.OrOperation(treeGenerator.LessThanOperation(this.FullAttributeName, currentValue, false),
                                                                             treeGenerator.EqualsOperation(this.FullAttributeName, currentValue, false));
                            break;
                        case ArithmeticOperation.GT:
                            currentExpression = treeGenerator.GreaterThanOperation(this.FullAttributeName, currentValue, false);
                            break;
                        case ArithmeticOperation.GTE:
                            currentExpression = treeGenerator.OrOperation(treeGenerator.GreaterThanOperation(this.FullAttributeName, currentValue, false),
                                                                             treeGenerator.EqualsOperation(this.FullAttributeName, currentValue, false));
                            break;
                        default:
                            throw new InvalidOperationException("Invalid operation '" + this.TheOperation + "'.");

                    }

                    if (result == null)
                    {
                        result = currentExpression;
                    }
                    else
                    {
                        // Nodes are joined with OR in list order, nested to the left like the
                        // filter expression above.
                        result = treeGenerator.OrOperation(result, currentExpression);
                    }
                }
            }
            
            return result;
        }
        #endregion

        /// <summary>
        /// Returns the whole list, not one value. The base methods that treat ConstValue as a
        /// single value are overridden in this class.
        /// </summary>
        public override object ConstValue
        {
            get { return constValues; }
        }

        protected IList ConstValues
        {
            get
            {
                return this.constValues;
            }
            private set
            {
                this.constValues = value;
                if (this.MemberSelector != null)
                    this.MemberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
            }
        }

        /// <summary>
        /// Compare value.
        /// </summary>
        private IList constValues;
    }
}
