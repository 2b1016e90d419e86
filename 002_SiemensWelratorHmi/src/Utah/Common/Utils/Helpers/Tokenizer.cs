using System;
using System.Collections;
using System.Text;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    #region Tokenizer

    /// <summary>
    /// String tokenizer and parser
    /// </summary>
    public class Tokenizer
    {
        #region Fields

        /// <summary>
        /// Every setter below reruns Setup when its value changes, so Parts and the token table
        /// always reflect the current string and charsets.
        /// </summary>
        private string baseString;
        private string delimiters;
        private string spaces;
        /// <summary>
        /// Maps token text to its Token. Repeated text shares one instance, and Replace renames
        /// through Name, so all parts that share text are affected together.
        /// </summary>
        private IDictionary tokens;
        private IList parts;

        #endregion

        #region Ctors

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="baseString">Source string</param>
        /// <param name="delimiters">Allowed delimiter chars</param>
        /// <param name="spaces">Defined whitespace chars</param>
        public Tokenizer( string baseString, string delimiters, string spaces )
        {
            this.baseString = baseString;
            this.delimiters = delimiters;
            this.spaces = spaces;
            this.tokens = new Hashtable();
            this.parts = new ArrayList();

            Setup();
        }

        /// <summary>
        /// Constructor for default whitespace
        /// </summary>
        /// <param name="baseString">Source string</param>
        /// <param name="delimiters">Allowed delimiter chars</param>
        public Tokenizer( string baseString, string delimiters )
            : this( baseString, delimiters, " " )
        {
        }

        /// <summary>
        /// Constructor for default whitespace and no delimiters
        /// </summary>
        /// <param name="baseString">Source string</param>
        public Tokenizer( string baseString )
            : this( baseString, "", " " )
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Source string
        /// </summary>
        public string BaseString
        {
            get { return baseString; }
            set
            {
                if ( baseString != value )
                {
                    baseString = value;
                    Setup();
                }
            }
        }

        /// <summary>
        /// Allowed delimiter chars
        /// </summary>
        public string Delimiters
        {
            get { return delimiters; }
            set
            {
                if ( delimiters != value )
                {
                    delimiters = value;
                    Setup();
                }
            }
        }

        /// <summary>
        /// Defined whitespace chars
        /// </summary>
        public string Spaces
        {
            get { return spaces; }
            set
            {
                if ( spaces != value )
                {
                    spaces = value;
                    Setup();
                }
            }
        }

        /// <summary>
        /// List of tokenized parts
        /// </summary>
        public IList Parts
        {
            get { return parts; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks if a given token exists in (tokenized) source string
        /// </summary>
        /// <param name="token">token name</param>
        /// <returns>true if token exists</returns>
        public bool Contains( string token )
        {
            if ( tokens == null )
            {
                return false;
            }

            // The key is the exact token text, including delimiter runs such as "::".
            return tokens.Contains( token );
        }

        /// <summary>
        /// Replaces tokens and returns result string
        /// </summary>
        /// <param name="replacementList">list of oldToken/newToken pairs</param>
        /// <returns>modified string</returns>
        public string Replace( IDictionary replacementList )
        {
            StringBuilder sb = new StringBuilder();

            if ( tokens != null )
            {
                bool replaced = false;

                if ( replacementList != null )
                {
                    // Keys of replacementList are cast to string, so a non-string key throws
                    // InvalidCastException. A value that is not a string becomes a null name and
                    // appends nothing.
                    foreach ( string key in replacementList.Keys )
                    {
                        if ( tokens.Contains( key ) )
                        {
                            ( tokens[key] as Token ).Name = replacementList[key] as string;

                            replaced = true;
                        }
                    }
                }

                Token lastPart = null;

                // Spaces are never stored as parts, so output rebuilds spacing only between
                // neighbours of the same type: "a b" gives "a b", while "a , b" with "," as
                // delimiter gives "a,b".
                for ( int n = 0; n < parts.Count; n++ )
                {
                    Token part = parts[n] as Token;

                    if ( lastPart != null )
                    {
                        if ( lastPart.TokenType == part.TokenType )
                        {
                            // separate adjacent tokens of the same type
                            sb.Append( " " );
                        }
                    }

                    sb.Append( part.Name );
                    lastPart = part;
                }

                // Restores every token's Name to its key so the next Replace starts from the
                // original text.
                if ( replaced )
                {
                    foreach ( string key in tokens.Keys )
                    {
                        ( tokens[key] as Token ).Name = key;
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Tokenizing baseString
        /// </summary>
        private void Setup()
        {
            // Both collections are reset first, so a Setup call fully replaces the previous
            // tokenization.
            tokens.Clear();
            parts.Clear();

            if ( baseString != null && 0 < baseString.Length )
            {
                TokenTypes tokenType = TokenTypes.None;
                // -1 means no token is open. A space run closes any open token but never opens one
                // of its own.
                int tokenStart = -1;

                for ( int n = 0; n < baseString.Length; n++ )
                {
                    switch ( CharType( baseString[n] ) )
                    {
                        case TokenTypes.Delimiter:

                            // A delimiter ends an open identifier. Consecutive delimiters merge
                            // into a single delimiter token, e.g. "a::b" with ":" gives parts "a",
                            // "::", "b".
                            if ( TokenTypes.Identifier == tokenType )
                            {
                                SaveToken( TokenTypes.Identifier, tokenStart, n );

                                tokenStart = -1;
                            }

                            if ( TokenTypes.Delimiter != tokenType )
                            {
                                tokenType = TokenTypes.Delimiter;
                                tokenStart = n;
                            }

                            break;

                        case TokenTypes.Space:

                            if ( TokenTypes.Identifier == tokenType )
                            {
                                SaveToken( TokenTypes.Identifier, tokenStart, n );

                                tokenStart = -1;
                            }
                            else if ( TokenTypes.Delimiter == tokenType )
                            {
                                SaveToken( TokenTypes.Delimiter, tokenStart, n );

                                tokenStart = -1;
                            }

                            if ( TokenTypes.Space != tokenType )
                            {
                                tokenType = TokenTypes.Space;
                            }

                            break;

                        default:
                            if ( TokenTypes.Delimiter == tokenType )
                            {
                                SaveToken( TokenTypes.Delimiter, tokenStart, n );

                                tokenStart = -1;
                            }

                            if ( TokenTypes.Identifier != tokenType )
                            {
                                tokenType = TokenTypes.Identifier;
                                tokenStart = n;
                            }

                            break;
                    }
                }

                // Stores the token still open at the end of the string. A trailing space run
                // already reset tokenStart, so nothing is saved in that case.
                if ( -1 < tokenStart )
                {
                    // get final part 
                    if ( tokenStart < baseString.Length )
                    {
                        if ( TokenTypes.Identifier == tokenType || TokenTypes.Delimiter == tokenType )
                        {
                            SaveToken( tokenType, tokenStart, baseString.Length );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save a token entry
        /// </summary>
        /// <param name="tokenType">Token type</param>
        /// <param name="startIndex">Token start</param>
        /// <param name="endIndex">Token end</param>
        private void SaveToken( TokenTypes tokenType, int startIndex, int endIndex )
        {
            string tmp = baseString.Substring( startIndex, endIndex - startIndex );
            Token tokenPart = tokens[tmp] as Token;

            // Duplicate token text reuses the existing instance, so all parts with that text
            // share one Token.
            if ( tokenPart == null )
            {
                tokenPart = new Token( tokenType, tmp );
                tokens[tmp] = tokenPart;
            }

            parts.Add( tokenPart );
        }

        /// <summary>
        /// Find type of current string position
        /// </summary>
        /// <param name="ch">char to check</param>
        /// <returns>type of char</returns>
        private TokenTypes CharType( char ch )
        {
            // Delimiters win over spaces when a char appears in both charsets. A null charset
            // throws in IsPartOfCharset.
            if ( IsPartOfCharset( delimiters, ch ) )
            {
                return TokenTypes.Delimiter;
            }

            if ( IsPartOfCharset( spaces, ch ) )
            {
                return TokenTypes.Space;
            }

            return TokenTypes.Identifier;
        }

        /// <summary>
        /// Helper to find a char in confingured charsets
        /// </summary>
        /// <param name="charset">target charset</param>
        /// <param name="ch">char to check</param>
        /// <returns>true if char is part of charset</returns>
        private bool IsPartOfCharset( string charset, char ch )
        {
            return 0 <= charset.IndexOf( ch );
        }

        #endregion

        #region Token

        /// <summary>
        /// Token types
        /// </summary>
        private enum TokenTypes
        {
            None,
            Space,
            Delimiter,
            Identifier,
        }

        /// <summary>
        /// Token container and helperclass
        /// </summary>
        private class Token
        {
            #region Fields

            private TokenTypes tokenType;
            private string name;

            #endregion

            #region Ctors

            internal Token( TokenTypes tokenType, string name )
            {
                this.tokenType = tokenType;
                this.name = name;
            }

            #endregion

            #region Properties

            public TokenTypes TokenType
            {
                get { return tokenType; }
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            #endregion
        }

        #endregion
    }

    #endregion
}
