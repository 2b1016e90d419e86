/*
 * Reports whether the target is deleted as a filter operand. With no target it yields null;
 * otherwise it reads IsDeleted through IHmiObjectState.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class DeletedExpression : IdentifierExpression
    {
        internal DeletedExpression(Token token)
            : base(token)
        {
        }

        internal override object GetValue(IHmiObject target)
        {
            if (null == target)
            {
                return null;
            }
            return ((IHmiObjectState)target).IsDeleted;
        }
    }
}
