using System;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provides the a special implementation for a attribute filter for filtering specific kind of objects.
    /// </summary>
    public class TypeConditionalAttributeFilter : AttributeFilter
    {

        private readonly string m_conditionalTypeName;


        /// <summary>
        /// Wraps an AttributeFilter so that it applies only to objects whose browsable type name
        /// equals conditionalTypeName.
        /// </summary>
        public TypeConditionalAttributeFilter(object constValue,
                              ArithmeticOperation operation,
                              string attributeName,
                              Type attributeSetType,
                              string conditionalTypeName)
            : base(constValue, operation, attributeName, attributeSetType)
        {
            
            // An empty type name is rejected as well as null. Both throw ArgumentNullException.
            if (string.IsNullOrEmpty(conditionalTypeName))
            {
                throw new ArgumentNullException("conditionalTypeName");
            }

            m_conditionalTypeName = conditionalTypeName;
        }

        #region AttributeFilter overrides
        /// <summary>
        /// Does the actual expression tree generation.
        /// </summary>
        /// <param name="treeGenerator"><see cref="IExpressionTreeGenerator"/></param>
        /// <returns>An abstract expression tree for a representation on server.</returns>
        /// <exception cref="ArgumentNullException">Thrown, if parameter <paramref name="treeGenerator"/> is null.</exception>
        protected override object DoGetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (treeGenerator == null)
            {
                throw new ArgumentNullException("treeGenerator");
            }
            // The server is given the base attribute tree wrapped in a type condition. This keeps
            // the remote match the same as the local type check.
            return treeGenerator.TypeConditionalFilterOperation(m_conditionalTypeName,
                                                                base.DoGetExpressionTree(treeGenerator));
        }

        /// <summary>
        /// Does the actual <see cref="IBrowsingFilter"/> matching.
        /// </summary>
        /// <param name="browsable"><see cref="IBrowsable"/></param>
        /// <param name="throwOnError">true, if the server should not throw exceptions.</param>
        /// <returns><c>true</c> if the filter matches; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">Thrown, if parameter <paramref name="browsable"/> is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown, if this instance is not already bound to a browser.</exception>
        protected override bool DoMatchesFilter(IBrowsable browsable, bool throwOnError)
        {
            if (browsable == null)
            {
                throw new ArgumentNullException("browsable");
            }

            bool result = false;
            // The type name comparison is exact and case-sensitive. Objects of any other type
            // never match, whatever their attribute values.
            if ((browsable.GetBrowsableType().TypeName == m_conditionalTypeName))
            {
                result = base.DoMatchesFilter(browsable, throwOnError);
            }
            return result;
        }

        /// <summary>
        /// Creates a new filter with the same settings as this one.
        /// </summary>
        /// <returns>The cloned filter.</returns>
        public override object Clone()
        {
            // The clone copies the value, operation, attribute and type condition into a new
            // filter.
            return new TypeConditionalAttributeFilter(ConstValue, TheOperation, AttributeName, AttributeSetType, m_conditionalTypeName);
        }
        #endregion
    }
}
