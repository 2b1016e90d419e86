/*
 * Unary filter node that evaluates its operand as bool and applies NOT, the only operator it
 * accepts. It reports bool as its own target type, and Text puts the operator before the operand.
 * TwoOpExpression derives from it and reuses the operator token and right operand.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class OneOpExpression : IExpression
    {
        protected Token op;

        protected IExpression right;

        internal OneOpExpression(Token op, IExpression right)
        {
            this.op = op;
            this.right = right;
        }

        public Type GetTargetType(IHmiObject target)
        {
            return typeof(bool);
        }

        public virtual object Evaluate(Type resultType, IHmiObject target)
        {
            // The operand is asked for bool, so a number literal reaches NOT as true or false; for
            // example, NOT 0 is true.
            object rightValue = right.Evaluate(typeof(bool), target);
            switch (operatorId)
            {    
                case Token.Not:
                    if (rightValue is bool)
                    {
                        rightValue = !((bool)rightValue);
                    }
                    else
                    {
                        throw new FilterInterpreterException(
                            "Error interpreting object: cannot apply the NOT operator to '" 
                            + (null!=rightValue ? rightValue.ToString() : "null") + "'.");
                    }
                    break;
                default:                
                   throw new FilterInterpreterException(
                        "Error interpreting object: unknown one operand operator: '" + Token.Operators[operatorId] + "'.");
            }
            return rightValue;
        }

        public virtual string Text
        {
            get
            {
                return this.op.Value + " " + this.right.Text;
            }
        }

        /// <summary>
        /// Index of the operator in Token.Operators, as set by FilterParser.
        /// </summary>
        protected int operatorId
        {
           get
           {
               return this.op.Id;
           }
        }
    }
}
