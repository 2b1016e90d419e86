/*
 * Internal expression that evaluates into a requested result type for a target HMI object.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
	internal interface IExpression
	{
		object Evaluate(Type resultType, IHmiObject target);

		Type GetTargetType(IHmiObject target);

		string Text { get; }
	}
}
