using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    /// <summary>
    /// Literal operand. The converted value is cached for each requested result type and is
    /// converted again when that type changes or no value is cached yet (also for no type).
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
            if (m_targetType != resultType || null == m_value)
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
