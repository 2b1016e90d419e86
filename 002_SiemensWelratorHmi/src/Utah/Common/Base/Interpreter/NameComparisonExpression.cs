
/*
 * Compares a target object's name through the inherited string comparison; the constructor passes
 * the left, operator and right expressions to the base unchanged.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    internal class NameComparisonExpression : StringComparisonExpression
    {
        internal NameComparisonExpression(IExpression left, Token op, IExpression right)
            : base(left, op, right)
        {
        }

        internal override string GetStringValue(IHmiObject target)
        {
            return target.Name;
        }
    }
}
