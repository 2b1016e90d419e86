using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
	/// <summary>
	/// Stack to store an expression (as a list of tokens and expressions).
	/// </summary>
	class ExpressionStack
	{
		/// <summary>
		/// HMI TypeConverter precedence definition. Tokens with higher precedence are evaluated first
		/// (for example, multiplication is handled first). The value is either 1, 2, 3, 4, or 5: 1 being highest order.
		/// </summary>
		class Precedence
		{
			// Operator Id from FilterParser
			internal int Op;
			// Precedence defining the order of evaluation. Lower value is evaluated first.
			internal int Prec;

			internal Precedence(int op, int prec) 
			{
				this.Op = op;
				this.Prec = prec;
			}
		}

		/// <summary>
		/// Token (operation) precedence table.
		/// </summary>
		static readonly Precedence[] s_Precedences =
		{
			new Precedence(13, 1),
			new Precedence(14, 1),
			new Precedence(15, 1),
			new Precedence(0, 2),
			new Precedence(1, 2),
			new Precedence(2, 2),
			new Precedence(3, 2),
			new Precedence(4, 2),
			new Precedence(5, 2),
			new Precedence(6, 2),
			new Precedence(7, 2),
			new Precedence(8, 2),
			new Precedence(12, 2),
			new Precedence(9, 3),
			new Precedence(10, 4),
			new Precedence(11, 5)
		};

		/// <summary>
		/// "Lowest" precedence is an definition to indicate all operators not covered
		/// by the precedence table.
		/// </summary>
		static readonly Precedence s_LowestPrecedence = new Precedence(-1, int.MaxValue);

		readonly List<object> s_Elements;

		/// <summary>
		/// Constructor for an empty stack for an expression.
		/// </summary>
		internal ExpressionStack() : base()
		{
			this.s_Elements = new List<object>();
		}

		/// <summary>
		/// Push a new token on the stack. The token can be an EOF token, an operator, or
		/// an identifier or literal operand. In the latter case, the string value is
		/// converted into a proper expression.
		/// </summary>
		/// <param name="tokenType">The token type to push onto the stack.</param>
		/// <param name="token">The token to push onto the stack.</param>
		internal void Push(TokenTypes tokenType, Token token)
		{
			switch (tokenType)
			{
				case TokenTypes.EOF:
					this.FinishExpression();
					break;

				case TokenTypes.Literal:
				case TokenTypes.Identifier:
				case TokenTypes.Number:
					this.PushOperand(token);
					break;

				case TokenTypes.Operator:
					this.PushOperator(token);
					break;

				default:
					throw new FilterInterpreterException("Invalid token '" + (token != null ? token.Value : "<null>") + "'.");
			}
		}

		/// <summary>
		/// Push an complete expression onto the stack. This happens when parenthesis are used and
		/// an expression in parenthesis is finished.
		/// </summary>
		/// <param name="expression">The expression to be pushed onto the stack.</param>
		internal void PushOperand(IExpression expression)
		{
			// Two operands in a row are not allowed; an operand may only follow an operator or
			// start the stack.
			if ((this.s_Elements.Count > 0) && (!(this.Peek(0) is Token)))
				throw new FilterInterpreterException("Expected operator preceeding expression '" + (expression != null ? expression.Text : "<null") + "'.");

			this.s_Elements.Add(expression);
		}

		internal IExpression Expression
		{
			get 
			{
				this.FinishExpression();

				if ((this.s_Elements.Count != 1) || (!(this.s_Elements[0] is IExpression)))
					throw new FilterInterpreterException("Invalid expression.");

				return (this.s_Elements[0] as IExpression);
			}
		}

		/// <summary>
		/// Basically, creating an expression out of a token by using
		/// TerminalExpressionFactory with operand as argument.  
		/// <param name="operand">A terminal token for the operand.</param>
		/// </summary>
		void PushOperand(Token operand)
		{
			if ((this.s_Elements.Count > 0) && (!(this.Peek(0) is Token)))
				throw new FilterInterpreterException("Expected operator preceeding operand '" + (operand != null ? operand.Value : "<null") + "'.");

			// An operand token becomes a terminal expression when it is pushed.
			this.s_Elements.Add(TerminalExpressionFactory.Instance.CreateExpression(operand));
		}

		/// <summary>
		/// Push an operator on the expression stack.
		/// </summary>
		/// <param name="op">The token for the operator.</param>
		void PushOperator(Token op)
		{
			// First special case: IS NOT
			if (this.IsSingleOperator(op))
			{
				// Left operand is optional: Unary operators only use the right operand for themselfes.
				if (this.s_Elements.Count > 0)
				{
					Token singleOpLeft;

					// If the element on the stack is unexpectedly no operator - error:
					singleOpLeft = (this.Peek(0) as Token);
					if (singleOpLeft == null)
						throw new FilterInterpreterException("Expected operator preceeding operator '" + op.Value + "'");

					// if the left side of the operator is IS, the actual operation is IS NOT instead.
					if ((op.Id == 9) && (singleOpLeft.Id == 13))
					{
						this.Pop(0);
						// Create a token for IS NOT
						op = new Token(TokenTypes.Operator, "IS NOT", 0);
					}
				}
				// Unary operators on stack directly
				this.s_Elements.Add(op);
				return;
			}


			IExpression operand;	// Right Operand

			operand = (this.Peek(0) as IExpression);
			if (operand == null)
				throw new FilterInterpreterException("Expected operand preceeding operator '" + op.Value + "'.");

			// Check if the left operand is available to evaluate
			if (this.s_Elements.Count == 1)
			{
				this.s_Elements.Add(op);
				return;
			}

			Token stackOp; // Operator of stack element

			// Left operand is available, compare the precedence of the new Operator with the one in the expression stack
			stackOp = (this.Peek(1) as Token);
			if (stackOp == null)
				throw new FilterInterpreterException("Expected an operator to preceed right operand '" + operand.Text + "'.");

			if (!this.HasPrecedence(stackOp, op))
			{
				// Push the operator because its precedence is lower than the one of the new operator
				this.s_Elements.Add(op);
				return;
			}
			
			// Operator in expression stack has higher precedence than the new operator: 
			IExpression leftOperand;

			// get left operand (if not single operator)
			leftOperand = null;
			// A unary operator on the stack has no left operand; only the operator is removed, the
			// operand was already read from the top.
			if (! this.IsSingleOperator(stackOp))
			{
				// Pop(2) takes the left operand and removes the operator and right operand above
				// it as well.
				leftOperand = (this.Pop(2) as IExpression);
				if (leftOperand == null)
					throw new FilterInterpreterException("Expected operand preceeding operator '" + stackOp.Value + "'.");
			}
			else
			{
				// discard 1 element
				this.Pop(1);
			}

			// Create a new expression with the stack operator and the retrieved operands and push it back for the new leftoperand 
			this.PushOperand(NonTerminalExpressionFactory.Instance.CreateExpression(leftOperand, stackOp, operand));
			// Recursion keeps reducing while the stack operator binds at least as tightly, so
			// equal precedence evaluates left to right.
			this.PushOperator(op);
		}


		/// <summary>
		/// Complete an expression when ending the stack. There should be no operators left on the stack.
		/// That means, it should only be "COLOR = RED" with "COLOR" being the left operand and "RED" being the right operand.
		/// The operation results in a BinaryExpression which is then used in further evaluations to evaluate the actual expression.
		/// </summary>
		void FinishExpression()
		{
			if (this.s_Elements.Count == 0)
				throw new FilterInterpreterException("No expressions available.");

			// Folds from the right; everything still here was pushed in rising precedence, so a
			// right-to-left fold keeps the order correct.
			while (this.s_Elements.Count > 1)
			{
				IExpression rightOperand;

				// Unfinished expression, there should be only operands left on the stack, which will then be combined into one big expression
				rightOperand = (this.Pop(0) as IExpression);
				if (rightOperand == null)
					throw new FilterInterpreterException("Expected operand preceeding operator at the end of the stack.");

				Token opTock;
				IExpression leftOperand;
				
				opTock = (this.Pop(0) as Token);
				if (opTock == null)
					throw new FilterInterpreterException("Expected an operator to preceed right operand '" + rightOperand.Text + "'.");
				
				leftOperand = null;
				if (!this.IsSingleOperator(opTock))
				{
					leftOperand = (this.Pop(0) as IExpression);
					if (leftOperand == null)
						throw new FilterInterpreterException("Expected operand preceeding operator '" + opTock.Value + "'.");

				}

				// create an expression and push it back onto the stack.
				this.PushOperand(NonTerminalExpressionFactory.Instance.CreateExpression(leftOperand, opTock, rightOperand));
			}
			
			if (!(this.s_Elements[0] is IExpression))
				throw new FilterInterpreterException("Expected expression.");
		}

		/// <summary>
		/// Peek at an element of the expression stack. Element 0 being the last element.
		/// </summary>
		/// <param name="index">The index from the back of the stack. Value 0 is the last element.</param>
		/// <returns>The element or null if not available.</returns>
		object Peek(int index) 
		{
			index++;
			// Returns null instead of throwing when index is past the bottom of the stack.
			return index <= this.s_Elements.Count ? this.s_Elements[this.s_Elements.Count - index] : null;
		}

		/// <summary>
		/// Pop elements of the expression stack. Index 0 removes the last element 
		/// of the stack.
		/// </summary>
		/// <param name="index">The element from the back of the stack to remove plus all elements in front of it.</param>
		/// <returns>The element at the specified position.</returns>
		object Pop(int index) 
		{
			object result;

			result = null;

			index++;
			// An index past the bottom clears the whole stack and returns null.
			if (index <= this.s_Elements.Count)
				result = this.s_Elements[this.s_Elements.Count - index];
			else 
				index = this.s_Elements.Count;

			if (index > 0) 
				this.s_Elements.RemoveRange(this.s_Elements.Count - index, index);

			return result;
		}

		/// <summary>
		/// Compares the precedence of two operators. The one with higher precedence needs to be executed first.
		/// </summary>
		/// <param name="op1">The first operator to compare against; the stored operator.</param>
		/// <param name="op2">The second operator; the operator about to be stored.</param>
		/// <returns>True if the first operator has precedence otherwise false.</returns>
		bool HasPrecedence(Token op1, Token op2) 
		{
			Precedence precedence1;
			Precedence precedence2;

			// if either one is null, that one has no precedence
			if ((op1 != null) ^ (op2 != null)) return (op1 != null);

			// if both operators are null, the precedences are equal
			if (op1 == null) return false;

			precedence1 = null;
			precedence2 = null;

			int length = s_Precedences.Length;
			for (int i = 0; i < length; i++) 
			{
				// search for a precdence definition for the operator op1
				if (s_Precedences[i].Op == op1.Id)
					precedence1 = s_Precedences[i];

				// search for a precdence definition for the operator op2
				if (s_Precedences[i].Op == op2.Id)
					precedence2 = s_Precedences[i];

				// if both precedence definitions have been found, the ones with smaller values need to be evaluated fist
				if (precedence1 != null && precedence2 != null) break;
			}

			// if the operator cannot be found in the precedence table, its precedence corresponds to the last but one entry.
			if (precedence1 == null) precedence1 = s_LowestPrecedence;
			if (precedence2 == null) precedence2 = s_LowestPrecedence;

			// "<=" gives the stacked operator priority on ties, which makes operators of equal
			// precedence left-associative.
			return (precedence1.Prec <= precedence2.Prec);
		}

		/// <summary>
		/// Checks if the specified operator is used for unary operations only.
		/// </summary>
		/// <param name="op">The operator to check.</param>
		/// <returns>True if the operator is a unary operator otherwise false.</returns>
		bool IsSingleOperator(Token op)
		{
			return ((op != null) && (TokenTypes.Operator == op.TokenType) && (9 == op.Id));
		}
	}

	/// <summary>
	/// HMI Filter interpreter for parsing filter statements and checkin the objects for whether
	/// they match the filter statement.
	/// THIS CLASS IS NOT MULTITHREADAPPLICATION SAVE!!
	/// </summary>
	public class FilterInterpreter
	{
		/// <summary>
		/// Filter to use.
		/// </summary>
		string m_filter;

		/// <summary>
		/// Datastructure that contains all statements that are in use. Used to parse
		/// the same statement only once. If the interpreter is used to parse a big number
		/// of objects this can save quite some performance.
		/// </summary>
		IDictionary m_expressions;

		/// <summary>
		/// Parser used in this interpreter.
		/// </summary>
		FilterParser m_parser;

		/// <summary>
		/// Stores the filter used for the last check.
		/// </summary>
		IExpression m_expression;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FilterInterpreter()
		{
			this.m_filter = null;
			this.m_parser = null;
			this.m_expression = null;
			this.m_expressions = null;
		}

		/// <summary>
		/// Set the filter statement. In case the statement is invalid the validation fails 
		/// and the filter is reset to null.
		/// </summary>
		/// <param name="filter">String containing the filter statement. Null disables the filter.</param>
		/// <returns>True if the filter statement has been accepted. False if the filter statement is invalid.</returns>
		public bool SetFilter(string filter)
		{
			bool success = true;
			// An unchanged filter returns true without parsing; a failed parse resets the filter,
			// so its text is parsed again.
			if (this.m_filter != filter)
			{
				this.m_filter = filter;
				bool parse = true;
				if (this.m_filter == null)
				{
					parse = false;
					this.m_expression = null;
				}
				else if (this.m_expressions != null)
				{
					// Parsed filters are cached by text, so switching back to an earlier filter
					// skips parsing.
					parse = !this.m_expressions.Contains(this.m_filter);
					if (!parse)
					{
						this.m_expression = this.m_expressions[this.m_filter] as IExpression;
					}
				}
				if (parse)
				{
					try
					{
						if (this.m_parser == null)
						{
							this.m_parser = new FilterParser(this.m_filter);
						}
						else
						{
							this.m_parser.SetFilter(filter);
						}

						this.m_expression = this.GetExpression();

						if (this.m_expressions == null)
						{
							this.m_expressions = new Hashtable();
						}
						this.m_expressions.Add(this.m_filter, this.m_expression);
					}
					catch (System.Exception e)
					{
						// Any parse exception resets the filter and restarts the parser, so the same
						// text is parsed anew when set again. An ArgumentException reports the filter
						// as invalid; other parse exceptions go to the caller.
						Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e, "SetFilter");
						this.m_filter = null;
						this.m_expression = null;
						this.m_parser = null;
						if (!(e is System.ArgumentException))
						{
							throw;
						}
						success = false;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Checks if the object matches the filter statement. This is done by checking
		/// the filter statement against the look up tables that contain the objects attributes.
		/// </summary>
		/// <param name="o">The object to check for a match.</param>
		/// <returns>True if the object matches the filter statement, false otherwise.</returns>
		public bool MatchesFilter(IHmiObject o)
		{
			bool result;
			if (this.m_expression != null)
			{
				try
				{
					// No filter, or a filter that failed to parse, matches nothing; evaluation
					// errors are logged and rethrown.
					result = (bool)this.m_expression.Evaluate(typeof(bool), o);
				}
				catch (Exception e)
				{
					Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e, "MatchesFilter");
					throw;
				}
			}
			else
			{
				return false;
			}
			return result;
		}

		/// <summary>
		/// Helper method to parse the filter statement.
		/// </summary>
		/// <returns>The expression that has been parsed from the filter statement.</returns>
		IExpression GetExpression()
		{
			TokenTypes tokenType;
			Stack<ExpressionStack> parenThesis = new Stack<ExpressionStack>();
			ExpressionStack currentExpression = new ExpressionStack();
			Token token;

			while ((tokenType = this.m_parser.GetToken(out token)) != TokenTypes.EOF)
			{
				if (tokenType == TokenTypes.Parenthesis)
				{
					// A "(" saves the outer stack and starts a new one; the matching ")" pushes
					// the finished inner expression as one operand.
					if (token.Value == "("){
						parenThesis.Push(currentExpression);
						currentExpression = new ExpressionStack();
					}else {
						IExpression expression = currentExpression.Expression;
						// A ")" with no matching "(" is a parse error.
						if (parenThesis.Count == 0)
							throw new FilterInterpreterException("Error in expression: missing opening parenthesis.");
						currentExpression = parenThesis.Pop();
						currentExpression.PushOperand(expression);
					}
				}
				else
				{
					currentExpression.Push(tokenType, token);
				}
			}
			// check missing parenthesis
			if(parenThesis.Count >0){
				throw new FilterInterpreterException("Error in expression: missing closing parenthesis.");
			}
			return currentExpression.Expression;
		}
	}

	/// <summary>
	/// An expression that tests a link to Runtime.State and checks if it is IsDeleted
	/// state.
	/// </summary>
	class DeletedComparisonExpression : SimpleComparisonExpression
	{
		readonly bool s_Deleted;

		internal DeletedComparisonExpression(IExpression left, Token op, IExpression right) : base(left, op, right)
		{
			// Op ids 8, 0 and 1 are the only comparisons allowed here; any other operator fails
			// when the expression is built.
			if (op.Id != 8 && op.Id != 0 && op.Id != 1)
				throw new FilterParsingException("DeletedComparisonExpression can only test equality.");

			this.s_Deleted = (bool)GetConstValue(typeof(Boolean));
		}

		/// <summary>
		/// Helper method that compares the objects IsDeleted state against the stored value.
		/// </summary>
		/// <returns>Zero if equal.</returns>
		internal override int Compare(IHmiObject runtimeState)
		{
			// result will always have one of the values -1, 0, 1
			return (((IHmiObjectState)runtimeState).IsDeleted != this.s_Deleted) ? 1 : 0;
		}
	}

	/// <summary>
	/// An expression that compares a link to Runtime.State and checks for the IsPrototype state.
	/// </summary>
	class PrototypeComparisonExpression : SimpleComparisonExpression
    {
		readonly bool s_Prototype;

		internal PrototypeComparisonExpression(IExpression left, Token op, IExpression right) : base(left, op, right)
		{
			if (op.Id != 8 && op.Id != 0 && op.Id != 1)
				throw new FilterParsingException("PrototypeComparisonExpression can only test equality.");

			this.s_Prototype = (bool)GetConstValue(typeof(Boolean));
		}

		/// <summary>
		/// Helper method that compares the objects IsPrototype state against the stored value.
		/// </summary>
		/// <returns>Zero if equal.</returns>
		internal override int Compare(IHmiObject runtimeState)
		{
			// result will always have one of the values -1, 0, 1
			return (((IHmiObjectState)runtimeState).IsPrototype != this.s_Prototype) ? 1 : 0;
		}
	}

	/// <summary>
	/// An expression that compares the topproject IsInternal property against a hard coded value.
	/// </summary>
	class InternalComparisonExpression : SimpleComparisonExpression
	{
		readonly bool s_Internal;

		internal InternalComparisonExpression(IExpression left, Token op, IExpression right) : base(left, op, right)
		{
			if (op.Id != 8 && op.Id != 0 && op.Id != 1)
				throw new FilterParsingException("InternalComparisonExpression can only test equality.");

			this.s_Internal = (bool)GetConstValue(typeof(Boolean));
		}

		/// <summary>
		/// Helper method that compares the topprojects IsInternal property against the stored value.
		/// </summary>
		/// <returns>Zero if equal.</returns>
		internal override int Compare(IHmiObject target)
		{
			// result will always have one of the values -1, 0, 1
			return (target.IsInternal != this.s_Internal) ? 1 : 0;
		}
	}

	/// <summary>
	/// An expression that compares an objects guid against a constant value.
	/// </summary>
	abstract class GuidComparisonExpression : SimpleComparisonExpression
    {
		readonly string s_Guid;

        abstract internal string GetGuidValue(IHmiObject target);

		internal GuidComparisonExpression(IExpression left, Token op, IExpression right) : base(left, op, right)
		{
			this.s_Guid = (string)GetConstValue(typeof(String));
		}

		/// <summary>
		/// Helper that compares the objects guid against the stored value.
		/// </summary>
		/// <returns>Zero if equal.</returns>
		internal override int Compare(IHmiObject target)
		{
			string name = GetGuidValue(target);
			string value = this.s_Guid;

			// the guid will be always on the left side and it will never contain wild cards, so culture info and 
			// ignore case can be ignored
			if ((this.valid & 256) != 0)
			{
				value = name;
				name = this.s_Guid;
			}

			return name.CompareTo(value);
		}
	}

	/// <summary>
	/// An expression that compares a string contained in an object against a constant value.
	/// </summary>
	abstract class StringComparisonExpression : SimpleComparisonExpression
    {
		readonly string s_Text;

        abstract internal string GetStringValue(IHmiObject target);

		internal StringComparisonExpression(IExpression left, Token op, IExpression right) : base(left, op, right)
		{
			this.s_Text = (string)GetConstValue(typeof(String));
		}

		/// <summary>
		/// Helper that compares the object's string against the stored value.
		/// </summary>
		/// <returns>Zero if equal.</returns>
		internal override int Compare(IHmiObject target)
		{
			string name, value;

			name = GetStringValue(target);
			value = this.s_Text;

			if ((this.valid & 256) != 0)
			{
				value = name;
				name = this.s_Text;
			}

			// Op 12 is pattern matching, which gives only 0 for a match or 1 for no match instead
			// of an ordering.
			if (12 == op.Id)
			{
				if (!InterpreterUtility.MatchPattern(typeof(Boolean), name, value))
					return 1;
				return 0;
			}

            return InterpreterUtility.CompareStrings(name, value);
		}
	}

	class NonTerminalExpressionFactory
	{
		static readonly NonTerminalExpressionFactory s_Instance;
		readonly IDictionary<string, Type> s_Types;

		static NonTerminalExpressionFactory()
		{
			s_Instance = new NonTerminalExpressionFactory();
		}

		NonTerminalExpressionFactory() : base()
		{
			s_Types = new Dictionary<string, Type>();

			RegisterType("DELETED", typeof (DeletedComparisonExpression));
			RegisterType("PROTOTYPE", typeof (PrototypeComparisonExpression));
			RegisterType("INTERNAL", typeof (InternalComparisonExpression));
			RegisterType("NAME", typeof (NameComparisonExpression));
		}

		internal static NonTerminalExpressionFactory Instance
		{
			get
			{
				return s_Instance;
			}
		}

		internal IExpression CreateExpression(IExpression left, Token op, IExpression right) 
		{
			if (op == null) 
			{
				if (right != null) throw new FilterParsingException("Interpreter error: Cannot create expression without operator.");
				return left;
			}

			if (right == null) throw new FilterParsingException("Interpreter error: Cannot create expression without right operand.");

			IdentifierExpression identifier = left as IdentifierExpression;
			if (identifier == null) identifier = right as IdentifierExpression;

			Type type;

			// Terms whose identifier is registered here (either side may hold it) get their
			// special comparison class; all others become generic one- or two-operand expressions.
			if (identifier != null && this.s_Types.TryGetValue(identifier.Token.Value, out type) && (type != null))
			{
				// The constructors are internal, so non-public binding is needed to create them.
				return Activator.CreateInstance(type, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { left, op, right }, null) as IExpression;
			}
			else 
			{
				if (left != null)
					return new TwoOpExpression(left, op, right);
				else
					return new OneOpExpression(op, right);
			}
		}

		private void RegisterType(string key, Type t)
		{
			this.s_Types.Add(key, t);
		}
	}

	class IdentifierReplacements
	{
		static readonly IdentifierReplacements s_Instance;
		readonly IDictionary<string, string> s_Replacements;

		static IdentifierReplacements()
		{
			s_Instance = new IdentifierReplacements();
		}

		private IdentifierReplacements()
		{
			this.s_Replacements = new Dictionary<string, string>();
		}

		internal static IdentifierReplacements Instance
		{
			get
			{
				return s_Instance;
			}
		}

		internal void LoadReplacements(string filename)
		{
			if (File.Exists(filename))
			{
				SecureXmlDocument doc = new SecureXmlDocument();
				try
				{
					doc.Load(filename);

					XmlNodeList nodes = doc.SelectNodes("root/replacements/replace");
					if (nodes != null)
					{
						foreach (XmlNode node in nodes)
						{
							if (node is XmlElement)
							{
								var name = ((XmlElement)node).GetAttribute("name");
								var by = ((XmlElement)node).GetAttribute("by");

								// Dictionary.Add throws on a duplicate name, and that exception is
								// not caught here.
								this.s_Replacements.Add(name, by);
							}
						}
					}
				}
				catch (XmlException e)
				{
					Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e, "LoadReplacements");
				}
				catch (ArgumentNullException e)
				{
					Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorLogFile.AddMessageToLogFile(this, e, "LoadReplacements");
				}
			}
		}

		internal void Replace(ref StringBuilder text)
		{

			string by;

			// Replaces the whole text only when it equals a registered name exactly, never a part
			// of it.
			if (this.s_Replacements != null && this.s_Replacements.TryGetValue(text.ToString(), out by) && by != null && by != text.ToString())  
			{
				text.Remove(0, text.Length);
				text.Append(by);				
			}
		}

		internal string Replace(string text)
		{
			string newIdentifier;

			newIdentifier = text;

			string by;

			if (this.s_Replacements != null && this.s_Replacements.TryGetValue(text, out by) && by != null)
					newIdentifier = by;

			return newIdentifier;
		}
	}
}
