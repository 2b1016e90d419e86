/*
 * Internal token categories for the interpreter, with EOF marking the end of input.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    internal enum TokenTypes
    {
        EOF,
        Other,
        Literal,
        Operator,
        Identifier,
        Number,
        Parenthesis
    }
}
