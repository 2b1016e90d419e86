/*
 * Evaluates a binary filter node. AND and OR ask both sides for bool and combine them, and AND
 * skips its right side when the left is false. Every other operator compares two values. The
 * comparison type comes from the left operand's target type, or else the right's, and both sides
 * are converted to it, with LIKE handed to pattern matching. Strings compare without regard to
 * case after bracket unquoting, Type values by full name, and other values through IComparable; a
 * null sorts below any value.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class TwoOpExpression : OneOpExpression
    {
        private IExpression left;

        internal TwoOpExpression(IExpression left, Token op, IExpression right)
            : base(op, right)
        {
            this.left = left;
        }

        public override object Evaluate(Type resultType, IHmiObject target)
        {
            if (Token.And != operatorId && Token.Or != operatorId)
            {
              return EvaluateComparisonExpression(resultType, target);            
            }
            return EvaluateBooleanExpression(resultType, target);
        }

        public override string Text
        {
            get
            {
                // Wraps each binary node in parentheses, for example (Name = 'x').
                return "(" + this.left.Text + " " + base.Text + ")";
            }
        }

        internal object EvaluateBooleanExpression(Type resultType, IHmiObject target)
        {                        
            object result = null;
            // Both sides are evaluated as bool and cast, so each must yield a bool.
            bool leftValue = (bool)left.Evaluate(typeof(bool), target);
            switch (operatorId)
            {
                case Token.And:
                    result = leftValue;
                    if ((bool)result)
                    {
                        result = (bool)right.Evaluate(typeof(bool), target);
                    }
                    break;
                case Token.Or:
                    result = leftValue;
                    // Both sides are always evaluated here: the right side runs even when the left
                    // is already true.
                    result = (bool)result | (bool)right.Evaluate(typeof(bool), target);
                    break;
                default:
                    throw new FilterInterpreterException(
                        "Error interpreting object: unknown two operands operator: '" + Token.Operators[operatorId] + "'.");
            }
            return result;
        }

        internal object EvaluateComparisonExpression(Type resultType, IHmiObject target)
        {                        
            // Example: in Count = 5 the member value's type is used, and the literal text 5 is
            // converted to that type by ExpressionBase. With no left type, as in NULL = Name, the
            // right side decides.
            Type type = left.GetTargetType(target);
            if (null == type)
            {
                type = right.GetTargetType(target);
            }
            object leftValue = left.Evaluate(type, target);
            object rightValue = right.Evaluate(type, target);

            if (Token.Like == operatorId)
            {
                // LIKE returns the match result directly; MatchPattern throws unless both values
                // are strings and the result type is bool.
                return InterpreterUtility.MatchPattern(resultType, leftValue, rightValue);
            }

            int cmp;
            if (null != leftValue && null != rightValue)
            {
                if (leftValue is Type)
                {
                    // Type values compare by their full names.
                    leftValue = (leftValue as Type).FullName;
                }
                if (rightValue is Type)
                {
                    rightValue = (rightValue as Type).FullName;
                }
                if (type == typeof(string))
                {
                    // String comparison ignores case and unwraps single bracketed characters, so
                    // [a]BC equals abc.
                    cmp = InterpreterUtility.CompareStrings(leftValue as string, rightValue as string);
                }
                else
                {
                    if (leftValue is IComparable)
                    {
                        cmp = ((IComparable)leftValue).CompareTo(rightValue);
                    }
                    else
                    {
                        throw new FilterInterpreterException("Can only compare objects implementing IComparable.");
                    }
                }
            }
            else
            {
                // A value against null gives 1, null against a value gives -1, and two nulls give
                // 0. So Name IS NULL is true only for a null name, and any value counts as greater
                // than null.
                cmp = (null != leftValue) ? 1 : ((null != rightValue) ? -1 : 0);
            }

            bool result = false;
            // Symbol pairs share a case: <> with !=, >= with !<, and <= with !>. IS behaves like
            // =.
            switch (operatorId)
            {
                case Token.Eq:
                case Token.Is:
                    result = (0 == cmp);
                    break;
                case Token.NtEq1:
                case Token.NtEq2:
                    result = (0 != cmp);
                    break;
                case Token.GtEq:
                case Token.NtLe:
                    result = (0 <= cmp);
                    break;
                case Token.NtGt:
                case Token.LeEq:
                    result = (0 >= cmp);
                    break;
                case Token.Gt:
                    result = (0 < cmp);
                    break;
                case Token.Le:
                    result = (0 > cmp);
                    break;
                default:
                    throw new FilterInterpreterException(
                        "Error interpreting object: unknown two operands operator: '" + Token.Operators[operatorId] + "'.");
            }
            return result;
        }
    }
}
