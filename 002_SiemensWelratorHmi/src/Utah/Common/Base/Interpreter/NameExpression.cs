/*
 * Gives the target's Name as a filter operand, or null when there is no target, whatever the token
 * spells.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class NameExpression : IdentifierExpression
    {
        internal NameExpression(Token token)
            : base(token)
        {
        }

        internal override object GetValue(IHmiObject target)
        {
            if (null == target)
            {
                return null;
            }
            return target.Name;
        }
    }
}
