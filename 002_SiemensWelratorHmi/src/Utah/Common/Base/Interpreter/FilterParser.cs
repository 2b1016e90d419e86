/*
 * Splits a filter string into tokens one at a time: quoted literals, comparison operators,
 * identifiers and word operators, signed decimal numbers, and parentheses. GetChar classifies each
 * character and tracks whether the scan is inside a quoted literal. GetToken picks the token kind
 * from the first non-space character and keeps appending while characters fit that kind. It then
 * steps back one character so the next call starts on it. Tokens handed back through UngetToken
 * are returned before any new reading, newest first. The reader state lives in the position, the
 * literal flag and the pushback stack, and SetFilter resets all three.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
    internal class FilterParser
    {
        public const char s_Literal = '\'';
        public const   char s_Plus = '+';
        public const char s_Minus = '-';
        public const char s_Dot = '.';
        public const char s_OpenBracket = '[';
        public const char s_ClosingBracket = ']';

        private enum CharTypes
        {
            Eof,
            Other,
            Literal,
            Space,
            Delimiter,
            Letter,
            Digit,
            Parenthesis
        }

        private string m_filter;
        private int m_position;
        /// <summary>
        /// True between an opening quote and its closing quote. GetChar sets and clears it, and
        /// UngetChar clears it when it steps back over a quote.
        /// </summary>
        private bool m_inLiteral;
        /// <summary>
        /// Tokens pushed back by UngetToken; GetToken pops these before it reads more characters.
        /// </summary>
        private Stack<Token> m_tokens;

        internal FilterParser(string filter)
        {
            SetFilter(filter);
        }

        internal void SetFilter(string filter)
        {
            // Resets only when the string differs. Passing the same string again keeps the current
            // position and any pushed-back tokens.
            if (m_filter != filter)
            {
                m_filter = filter;
                m_position = 0;
                m_inLiteral = false;
                if (m_tokens == null)
                {
                    m_tokens = new Stack<Token>();
                }
                else
                {
                    m_tokens.Clear();
                }
            }
        }

        internal TokenTypes GetToken(out Token token)
        {
            token = null;

            // First check for ungetted tokens.
            if (0 < m_tokens.Count)
            {
                token = m_tokens.Pop();
                return token.TokenType;
            }

            // Skip any space character to get to the next one.
            char ch;
            CharTypes charType = GetChar(out ch);
            while (CharTypes.Eof != charType)
            {
                if (CharTypes.Space != charType)
                {
                    break;
                }

                charType = GetChar(out ch);
            }

            // When only spaces or nothing is left, the result is EOF and token stays null.
            if (CharTypes.Eof == charType)
            {
                return TokenTypes.EOF;
            }

            // What type of token are we going to read?
            TokenTypes tokenType;

            switch (charType)
            {
                // literal: '
                case CharTypes.Literal:
                    tokenType = TokenTypes.Literal;
                    break;

                // operator: < <= > >= = <> != !< !>
                case CharTypes.Delimiter:
                    // A leading '+' or '-' starts a number. GetChar classifies those characters
                    // as delimiters only when a digit follows them.
                    if ('-' == ch || '+' == ch)
                    {
                        tokenType = TokenTypes.Number;
                    }
                    else
                    {
                        tokenType = TokenTypes.Operator;
                    }
                    break;
                // identifiers: AND, OR, NOT, LIKE and also other identifiers
                case CharTypes.Letter:
                    tokenType = TokenTypes.Identifier;
                    break;

                // numbers
                case CharTypes.Digit:
                    tokenType = TokenTypes.Number;
                    break;

                // parenthesis
                case CharTypes.Parenthesis:
                    tokenType = TokenTypes.Parenthesis;
                    break;

                // anything else
                default:
                    tokenType = TokenTypes.Other;
                    break;
            }

            ///////////////////////////////////////////////////
            // Read a token of previously identified type

            StringBuilder buf = new StringBuilder();

            while (CharTypes.Eof != charType)
            {
                bool append = false;

                switch (tokenType)
                {
                    case TokenTypes.Literal:
                        // Every character inside quotes, the quotes included, is classified as
                        // Literal, so the loop runs to the closing quote. A doubled quote arrives
                        // as a single quote character. Example: 'it''s' fills the buffer with
                        // 'it's', and the strip below leaves it's.
                        append = (CharTypes.Literal == charType);
                        break;
                    case TokenTypes.Operator:
                        // Plus and minus never join an operator, so A>-5 reads as > followed by
                        // the number -5.
                        append = (CharTypes.Delimiter == charType && s_Minus != ch && s_Plus != ch);
                        break;
                    case TokenTypes.Identifier:
                        // Dots and brackets stay inside an identifier, so Parent.Name and Items[2]
                        // are single tokens resolved later by IdentifierExpression.
                        append = (CharTypes.Letter == charType || 
                            CharTypes.Digit == charType ||
                            (CharTypes.Delimiter == charType && 
                                ('.' == ch || '[' == ch || ']' == ch)));
                        break;
                    case TokenTypes.Number:
                        // A number takes at most one dot, and a sign only as its first character.
                        // So -3.5 is one token, while 1.2.3 stops after 1.2.
                        if (CharTypes.Delimiter == charType && '.' == ch)
                        {
                            append = (0 > buf.ToString().IndexOf('.'));
                        }
                        else
                        {
                            append = (CharTypes.Digit == charType ||
                                (0 == buf.Length && (s_Minus == ch || s_Plus == ch)));
                        }
                        break;
                    case TokenTypes.Parenthesis:
                        // One parenthesis per token, so (( gives two tokens.
                        append = (CharTypes.Parenthesis == charType && 0 == buf.Length);
                        break;
                    case TokenTypes.Other:
                        append = (CharTypes.Space != charType && CharTypes.Delimiter != charType);
                        break;
                }

                if (append == false)
                {
                    break;
                }

                buf.Append(ch);

                charType = GetChar(out ch);
            }

            // Steps back so the character that ended this token starts the next one. At the end of
            // input there is nothing to give back.
            if (CharTypes.Eof != charType)
            {
                UngetChar();
            }

            if (TokenTypes.Literal == tokenType)
            {
                // If the scan is still inside a literal, input ended before the closing quote. The
                // text, opening quote included, then becomes an Other token: 'abc yields Other
                // 'abc.
                if (m_inLiteral)
                {
                    tokenType = TokenTypes.Other;
                }
                else
                {
                    // Drops the opening and closing quotes.
                    buf.Remove(0, 1);
                    buf.Remove(buf.Length - 1, 1);
                }
            }

            // An empty literal such as '' still yields a Literal token with empty text; any other
            // empty read reports EOF.
            if (0 < buf.Length)
            {
                int id = -1;
                if (TokenTypes.Operator == tokenType)
                {
                    // Id is the operator's index in Token.Operators, or -1 for a run of delimiters
                    // that is not listed, such as =<.
                    id = GetOperatorId(buf.ToString());
                }
                else if (TokenTypes.Identifier == tokenType)
                {
                    // A bare NULL in any letter case becomes a Literal token, so it is built as a
                    // constant rather than looked up as a member.
                    if (0 == String.Compare(buf.ToString(), "null", true, CultureInfo.InvariantCulture))
                    {// we have an identifier that is equal to 'NULL'
                        tokenType = TokenTypes.Literal;
                    }
                    else
                    {                     
                        // Word operators match without regard to case and turn the token into an
                        // Operator; for example, and gets id 10.
                        id = GetOperatorId(buf.ToString());
                        if (0 <= id)
                        {
                            tokenType = TokenTypes.Operator;
                        }
                    }
                    if (TokenTypes.Identifier == tokenType)
                    {
                        // Only tokens that are still identifiers here pass through
                        // IdentifierReplacements, which may rewrite the buffer in place.
                        IdentifierReplacements.Instance.Replace(ref buf);    
                    }
                }
                token = new Token(tokenType, buf.ToString(), id);
            }
            else if (TokenTypes.Literal == tokenType)
            {
                token = new Token(tokenType, buf.ToString(), -1);
            }
            else
            {
                tokenType = TokenTypes.EOF;
            }

            return tokenType;
        }

        /// <summary>
        /// Pushed tokens come back from GetToken newest first. They stay until SetFilter is given a
        /// different string.
        /// </summary>
        internal void UngetToken(Token token)
        {
            m_tokens.Push(token);
        }

        /// <summary>
        /// Index of the next unread character; pushed-back tokens do not move it.
        /// </summary>
        internal int Position
        {
            get
            {
                return m_position;
            }
        }

        /// <summary>
        /// Linear search that ignores case. The index matches the Token constants, so &lt;= gives 4
        /// and LIKE gives 12.
        /// </summary>
        private int GetOperatorId(string value)
        {
            // '<>', '!=', '>=', '!>', '<=', '!<', '>', '<', '=', 'NOT', 'AND', 'OR', 'LIKE', 'IS', '(', ')'
            for (int i = 0; i < Token.Operators.Length; ++i)
            {
                if (0 == String.Compare(value, Token.Operators[i], true, CultureInfo.InvariantCulture))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Past the end it returns Eof with a zero character. Outside quotes the tests run in
        /// order, and a character gets the kind of the first test it passes.
        /// </summary>
        private CharTypes GetChar(out char ch)
        {
            ch = '\0';
            CharTypes charType = CharTypes.Eof;
            if (m_position < m_filter.Length)
            {
                ch = m_filter[m_position];
                ++m_position;
                if (s_Literal == ch)
                {
                    if (m_inLiteral)
                    {
                        // next char
                        if (m_position < m_filter.Length && s_Literal == m_filter[m_position])
                        {
                            ch = m_filter[m_position];
                            ++m_position;
                        }
                        else
                        {
                            // A single quote inside a literal closes it. It is still returned as
                            // Literal so the literal loop keeps it.
                            m_inLiteral = false;
                        }
                    }
                    else
                    {
                        // An opening quote sets the flag, so every following character reads as
                        // Literal until the closing quote.
                        m_inLiteral = true;
                    }
                    charType = CharTypes.Literal;
                }
                else if (m_inLiteral)
                {
                    charType = CharTypes.Literal;
                }
                else
                {
                    if (IsSpace(ch))
                    {
                        charType = CharTypes.Space;
                    }
                    else if (IsDelimiter(ch))
                    {
                        charType = CharTypes.Delimiter;
                    }
                    else if (IsLetter(ch))
                    {
                        charType = CharTypes.Letter;
                    }
                    else if (IsDigit(ch))
                    {
                        charType = CharTypes.Digit;
                    }
                    else if (IsParenthesis(ch))
                    {
                        charType = CharTypes.Parenthesis;
                    }
                    else if ((s_Minus == ch || s_Plus == ch) && m_position < m_filter.Length && IsDigit(m_filter[m_position]))
                    {
                        charType = CharTypes.Delimiter;
                    }
                    else
                    {
                        // Characters of any other kind, such as ',' or a '+' or '-' not followed
                        // by a digit, are treated like spaces and so separate tokens.
                        charType = CharTypes.Space;
                    }
                }
            }
            return charType;
        }
        /// <summary>
        /// Steps back one character. Stepping back over a quote clears the literal flag, so reading
        /// that quote again opens the literal rather than closing it.
        /// </summary>
        private void UngetChar()
        {
            if (0 < m_position)
            {
                --m_position;
                if (s_Literal == m_filter[m_position])
                {
                    m_inLiteral = false;
                }
            }
        }

        private bool IsSpace(char ch)
        {
            // Only tab, newline and blank count here. Other whitespace, such as carriage return,
            // still separates tokens through the fallback in GetChar.
            return 0 <= "\t\n ".IndexOf(ch);
        }

        private bool IsDelimiter(char ch)
        {
            return 0 <= "=<>!.[]".IndexOf(ch);
        }

        private bool IsLetter(char ch)
        {
            // ASCII letters and underscore only; any other letter falls to the separator fallback.
            return ('A' <= ch && ch <= 'Z')
                || ('a' <= ch && ch <= 'z')
                || ('_' == ch);
        }

        private bool IsDigit(char ch)
        {
            return ('0' <= ch && ch <= '9');
        }

        private bool IsParenthesis(char ch)
        {
            return 0 <= "()".IndexOf(ch);
        }
    }
}
