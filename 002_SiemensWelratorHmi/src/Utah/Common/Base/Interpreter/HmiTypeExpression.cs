/*
 * Gives the full name of the target's HMI type as a string operand, or null when there is no
 * target.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class HmiTypeExpression : IdentifierExpression
    {
        internal HmiTypeExpression(Token token)
            : base(token)
        {
        }

        internal override object GetValue(IHmiObject target)
        {
            if (null == target)
            {
                return null;
            }
            return target.HmiType.FullName;
        }
    }
}
