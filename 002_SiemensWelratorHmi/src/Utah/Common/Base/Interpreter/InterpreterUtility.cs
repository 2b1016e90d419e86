using System;
using System.Text;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter
{
	/// <summary>
	/// Static helpers for string comparison and for matching LIKE patterns.
	/// </summary>
	class InterpreterUtility
    {
		private InterpreterUtility()
        {
		}

        /// <summary>
        /// Unquotes the Sql string.
        /// </summary>
		internal static string UnquoteSqlString(string s)
        {
			if (s != null)
            {
				// Method to extract the value of the bracketed string when it contains non alphabetic, non numeric
				// character: [a ] or [a[] or [a]]] as in Transact-SQL .
				StringBuilder b = null;
				for (int i = 0; i < s.Length; i++)
                {
					// A bracket around exactly one character stands for that character. For
					// "a[%]b", the result is "a%b". Longer bracketed text is left unchanged.
					if (s[i] == '[' && i < s.Length-2 && s[i+2] == ']')
                    {
						if (b == null)
                        {
							b = new StringBuilder(s.Length);
							if (0 < i)
                            {
								b.Append(s, 0, i);
							}
						}
						b.Append(s[i+1]);
						i += 2;
					}
					else if (b != null)
                    {
						b.Append(s[i]);
					}
				}
				if (b != null)
                {
					s = b.ToString();
				}
			}
			return s;
		}

        /// <summary>
        /// Compare the two specified strings.
        /// </summary>
		internal static int CompareStrings(string left, string right)
        {
            string quotedLeft = UnquoteSqlString(left);
            string quotedRight = UnquoteSqlString(right);
			// The comparison ignores letter case and uses the invariant culture.
			return String.Compare(quotedLeft, quotedRight, true, CultureInfo.InvariantCulture);
		}

        /// <summary>
        /// Verify if the string satisfies (LIKE) the pattern including jocker characters: %, _ and []
        /// </summary>
        internal static bool MatchPattern(Type resultType, object leftValue, object rightValue)
        {
            CheckPreconditionsForMatchPattern(resultType, leftValue, rightValue);
            string leftString = leftValue as string;
            string rightString = rightValue as string;
            // An empty value matches only an empty pattern or the single pattern "%".
            if (0 == leftString.Length)
            {
                return (0 == rightString.Length || "%" == rightString);
            }

            // A pattern found in the sql select [from table] where [like] expression.
            // This pattern can include one of the three jocker characters '_', '%' and '[]' 
            int rightStrPos = 0;
            int leftStrPos = 0;
            bool inBracket = false;

            // Loop through the entire SQL expression
            while (leftStrPos < leftString.Length && rightStrPos < rightString.Length)
            {
                // This is the [] pattern start
                if ('[' == rightString[rightStrPos])
                {
                    // Inside brackets, each pattern character is compared in turn, so "[ab]"
                    // matches "ab", not a choice of one character.
                    inBracket = true;
                    rightStrPos++;
                    continue;
                }

                if (inBracket)
                {
                    // This is the [] pattern end.
                    if (']' == rightString[rightStrPos])
                    {
                        inBracket = false;
                        rightStrPos++;
                        continue;
                    }
                    // Current targetted sql character is found in the bracketed pattern: go on.
                    if (char.ToLower(rightString[rightStrPos], CultureInfo.InvariantCulture) == char.ToLower(leftString[leftStrPos], CultureInfo.InvariantCulture))
                    {
                        leftStrPos++;
                        rightStrPos++;
                        continue;
                    }
                    break;
                }

                // Percent '%' character matching any sequence of 0 or more characters from 
                // the beginning of the translated SQL string to the end.
                if ('%' == rightString[rightStrPos])
                {
                    // A trailing '%' consumes the rest of the value.
                    if (rightStrPos+1 == rightString.Length)
                    {
                        leftStrPos = leftString.Length-1;
                        leftStrPos++;
                        rightStrPos++;
                        continue;
                    }
                    // A '%' ends at the first value character that equals the next pattern
                    // character, compared case sensitively. There is no backtracking: "%b" on
                    // "abb" stops after the first b and fails.
                    if (rightString[rightStrPos+1] == leftString[leftStrPos])
                    {
                        rightStrPos++;
                        leftStrPos++;
                        rightStrPos++;
                        continue;
                    }
                    leftStrPos++;
                    continue;
                }

                // Underscore '_' matching any single character.
                if ('_' == rightString[rightStrPos] || char.ToLower(rightString[rightStrPos], CultureInfo.InvariantCulture) == char.ToLower(leftString[leftStrPos], CultureInfo.InvariantCulture))
                {
                    leftStrPos++;
                    rightStrPos++;
                    continue;
                }
                break;
            }

            // Once the value is used up, only trailing '%' characters may remain in the pattern.
            if (leftStrPos == leftString.Length)
            {
                for (; rightStrPos < rightString.Length; rightStrPos++)
                {
                    if ('%' != rightString[rightStrPos])
                    {
                        break;
                    }
                }
            }

            return (leftStrPos == leftString.Length && rightStrPos == rightString.Length);
        }

        /// <summary>
        /// Checks the operands and the result type of a LIKE expression.
        /// </summary>
        private static void CheckPreconditionsForMatchPattern(Type resultType, object leftValue, object rightValue)
        {
            if (!(leftValue is string))
            {
                throw new FilterInterpreterException("Invalid left value in LIKE expression: expected string.");
            }
            if (!(rightValue is string))
            {
                throw new FilterInterpreterException("Invalid right value in LIKE expression: expected string.");
            }
            if (resultType != typeof(bool))
            {
                throw new FilterInterpreterException("Invalid result type: expected System.Boolean.");
            }
        }
    }
}
