namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
	using System;

	/// <summary>
	/// SimpleComparisonExpression implements a comparison expression with the "constant operator identifier" or
	/// "identifier operator constant" construct.
	/// </summary>
	internal abstract class SimpleComparisonExpression : IExpression
	{
		/// <summary>
		/// A bit field with combined states.
		/// </summary>
		protected int valid;

		/// <summary>
		/// The left operand of the comparison.
		/// </summary>
		protected IExpression left;

		/// <summary>
		/// The operator of the comparison.
		/// </summary>
		protected Token op;

		/// <summary>
		/// The right operand of the comparison.
		/// </summary>
		protected IExpression right;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="left">this.left is constructed from left.</param>
		/// <param name="op">this.op is constructed from op.</param>
		/// <param name="right">this.right is constructed from right.</param>
		/// <exception cref="FilterParsingException">Construction failed because of invalid input parameters.</exception>
		internal SimpleComparisonExpression(IExpression left, Token op, IExpression right)
		{
			// Bits 0 and 1 mark that some operand is an identifier or a constant, whichever side
			// it is on. Bits 4 and 5 mark the left side's kind, and bits 8 and 9 the right side's
			// kind.
			valid = 0;

			if (left != null)
			{
				if (left is IdentifierExpression)
				{
					valid |= 0x11;
				}
                else if (left is ConstantExpression)
				{					
					valid |= 0x22;
				}
			}

			if (right != null)
			{
				if (right is IdentifierExpression)
				{
					valid |= 0x101;
				}
                else if (right is ConstantExpression)
				{
					valid |= 0x202;
				}
			}

			// The low nibble must be exactly 3: one identifier and one constant. Two identifiers
			// give 1 and two constants give 2. A null operand or any other expression type sets no
			// bit and is rejected.
			if ( 3 != (valid & 0xf) )
			{
				throw new FilterParsingException(
					"A simple expression must have one identifier expression and one constant expression.");
			}

			this.left = left;
			this.op = op;
			this.right = right;
		}

        /// <summary>
        /// Evaluate the expression
        /// </summary>
        /// <param name="resultType">The type of the result of the evaluation</param>
        /// <param name="target">IHmiObject instance to evaluate against</param>
        /// <returns>Result of the evaluation</returns>
        /// <exception cref="FilterInterpreterException">Operator could not be evaluated.</exception>
        public virtual object Evaluate(System.Type resultType, IHmiObject target)
		{
			bool result;
			// Compare runs before the operator id is checked, so it runs even for an operator that
			// then throws.
			int returnValue = this.Compare(target);

			// Maps the sign of Compare to a result per operator id. Ids that share a case share a
			// test; for example, 0 and 1 are both true for any nonzero result.
			switch (this.op.Id)
			{
				case 0:
				case 1:
				{
					result = (returnValue != 0);
					break;
				}
				case 2:
				case 5:
				{
					result = (0 <= returnValue);
					break;
				}
				case 3:
				case 4:
				{
					result = (0 >= returnValue);
					break;
				}
				case 6:
				{
					result = (0 < returnValue);
					break;
				}
				case 7:
				{
					result = (0 > returnValue);
					break;
				}
				case 8:
				{
					result = (0 == returnValue);
					break;
				}
				case 12:
				{
					result = (0 == returnValue);
					break;
				}
				default:
				{
					throw new FilterInterpreterException("Unknown comparison operator '" + this.op.Value + "'.");
				}
			}

			return result;
		}

		/// <summary>
		/// GetTargetType
		/// </summary>
		/// <param name="target">IHmiObject instance to evaluate against</param>
		/// <returns>always returns null</returns>
		public virtual Type GetTargetType(IHmiObject target)
		{
			return null;
		}

		/// <summary>
		/// Returns the string representation of this expression.
		/// </summary>
		/// <returns>"( this.left this.op this.right )"</returns>
		public virtual string Text
		{
			get
			{
				// The constructor guarantees both operands are non-null, so no null check is
				// needed here.
				return "(" + this.left.Text + " " + this.op.Value + " " + this.right.Text + ")";
			}
		}

        internal object GetConstValue(Type resultType)
        {
            // Bit 0x200 is set only when the right operand is a constant. Otherwise the constant
            // must be on the left.
            return (((512 & valid) != 0) ? (right as ConstantExpression) : (left as ConstantExpression)).Evaluate(resultType, null);
        }

		internal abstract int Compare(IHmiObject target);

	}
}
