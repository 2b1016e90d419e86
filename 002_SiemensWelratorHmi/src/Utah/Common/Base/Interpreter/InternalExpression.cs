/*
 * Reports whether the target is internal as a filter operand, or null when there is no target.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class InternalExpression : IdentifierExpression
    {
        internal InternalExpression(Token token)
            : base(token)
        {
        }

        internal override object GetValue(IHmiObject target)
        {
            if (null == target)
            {
                return null;
            }
            return target.IsInternal;
        }
    }
}
