using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Base for filters that compare one attribute, named by attribute set type and attribute name,
    /// against a constant using one arithmetic operation.
    /// </summary>
    public abstract class BaseAttributeFilter : IMemberSelectorFilter, ICloneable, IBrowsingFilter
    {
        protected BaseAttributeFilter(ArithmeticOperation operation, string attributeName, Type attributeSetType)
        {
            // Name and set type are required because FullAttributeName and the store metadata
            // lookups are built from both.
            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }
            if (null == attributeSetType)
            {
                throw new ArgumentNullException("attributeSetType");
            }
            // Each instance gets a new id, and Clone goes through the constructor, so a clone
            // carries a different FilterId than its source.
            m_FilterId = Guid.NewGuid();
            this.operation = operation;
            this.attributeName = attributeName;
            this.attributeSetType = attributeSetType;
        }

        /// <summary>Returns a Clone from this Filter.</summary>
        /// <remarks>Only the iteratortype and the filtervalues are set, all other members are null.</remarks>
        /// <returns></returns>
        public abstract object Clone();

        #region IMemberSelectorFilter Members

        /// <summary>
        /// Return IHmiObjectMemberSelector
        /// </summary>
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
        /// This method checks if IHmiObject matched to the filter.
        /// </summary>
        /// <param name="hmiObject">IHmiObject to be filtered.</param>
        /// <returns>true if the object matches filter.</returns>
        public bool MatchesFilter(IHmiObject hmiObject)
        {
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }

            IServiceProvider serviceProvider = hmiObject as IServiceProvider;
            if (serviceProvider == null)
            {
                throw new ArgumentException("No service provider!", "hmiObject");
            }
            // If the object does not offer IBrowsable the result is null, and DoMatchesFilter then
            // throws ArgumentNullException.
            IBrowsable browsable = serviceProvider.GetService(typeof(IBrowsable)) as IBrowsable;
            // Direct calls pass throwOnError true, so a missing property adapter raises an error;
            // browsing calls pass false and just get no match.
            return this.DoMatchesFilter(browsable, true);
        }

        /// <summary>
        /// This function should return whether the iterator should generate all object or
        /// some specific types only.
        /// </summary>
        /// <returns>true for iterating over specific types</returns>
        public virtual bool IterateOverSpecificTypes()
        {
            return false;
        }

        /// <summary>
        /// Gets the filter expression based on the browing iterator, to iterate with this filter.
        /// </summary>
        /// <param name="manager">Manager to which the select is connected.</param>
        /// <param name="iterator">Current browing iterator, null on the first passtrough of the filter chain.</param>
        /// <returns>Filter expression.</returns>
        public virtual FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            AttributeReferenceExpression reference = this.GetReferenceExpression(manager, iterator);
            // The base returns a null constant; derived filters override GetConstantExpression to
            // give the value to compare with.
            ConstantExpression constant = this.GetConstantExpression(manager);
            FilterExpression result = null;

            switch (operation)
            {
                case ArithmeticOperation.EQ:
                    result = new EqualExpression(reference, constant);
                    break;
                case ArithmeticOperation.LT:
                    result = new LessThanExpression(reference, constant);
                    break;
                case ArithmeticOperation.LTE:
                    result = new LessThanOrEqualExpression(reference, constant);
                    break;
                case ArithmeticOperation.GT:
                    result = new GreaterThanExpression(reference, constant);
                    break;
                case ArithmeticOperation.GTE:
                    result = new GreaterThanOrEqualExpression(reference, constant);
                    break;
                default:
                    // An unknown operation gives a null expression here, while the match and tree
                    // methods throw for the same case.
                    break;
            }
            return result;
        }

        /// <summary>
        /// Attribute filters never add iterators; returning null leaves iteration to other filters
        /// in the chain.
        /// </summary>
        public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
        {
            // IHmiObjectsFilter does not have an iterator.
            return null;
        }
        /// <summary>
        /// Gets the start objects.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <returns>List of start objects.</returns>
        public virtual IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            // Should be overwritten by the inherit classes.
            return null;
        }

        #endregion

        #region IBrowsingFilter Members
        public Guid FilterId
        {
            get
            {
                return m_FilterId;
            }
        }

        bool IBrowsingFilter.MatchesFilter(IBrowsable browsable)
        {
            // Browsing checks use throwOnError false, so an object that lacks the attribute counts
            // as not matching.
            return this.DoMatchesFilter(browsable, false);
        }

        object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return this.DoGetExpressionTree(treeGenerator);
        }

        IBrowsingFilter IBrowsingFilter.Clone()
        {
            return this.Clone() as IBrowsingFilter;
        }
        #endregion

        #region abstract Members

        /// <summary>
        /// Gets the value, with which the attribute should be compared.
        /// </summary>
        /// <remarks>To compare an attribute with a property they must have the same type.
        /// This Property can be used to get a value with this type.</remarks>
        public abstract object ConstValue { get; }

        #endregion

        #region virtual Members

        protected virtual bool DoMatchesFilter(IBrowsable browsable, bool throwOnError)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool result = false;
            object filterValue = GetAttributeValue(browsable, this.FullAttributeName, throwOnError);
            if (filterValue != null)
            {
                // The constant is converted to the attribute value's runtime type first, so that
                // CompareValues compares like types.
                object compareValue = GetCompareValue(this.ConstValue, filterValue.GetType());
                if (compareValue != null)
                {
                    int compareResult = CompareValues(filterValue, compareValue, false);
                    switch (this.TheOperation)
                    {
                        case ArithmeticOperation.EQ:
                            result = (0 == compareResult);
                            break;
                        case ArithmeticOperation.LT:
                            // compareResult is attribute compared with constant; LT keeps objects
                            // where that is negative, which means attribute less than constant.
                            result = (0 > compareResult);
                            break;
                        case ArithmeticOperation.LTE:
                            result = (0 >= compareResult);
                            break;
                        case ArithmeticOperation.GT:
                            result = (0 < compareResult);
                            break;
                        case ArithmeticOperation.GTE:
                            result = (0 <= compareResult);
                            break;
                        default:
                            throw new InvalidOperationException("Invalid operation '" + this.TheOperation + "'.");
                    }
                }
            }

            return result;
        }

        protected virtual object DoGetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            object result = null;
            object constValue = this.ConstValue;
            switch(this.TheOperation)
            {
                case ArithmeticOperation.EQ:
                    result = treeGenerator.EqualsOperation(this.FullAttributeName, constValue, false);
                    break;
                case ArithmeticOperation.LT:
                    result = treeGenerator.LessThanOperation(this.FullAttributeName, constValue, false);
                    break;
                case ArithmeticOperation.LTE:
                    // LTE and GTE are each built from two generator calls joined by OR, since only
                    // strict and equality operations are used.
                    result = treeGenerator.OrOperation(treeGenerator.LessThanOperation(this.FullAttributeName, constValue, false),
                                                     treeGenerator.EqualsOperation(this.FullAttributeName, constValue, false));
                    break;
                case ArithmeticOperation.GT:
                    result = treeGenerator.GreaterThanOperation(this.FullAttributeName, constValue, false);
                    break;
                case ArithmeticOperation.GTE:
                    result = treeGenerator.OrOperation(treeGenerator.GreaterThanOperation(this.FullAttributeName, constValue, false),
                                                     treeGenerator.EqualsOperation(this.FullAttributeName, constValue, false));
                    break;
                default:
                    throw new InvalidOperationException("Invalid operation '" + this.TheOperation + "'.");
            }
            return result;

        }

        #endregion

        /// <summary>
        /// Gets the mode of comparison.
        /// </summary>
        protected ArithmeticOperation TheOperation
        {
            get
            {
                return operation;
            }
        }

        /// <summary>
        /// Gets the name of the attribute.
        /// </summary>
        /// <value>The name of the attribute.</value>
        protected string AttributeName
        {
            get
            {
                return attributeName;
            }
        }

        /// <summary>
        /// Gets the full attribute name.
        /// </summary>
        /// <value>The name of the attribute.</value>
        protected string FullAttributeName
        {
            get
            {
                // For a set type X.Y.Attrs and attribute Name this gives "X.Y.Attrs.Name", the key
                // used for property lookup and tree terms.
                return this.AttributeSetType.FullName + "." + this.AttributeName;
            }
        }

        /// <summary>
        /// Gets the attribute set class type.
        /// </summary>
        /// <value>The type of the attribute set.</value>
        protected Type AttributeSetType
        {
            get
            {
                return attributeSetType;
            }
        }

        /// <summary>
        /// Gets the reference expression (with fully qualified name). If property is a property link, it returns
        /// a PropertyLinkReferenceExpression, otherwise a AttributeReferenceExpression.    
        /// </summary>
        /// <param name="manager">The IHmiObjects manager to search in.</param>
        /// <param name="iterator">The iterator.</param>
        /// <returns>
        /// Returns reference expression.
        /// </returns>
        protected virtual AttributeReferenceExpression GetReferenceExpression(IHmiObjects manager, Iterator iterator)
        {
            // The context and its PeCoreContext are both checked up front because the reference
            // expressions need that core context.
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (manager.Context == null)
                throw new System.InvalidOperationException("the parameter manager.Context is null");
            if (manager.Context.PeCoreContext == null)
                throw new System.InvalidOperationException("the parameter manager.Context.PeCoreContext is null");

            AttributeReferenceExpression result = null;
            // An attribute whose data type is a core object is a link, so it needs the property
            // link form of the reference.
            if (!this.IsPropertyLink(manager))
                result = new AttributeReferenceExpression(manager.Context.PeCoreContext, this.attributeSetType, this.attributeName, iterator);
            else
                result = new PropertyLinkReferenceExpression(manager.Context.PeCoreContext, this.attributeSetType, this.attributeName, iterator);
            return result;
        }

        /// <summary>
        /// Gets the constant expression.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <returns>Returns the constant expression.</returns>
        protected virtual ConstantExpression GetConstantExpression(IHmiObjects manager)
        {
            return null;
        }

        /// <summary>
        /// Returns true, if the filter represents a property link.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <returns>true, if the attribute represents a property link.</returns>
        protected bool IsPropertyLink(IHmiObjects manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager", "Parameter IHmiObjects manager is null");
            }

            // The set type and attribute must exist in the store metadata; an unknown one throws
            // ArgumentException, not false.
            IAttributeSetInfo attributeSetInfo = manager.Context.PeCoreContext.Meta.GetAttributeSet(attributeSetType.FullName);
            if (attributeSetInfo == null)
            {
                throw new ArgumentException("attributeSetType");
            }
            IAttributeInfo attributeInfo = attributeSetInfo.Attributes[this.attributeName];
            if (attributeInfo == null)
            {
                throw new ArgumentException("attributeName");
            }
            return attributeInfo.DataType.IsCoreObject;
        }

        /// <summary>
        /// Gets the constant expression.
        /// </summary>
        /// <param name="manager">Manager.</param>
        /// <param name="constValue">Value which should be compared</param>
        /// <returns>Returns the constant expression.</returns>
        protected ConstantExpression GetConstantExpression(IHmiObjects manager, object constValue)
        {
            // Consider property link handling
            object value = constValue;
            if (this.IsPropertyLink(manager))
            {
                // An empty handle is mapped to ObjectId.Null so that it compares as an unset link;
                // other values are converted to their core object.
                if (constValue != null && constValue is HmiObjectHandle && HmiObjectHandle.IsNullOrEmpty((HmiObjectHandle)constValue))
                    value = ObjectId.Null;
                else
                    value = HmiObjectConstants.GetCoreObjectFromObject(value, true);
            }

            return new ConstantExpression(value);
        }

        /// <summary>
        /// Gets the value of the given attribute of the given browsable object.
        /// </summary>
        /// <param name="browsable">The browsable object.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
        /// <returns>The attribute value.</returns>
        public static object GetAttributeValue(IBrowsable browsable, string attributeName, bool throwOnError)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }

            object result = null;

            // Objects that are not service providers, or that lack a property container, give
            // null, and no error is raised even when throwOnError is set.
            IServiceProvider serviceProvider = browsable as IServiceProvider;
            if (serviceProvider != null)
            {
                // access hmi object attributes via property container service
                IPropertyContainer propertyContainer = (IPropertyContainer)serviceProvider.GetService(typeof(IPropertyContainer));
                if (propertyContainer != null)
                {
                    IPropertyAdapter adapter = propertyContainer[attributeName];

                    if (adapter != null)
                    {
                        result = adapter.PropertyValue;
                    }
                    else if (throwOnError)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The property container ({0}) for the browsable object does not contain a property adapter for attribute '{1}'.",
                            propertyContainer.GetType().FullName, attributeName), "attributeName");
                    }
                }
            }

            return result;
        }

        public static object GetCompareValue(object compareValue, Type attributeType)
        {
            if (compareValue == null)
            {
                throw new ArgumentNullException("compareValue");
            }

            if (attributeType == null)
            {
                throw new ArgumentNullException("attributeType");
            }

            // value is assigned from sql parser -  convert it if necessary
            object result = null;
            // Values from the SQL parser may arrive as strings or other types; only an exact type
            // match is used as it is.
            if (compareValue.GetType() == attributeType)
            {
                result = compareValue;
            }
            else
            {
                TypeConverter converter = null;
                converter = TypeDescriptor.GetConverter(attributeType);
                Type compareValueType = compareValue.GetType();
                if (converter != null && converter.CanConvertFrom(compareValueType))
                {
                    // Conversion uses the current culture, so text numbers and dates are parsed in
                    // the user's locale.
                    result = converter.ConvertFrom(null, System.Globalization.CultureInfo.CurrentCulture, compareValue);
                    compareValue = result;
                }
                else
                {
                    // No usable converter throws, so a constant of the wrong type fails loudly
                    // instead of just never matching.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No type converter available that can convert from type '{0}' to type '{1}'.",
                        attributeType.FullName, compareValueType.FullName), "compareValue");
                }
            }

            return result;
        }

        public static int CompareValues(object attributeValue, object compareValue, bool ignoreCase)
        {
            if (attributeValue == null)
            {
                throw new ArgumentNullException("attributeValue");
            }

            if (compareValue == null)
            {
                throw new ArgumentNullException("compareValue");
            }

            int result = 0;
            // Use String.Compare method with IgnoreCase option.
            if (compareValue is string && attributeValue is string)
            {
                // Strings go through culture-aware comparison; callers in these files always pass
                // ignoreCase false.
                result = String.Compare((string)attributeValue, (string)compareValue, ignoreCase, CultureInfo.CurrentCulture);
            }
            // One of the objects has to implement IComparable (or at least the attribute value object should).
            else if (attributeValue is IComparable)
            {
                result = ((IComparable)attributeValue).CompareTo(compareValue);
            }
            else if (compareValue is IComparable)
            {
                // Falling back to the constant's CompareTo, the sign is flipped so that the result
                // still reads attribute compared with constant.
                result = -1 * ((IComparable)compareValue).CompareTo(attributeValue);
            }
            // Fallback by using the equals method.
            else if (attributeValue.Equals(compareValue))
            {
                result = 0;
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Cannot compare values '{0}' and '{1}'.",
                    attributeValue.ToString(), compareValue.ToString()));
            }

            return result;
        }

        #region private

        private IHmiObjectMemberSelector memberSelector;

        /// <summary>
        /// Identifies this filter instance.
        /// </summary>
        private Guid m_FilterId;

        /// <summary>
        /// How object is compared.
        /// </summary>
        private ArithmeticOperation operation;

        /// <summary>
        /// The name of the attribute, which should be compared.
        /// </summary>
        private string attributeName;

        /// <summary>
        /// The type of the AttributeSet to which the attribute belongs.
        /// </summary>
        private Type attributeSetType;

        #endregion
    }
}
