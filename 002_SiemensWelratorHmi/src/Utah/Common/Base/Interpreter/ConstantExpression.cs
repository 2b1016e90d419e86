using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    /// <summary>
    /// Literal operand. The converted value is cached for each requested result type and is
    /// converted again only when that type changes.
    /// </summary>
    class ConstantExpression : ExpressionBase
    {
        private Type m_targetType;

        private object m_value;

        internal ConstantExpression(Token token): base(token)
        {
            m_targetType = null;
            m_value      = null;
        }

        public override object Evaluate(Type resultType, IHmiObject target)
        {
            // With no type to convert to (the other operand has no value), NULL is null and any
            // other constant is its text; the cache below starts with no type and holds no value.
            if (null == resultType)
            {
                return 0 == String.Compare(token.Value, "NULL", true, System.Globalization.CultureInfo.InvariantCulture) ? null : token.Value;
            }
            if (m_targetType != resultType)
            {
                m_value = base.Evaluate(resultType, target);
                m_targetType = resultType;
            }
            return m_value;
        }

        public override string Text
        {
            get
            {
                return "'" + base.Text + "'";
            }
        }
    }
}
