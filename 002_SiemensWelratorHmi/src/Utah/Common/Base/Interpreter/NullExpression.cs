/*
 * Literal null operand. It evaluates to null and reports no target type whatever it is asked, so a
 * comparison takes its type from the other side.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class NullExpression : ConstantExpression
    {
        internal NullExpression(Token token)
            : base(token)
        {
        }

        public override Type GetTargetType(IHmiObject target)
        {
            return null;
        }

        public override object Evaluate(Type resultType, IHmiObject target)
        {
            return null;
        }
    }
}
