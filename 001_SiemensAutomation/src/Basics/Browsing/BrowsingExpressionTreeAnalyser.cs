/*
 * Walks a browsing filter as an IExpressionTreeGenerator that builds no tree and only records
 * attribute names. Operations that receive an attribute name directly add it to a set; all others
 * return the analyser unchanged. Every operation returns the analyser itself, so any result passed
 * back in as an operand is this same object and needs no processing. After the filter has driven
 * it, UsedAttributes holds each distinct name used by the filter's named comparisons and
 * references.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.Browsing
{
    /// <summary>
    /// This class analyze expression tree from filter.
    /// It collects the names of the attributes used by the filter.
    /// </summary>
    sealed internal class BrowsingExpressionTreeAnalyser : IExpressionTreeGenerator
    {
        /// <summary>
        /// A HashSet keeps repeated references to one attribute only once; its default comparer is
        /// case-sensitive, so "Name" and "name" are both kept.
        /// </summary>
        private readonly HashSet<string> m_UsedAttributes;

        internal BrowsingExpressionTreeAnalyser()
        {
            m_UsedAttributes = new HashSet<string>();
        }

        /// <summary>
        /// Returns the live set, not a copy, so further calls keep adding to what a caller already
        /// holds.
        /// </summary>
        internal HashSet<string> UsedAttributes
        {
            get
            {
                return m_UsedAttributes;
            }
        }

        object IExpressionTreeGenerator.ConstantOperation(object value)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.ParameterOperation(string name, object value)
        {
            /*nothing to do*/
            return this;
        }

        /// <summary>
        /// Plain attribute references are recorded, as are the named comparisons below.
        /// </summary>
        object IExpressionTreeGenerator.AttributeReferenceOperation(string attributeName)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        /// <summary>
        /// Only tests presence, and the name is not added, so attributes that appear solely in
        /// HasAttribute checks are missing from UsedAttributes.
        /// </summary>
        object IExpressionTreeGenerator.HasAttributeFunctionOperation(string m_AttributeName)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.IsTypeOfFunctionOperation(string typeName)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.TypeNameFunctionOperation()
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.RankValueFunctionOperation(object candidate, IList<object> rankValues)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.ChooseFunctionOperation(object candidate, object first, object second)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.SwitchFunctionOperation(object candidate, object defaultValue, IList<object> pairs)
        {
            /*nothing to do*/
            return this;
        }

        /// <summary>
        /// Comparisons that name an attribute record it; ignoreCase and the compared value play no
        /// part.
        /// </summary>
        object IExpressionTreeGenerator.EqualsOperation(string attributeName, object value, bool ignoreCase)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        /// <summary>
        /// This overload takes an expression instead of a name, so nothing is recorded here.
        /// </summary>
        object IExpressionTreeGenerator.EqualsOperation(object expression, object value, bool ignoreCase)
        {
            /*nothing to do*/
            return this;
        }

        /// <summary>
        /// Like the named EqualsOperation, the LessThan, GreaterThan, StartsWith and Contains
        /// operations record only the attribute name.
        /// </summary>
        object IExpressionTreeGenerator.LessThanOperation(string attributeName, object value, bool ignoreCase)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        object IExpressionTreeGenerator.GreaterThanOperation(string attributeName, object value, bool ignoreCase)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        object IExpressionTreeGenerator.StartsWithOperation(string attributeName, object value, bool ignoreCase)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        object IExpressionTreeGenerator.ContainsOperation(string attributeName, object value, bool ignoreCase)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        /// <summary>
        /// Bitmask matches also record their attribute name; the mask value is ignored.
        /// </summary>
        object IExpressionTreeGenerator.BitmaskMatchOperation(string attributeName, object value)
        {
            m_UsedAttributes.Add(attributeName);
            return this;
        }

        /// <summary>
        /// Target types, linked objects and link checks carry no attribute name and are not
        /// recorded.
        /// </summary>
        object IExpressionTreeGenerator.TargetTypeOperation(string targetTypeName)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.LinkedObjectOperation(string relationName, IBrowsable linkedObject)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.LinkedObjectOperation(string relationName, IBrowsable[] linkedObjects)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.HasLinksOperation(string relationName)
        {
            /*nothing to do*/
            return this;
        }

        /// <summary>
        /// Logical combinators ignore their operands and return the analyser.
        /// </summary>
        object IExpressionTreeGenerator.AndOperation(object leftOperand, object rightOperand)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.OrOperation(object leftOperand, object rightOperand)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.NotOperation(object operand)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.DeviceIndependentOperation(object operand)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.IncludeTextualReferencesOperation(object operand)
        {
            /*nothing to do*/
            return this;
        }

        /// <summary>
        /// Records nothing and returns the analyser, like the other pass-through operations.
        /// </summary>
        object IExpressionTreeGenerator.MustCallMatchesFilter(object operand)
        {
            /*nothing to do*/
            return this;
        }
        /// <summary>
        /// The type name is not an attribute, so nothing is recorded here.
        /// </summary>
        object IExpressionTreeGenerator.TypeConditionalFilterOperation(string targetTypeName, object expression)
        {
            /*nothing to do*/
            return this;
        }

        /// <summary>
        /// Relation names are not added to the set, with or without type names and flags.
        /// </summary>
        object IExpressionTreeGenerator.RelationOperation(string relationName, object operand)
        {
            /*nothing to do*/
            return this;
        }

        object IExpressionTreeGenerator.RelationOperation(string relationName, object operand, string[] typeNames, RelationOperationFlags flags)
        {
            /*nothing to do*/
            return this;
        }

    }
}
