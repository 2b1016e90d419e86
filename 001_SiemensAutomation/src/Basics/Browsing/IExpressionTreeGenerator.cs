/**
@defgroup GroupBasicsBrowsingIExpressionTreeGenerator IExpressionTreeGenerator
@ingroup GroupBasicsBrowsing

@{
*/

using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
	/// <summary>
	/// Represents the operations that can be used during filter expressions construction.
	/// It is responsibility of the generator to do such transformation in the target 
	/// language (the one to be passed to the BrowsableQueryEngine).
	/// </summary>
	[PublicImplements]
	public interface IExpressionTreeGenerator
	{
		#region Basic operations...
		// Basic operations
		object ConstantOperation(object value);
		/// <summary>
		/// Every operation returns an opaque node in the generator's target language. Callers nest
		/// these nodes as operands of further calls and hand the final one to the query engine.
		/// </summary>
		object ParameterOperation(string name, object value);
		// Attribute operations
		object AttributeReferenceOperation(string attributeName);
		// Function operations
		object HasAttributeFunctionOperation(string m_AttributeName);
		object IsTypeOfFunctionOperation(string typeName);
		/// <summary>
		/// Takes no argument, so its node only matters as an operand, for example to the expression
		/// overload of EqualsOperation.
		/// </summary>
		object TypeNameFunctionOperation();
		object RankValueFunctionOperation(object candidate, IList<object> rankValues);
		object ChooseFunctionOperation(object candidate, object first, object second);
		object SwitchFunctionOperation(object candidate, object defaultValue, IList<object> pairs);
		#endregion

		// Comparison operations
		object EqualsOperation(string attributeName, object value, bool ignoreCase);
		/// <summary>
		/// Compares a previously built node instead of a named attribute. ignoreCase has the same
		/// role as in the name-based overload.
		/// </summary>
		object EqualsOperation(object expression, object value, bool ignoreCase);
		/// <summary>
		/// ignoreCase is given per call, so one tree can mix case-sensitive and case-insensitive
		/// tests.
		/// </summary>
		object LessThanOperation(string attributeName, object value, bool ignoreCase);
		object GreaterThanOperation(string attributeName, object value, bool ignoreCase);
		object StartsWithOperation(string attributeName, object value, bool ignoreCase);
		object ContainsOperation(string attributeName, object value, bool ignoreCase);
		/// <summary>
		/// Unlike the comparisons above, this one takes no ignoreCase flag.
		/// </summary>
		object BitmaskMatchOperation(string attributeName, object value);
		// Relation operations
		object TargetTypeOperation(string targetTypeName);
		/// <summary>
		/// Combination of RelationOperation and EqualsOperation
		/// Expression must test for each related object those attributes that match the
		/// given pattern synchronize with BrowsableExtension.EqualsOperation-extension
		/// </summary>
		/// <param name="relationName"></param>
		/// <param name="linkedObject"></param>
		/// <returns></returns>
		object LinkedObjectOperation(string relationName, IBrowsable linkedObject);
		/// <summary>
		/// Combination of RelationOperation and EqualsOperation
		/// Expression must test for each related object those attributes that match the
		/// given patterns. Synchronize with BrowsableExtension.EqualsOperation-extension
		/// </summary>
		/// <param name="relationName"></param>
		/// <param name="linkedObjects"></param>
		/// <returns></returns>
		object LinkedObjectOperation(string relationName, IBrowsable[] linkedObjects);
		/// <summary>
		/// Test whether the evaluator should test relations other than the specified
		/// Used for documenting tools that want to display relations related to relations
		/// </summary>
		/// <param name="relationName"></param>
		/// <returns></returns>
		object HasLinksOperation(string relationName);

		// Boolean operations
		object AndOperation(object leftOperand, object rightOperand);
		/// <summary>
		/// Operands are nodes from this same generator; nesting And, Or and Not calls builds trees
		/// of any depth.
		/// </summary>
		object OrOperation(object leftOperand, object rightOperand);
		object NotOperation(object operand);
		// Special operations
		object DeviceIndependentOperation(object operand);
		/// <summary>
		/// These wrap a node that already exists and return a new one, so the inner expression has
		/// to be built first.
		/// </summary>
		object IncludeTextualReferencesOperation(object operand);
		object MustCallMatchesFilter(object operand);
		/// <summary>
		/// The type condition is given by name here, while the inner expression is passed as a
		/// node.
		/// </summary>
		object TypeConditionalFilterOperation(string targetTypeName, object expression);
		// Relation operation
		/// <summary>
		/// Obtains the related objects to the query object and tests the expression on them
		/// </summary>
		/// <param name="relationName">Name of the relation (Utilities.BrowsingUI.BROWSABLE_RELATIONS)</param>
		/// <param name="operand">Operand provided by the ExpressionTreeGenerator itself</param>
		/// <returns></returns>
		object RelationOperation(string relationName, object operand);

		/// <summary>
		/// Obtains the related objects to the query object and tests the expression on them
		/// </summary>
		/// <param name="relationName">Name of the relation (Utilities.BrowsingUI.BROWSABLE_RELATIONS)</param>
		/// <param name="operand">Operand provided by the ExpressionTreeGenerator itself</param>
		/// <param name="typeNames">Search for related objects types which begins with these strings</param>
		/// <param name="flags">Search behavior that specifies for example if derived types are to be considered</param>
		/// <returns></returns>
		object RelationOperation(string relationName, object operand, string[] typeNames, RelationOperationFlags flags);
	}

	/// <summary>
	/// Behavior options that can be applied when a relation matching rule is evaluated.
	/// </summary>
	[PublicUse]
	public enum RelationOperationFlags
	{
		/// <summary>
		/// Considers subtypes in the relation matching rule
		/// </summary>
		None = 0x00,
		/// <summary>
		/// Only considers the exact type in the relation matching rule
		/// </summary>
		NotDerived = 0x01,
	}
}

/** @} end defgroup GroupBasicsBrowsingIExpressionTreeGenerator */
