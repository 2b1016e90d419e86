/*
 * Identifier operand whose comparison type is always string; its value is read like any other
 * member named by the token.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class LanguageExpression : IdentifierExpression
    {
        internal LanguageExpression(Token token)
            : base(token)
        {
        }

        public override Type GetTargetType(IHmiObject target)
        {
            return typeof(string);
        }
    }
}
