/*
 * Lexical unit produced by FilterParser: its kind, its text, and for operators the index of the
 * spelling in Operators. The integer constants name those indexes, so an operator's Id can be
 * switched on directly. The constants and the array must keep the same order.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    class Token
    {   // Should be synchronised with array Token.Operators
        /// <summary>
        /// Each constant is the index of its spelling in Operators; Like is 12, matching LIKE.
        /// FilterParser matches those spellings without regard to case.
        /// </summary>
        internal const int NtEq1 = 0;
        internal const int NtEq2 = 1;
        internal const int GtEq = 2;
        internal const int NtGt = 3;
        internal const int LeEq = 4;
        internal const int NtLe = 5;
        internal const int Gt = 6;
        internal const int Le = 7;
        internal const int Eq = 8;
        internal const int Not = 9;
        internal const int And = 10;
        internal const int Or = 11;
        internal const int Like = 12;
        internal const int Is = 13;
        internal const int Open = 14;
        internal const int Close = 15;
        // Should be synchronised with constants Token.Xxx
        internal static string[] Operators = { "<>", "!=", ">=", "!>", "<=", "!<", ">", "<", "=", 
                                                "NOT", "AND", "OR", "LIKE", "IS", "(", ")" };

        private TokenTypes tokenType;

        private string value;

        /// <summary>
        /// Index into Operators for operator tokens, and -1 for all others.
        /// </summary>
        private int id;

        internal Token(TokenTypes tokenType, string value, int id)
        {
            this.tokenType = tokenType;
            this.value = value;
            this.id = id;
        }

        public TokenTypes TokenType
        {
            get
            {
                return this.tokenType;
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
        }

        public int Id
        {
            get
            {
                return this.id;
            }
        }
    }
}
