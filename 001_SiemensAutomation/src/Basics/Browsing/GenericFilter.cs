using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// Provides the basic implementation of the <see cref="IBrowsingFilter"/> interface.
    /// </summary>
    /// <example>
    /// <para>
    /// The following example shows how to manually define a filter object that behaves like an <see cref="AndFilter"/>.
    /// </para>
    /// <code>
    /// [VB.NET]
    /// ' A filter implementing an And-filter combining two input filters.
    /// Class DeviceIndependentAndFilter
    ///   Inherits GenericFilter
    /// 
    ///   #Region "fields"
    ///   Private m_Operand1 As IBrowsingFilter
    ///   Private m_Operand2 As IBrowsingFilter
    ///   #End Region
    ///   #Region "constructors"
    /// 
    ///   Public Sub New(ByVal operand1 As IBrowsingFilter, ByVal operand2 As IBrowsingFilter)
    ///     m_Operand1 = operand1
    ///     m_Operand2 = operand2
    ///   End Sub
    ///   #End Region
    ///   #Region "overrides: GenericFilter"
    /// 
    ///   Protected Overrides Function MatchesFilter(ByVal browsable As Basics.Browsing.IBrowsable) As Boolean
    ///     Return m_Operand1.MatchesFilter(browsable) And m_Operand2.MatchesFilter(browsable)
    ///   End Function
    /// 
    ///   Protected Overrides Function GetExpressionTree(ByVal treeGenerator As Basics.Browsing.IExpressionTreeGenerator) As Object
    ///     If treeGenerator Is Nothing Then
    ///       Throw New ArgumentNullException("treeGenerator")
    ///     End If
    /// 
    ///     Dim operand1 As Object = m_Operand1.GetExpressionTree(treeGenerator)
    ///     Dim operand2 As Object = m_Operand2.GetExpressionTree(treeGenerator)
    ///     Return treeGenerator.AndOperation(operand1, operand2)
    ///   End Function
    /// 
    ///   Protected Overrides Function Clone() As Basics.Browsing.IBrowsingFilter
    ///     Dim clone As DeviceIndependentAndFilter = new DeviceIndependentAndFilter(m_Operand1, m_Operand2)
    ///     Me.CloneGuid(clone)
    ///     Return clone
    ///   End Function
    ///   #End Region
    /// End Class
    /// </code>
    /// </example>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Reviewed as OK")]
    [PublicImplements]
    public abstract class GenericFilter : IBrowsingFilter, IBrowsingExpression
    {
        #region fields
        /// <summary>
        /// This is the filter's identity, exposed as FilterId. Clones keep it, so a copy and its
        /// source report the same id.
        /// </summary>
        private Guid m_Guid;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the GenericFilter class.
        /// </summary>
        protected GenericFilter()
        {
            // Each new instance gets a fresh id. Only CloneGuid makes two filters share one.
            m_Guid = Guid.NewGuid();
        }
        #endregion

        #region methods
        /// <summary>
        /// Clones the target filter instance.
        /// </summary>
        /// <param name="target">The filter to clone.</param>
        /// <exception cref="ArgumentNullException"><paramref name="target"/> is null.</exception>
        protected void CloneGuid(GenericFilter target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Copies this filter's id onto the target so the clone keeps the same identity.
            target.m_Guid = m_Guid;
        }

        /// <summary>
        /// Gets the named attribute value from the <paramref name="browsable"/>.
        /// </summary>
        /// <param name="browsable">The browsable to query.</param>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <returns>The attribute's value or null if the attribute is not defined.</returns>
        /// <seealso cref="BrowsingAPI.Fundamentals.Attributes_HDR">Attributes</seealso>
        /// <exception cref="ArgumentNullException"><paramref name="browsable"/> or <paramref name="attributeName"/> is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Verification done"),  //by verification pattern
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simple type check code")]
        protected object GetAttributeValue(IBrowsable browsable, string attributeName)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }

            // Delegates to PropertyAccessHelper, which returns null for an undefined attribute
            // according to this method's contract.
            return PropertyAccessHelper.GetPropertyValue(browsable, attributeName);
        }

        /// <summary>
        /// Gets the value of the expression as an object and ensures type conversion where possible.
        /// </summary>
        /// <param name="valueExpression">The expression to evaluate.</param>
        /// <param name="attributeType">Ensures that the evaluation result has this type if an appropriate conversion is possible</param>
        /// <seealso cref="System.ComponentModel.TypeConverter.ConvertFrom(ITypeDescriptorContext, CultureInfo, Object)"/>
        /// <returns>The evaluated object of the expression.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="valueExpression"/> is null.</exception>
        protected object GetCompareValue(BrowsingInputExpression valueExpression, Type attributeType)
        {
            if (valueExpression == null)
            {
                throw new ArgumentNullException("valueExpression");
            }

            object value = valueExpression.Value;
            // The value is passed by ref so it can be replaced by its converted form.
            object compareValue = GetCompareValue(ref value, attributeType);
            // The expression's value is overwritten with the converted value, so the conversion is
            // done once per expression. An expression shared by several filters sees the change.
            valueExpression.Value = compareValue;
            return compareValue;
        }

        /// <summary>
        /// Converts the parameter type if required and returns the value.
        /// </summary>
        /// <param name="compareValue">The value to convert.</param>
        /// <param name="attributeType">The type to convert to if possible.</param>
        /// <returns>The value converted to attributeType and the reference in compareValue is updated accordingly.</returns>
        /// <seealso cref="System.ComponentModel.TypeConverter.ConvertFrom(ITypeDescriptorContext, CultureInfo, Object)"/>
        /// <exception cref="ArgumentNullException"><paramref name="compareValue"/> or <paramref name="attributeType"/> is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Verification done"), //by verification pattern
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Refactoring impractical time wise by this point.")]
        protected object GetCompareValue(ref object compareValue, Type attributeType)
        {
            if (compareValue == null)
            {
                throw new ArgumentNullException("compareValue");
            }
            if (attributeType == null)
            {
                throw new ArgumentNullException("attributeType");
            }

            object attrValue = null;

            // If one of the attribute's permitted types is the same as the value's return the value.
            if (compareValue.GetType() == attributeType)
            {
                attrValue = compareValue;
            }
            else // If one of the attribute's permitted types has an ITypeConverter that supports conversion from the value's type then convert the value to the attribute's type.
            {
                TypeConverter tc = null;
                // The converter is looked up for the attribute's type, not for the value's type.
                tc = TypeDescriptor.GetConverter(attributeType);

                Type typeToConvert = compareValue.GetType();

                if (tc != null && tc.CanConvertFrom(typeToConvert))
                {
                    // Conversion uses the current culture. For example, the string "5" converted
                    // for an Int32 attribute becomes 5.
                    attrValue = tc.ConvertFrom(null, CultureInfo.CurrentCulture, compareValue);

                    // Assign new value to parameter
                    compareValue = attrValue;
                }
                else
                {
                    // A failed conversion throws rather than returning false, so a mismatched
                    // value type stops the whole search.
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "No type converter available that can convert from type '{0}' to type '{1}'.", typeToConvert.FullName, attributeType.FullName), "compareValue");
                }
            }
            // This method never returns null, because a null input throws above. The callers' null
            // checks on the result therefore do not trigger through this path.
            return attrValue;
        }

        /// <summary>
        /// Compares the value of two objects.
        /// </summary>
        /// <param name="attributeValue">The first object to compare.</param>
        /// <param name="compareValue">The second object to compare.</param>
        /// <param name="ignoreCase">Indicates whether a comparison should consider case sensitivity.</param>
        /// <returns>Less than zero if <paramref name="attributeValue"/> is less than <paramref name="compareValue"/>; zero if <paramref name="attributeValue"/> equals <paramref name="compareValue"/>; or greater than zero if left is greater than <paramref name="compareValue"/>.</returns>
        /// <seealso cref="BrowsingAPI.Fundamentals.Attributes_HDR">Attributes</seealso>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/BrowsingComparer.htm">Browsing Comparer</seealso>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Reviewed as OK")]
        protected int CompareValues(object attributeValue, object compareValue, bool ignoreCase)
        {
            // The case-insensitive comparer is used only when ignoreCase is set; both comparers
            // use the current culture.
            BrowsingComparer cmp = (ignoreCase ? BrowsingComparer.CurrentCultureIgnoreCase : BrowsingComparer.CurrentCulture);
            return cmp.Compare(attributeValue, compareValue);
        }

        /// <summary>
        /// Compares the value of two objects.
        /// </summary>
        /// <param name="attributeValue">The first object to compare.</param>
        /// <param name="compareValue">The second object to compare.</param>
        /// <param name="ignoreCase">Indicates whether a comparison should consider case sensitivity.</param>
        /// <returns>True if <paramref name="attributeValue"/> is equal to <paramref name="compareValue"/>; otherwise, false.</returns>
        /// <seealso cref="BrowsingAPI.Fundamentals.Attributes_HDR">Attributes</seealso>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/BrowsingComparer.htm">Browsing Comparer</seealso>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Reviewed as OK")]
        protected bool AreEqual(object attributeValue, object compareValue, bool ignoreCase)
        {
            BrowsingComparer cmp = (ignoreCase ? BrowsingComparer.CurrentCultureIgnoreCase : BrowsingComparer.CurrentCulture);
            return cmp.AreEqual(attributeValue, compareValue);
        }

        #endregion

        #region IBrowsingExpression

        string IBrowsingExpression.Name
        {
            // The expression name is the runtime class name, for example "EqualsFilter".
            get { return GetType().Name; }
        }

        object IBrowsingExpression.Evaluate(IBrowsable browsable)
        {
            // Using a filter as an expression yields the match result as a boxed bool.
            return MatchesFilter(browsable);
        }

        object IBrowsingExpression.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return GetExpressionTree(treeGenerator);
        }
        #endregion

        #region IBrowsingFilter

        Guid IBrowsingFilter.FilterId
        {
            // This id stays the same across Clone, because the clones copy it through CloneGuid.
            get { return m_Guid; }
        }

        object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            return GetExpressionTree(treeGenerator);
        }

        bool IBrowsingFilter.MatchesFilter(IBrowsable browsable)
        {
            return MatchesFilter(browsable);
        }

        IBrowsingFilter IBrowsingFilter.Clone()
        {
            return Clone();
        }
        #endregion

        /// <summary>
        /// Tests <paramref name="browsable"/> whether it meets the criteria of the filter.
        /// </summary>
        /// <param name="browsable">The browsable to test.</param>
        /// <returns>True if <paramref name="browsable"/> matches the filter, otherwise; false.</returns>
        protected abstract bool MatchesFilter(IBrowsable browsable);

        /// <summary>
        /// Gets a model of the filter.
        /// </summary>
        /// <param name="treeGenerator">Generator for the expression tree representation of the filter.</param>
        /// <returns>An expression tree representation of the filter.</returns>
        /// <seealso href="AdvancedProgramming/BrowsingAPI/Fundamentals/Expressions.htm">Expressions ans Filters</seealso>
        protected abstract object GetExpressionTree(IExpressionTreeGenerator treeGenerator);

        /// <summary>
        /// Creates a deep copy, preserving identity, of this <see cref="IBrowsingExpression"/> instance but reusing the reference and input expression instance.
        /// </summary>
        /// <returns>Cloned browsing filter instance.</returns>
        protected abstract IBrowsingFilter Clone();
    }
}
