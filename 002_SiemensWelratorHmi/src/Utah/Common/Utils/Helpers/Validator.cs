using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    /// <summary>
    /// The Validator class validates data types of strings.
    /// </summary>
    public abstract class Validator
    {
        #region private members
        
        /// <summary>
        /// Patterns are created lazily without locking. Concurrent first calls may build them
        /// twice, which only repeats the work.
        /// </summary>
        private static Regex s_ObjNotNaturalPattern;
        private static Regex s_ObjNaturalPattern;
        private static Regex s_ObjNotWholePattern;
        private static Regex s_ObjNotIntPattern;
        private static Regex s_ObjIntPattern;
        private static Regex s_ObjNotPositivePattern;
        private static Regex s_ObjPositivePattern;
        private static Regex s_ObjTwoDotPattern;
        private static Regex s_ObjNotNumberPattern;
        private static Regex s_ObjTwoMinusPattern;
        private static Regex s_ObjNumberPattern;
        private static Regex s_ObjAlphaPattern;
        private static Regex s_ObjAlphaNumericPattern;
        
        #endregion

        #region public members

        /// <summary>
        ///  Returns true if string is a Natural Number (no 0 allowed).
        /// </summary>
        /// <param name="strNumber">The number to test.</param>
        /// <returns>True if string contains a Natural Number.</returns>
        public static bool IsNaturalNumber(string strNumber)
        {
            // The Natural pattern is created in the same block, so checking one field covers both.
            if (s_ObjNotNaturalPattern == null)
            {
                s_ObjNotNaturalPattern = new Regex("[^0-9]", RegexOptions.Compiled);
                s_ObjNaturalPattern = new Regex("0*[1-9][0-9]*", RegexOptions.Compiled);
            }
            
            // The first test rules out any non-digit. The second requires a nonzero digit: "000"
            // fails, "007" passes. An empty string fails.
            return !s_ObjNotNaturalPattern.IsMatch(strNumber) &&
                s_ObjNaturalPattern.IsMatch(strNumber);
        }

        /// <summary>
        /// Returns true if string is a Whole Number (includes 0).
        /// </summary>
        /// <param name="strNumber">The number to test.</param>
        /// <returns>True if string is a Whole Number, false otherwise.</returns>
        public static bool IsWholeNumber(string strNumber)
        {
            if (s_ObjNotWholePattern == null)
            {
                s_ObjNotWholePattern = new Regex("[^0-9]", RegexOptions.Compiled);
            }

            // Only rejects non-digits, so an empty string counts as whole. A null argument throws
            // ArgumentNullException from Regex.
            return !s_ObjNotWholePattern.IsMatch(strNumber);
        }

        /// <summary>
        /// Returns true if string is an Integer.
        /// </summary>
        /// <param name="strNumber">The number to test..</param>
        /// <returns>True if string is an Integer, false otherwise.</returns>
        public static bool IsInteger(string strNumber)
        {
            if (s_ObjIntPattern == null)
            {
                s_ObjNotIntPattern = new Regex("[^0-9-]", RegexOptions.Compiled);
                // Anchored: an optional single leading minus followed by at least one digit, e.g.
                // "-12" passes, "1-2" and "-" fail.
                s_ObjIntPattern = new Regex("^-[0-9]+$|^[0-9]+$", RegexOptions.Compiled);
            }

            return !s_ObjNotIntPattern.IsMatch(strNumber) &&
                s_ObjIntPattern.IsMatch(strNumber);
        }

        /// <summary>
        /// Returns true if string is a positive Number.
        /// </summary>
        /// <param name="strNumber">The number to test.</param>
        /// <returns>True if string is a positive Number, false otherwise.</returns>
        public static bool IsPositiveNumber(string strNumber)
        {
            if (s_ObjPositivePattern == null)
            {
                s_ObjNotPositivePattern = new Regex("[^0-9.]", RegexOptions.Compiled);
                // The second alternative is anchored only at the end. The separate two-dot check
                // is what rejects "1.2.3".
                s_ObjPositivePattern = new Regex("^[.][0-9]+$|[0-9]*[.]*[0-9]+$", RegexOptions.Compiled);
                // The same pattern is also created by IsNumber; either method may create it first,
                // with the same result.
                s_ObjTwoDotPattern = new Regex("[0-9]*[.][0-9]*[.][0-9]*", RegexOptions.Compiled);
            }

            return !s_ObjNotPositivePattern.IsMatch(strNumber) &&
                s_ObjPositivePattern.IsMatch(strNumber) &&
                !s_ObjTwoDotPattern.IsMatch(strNumber);
        }

        /// <summary>
        /// Returns true if string is an Number.
        /// </summary>
        /// <param name="strNumber">The number to test.</param>
        /// <returns>True if string is an Number, false otherwise.</returns>
        public static bool IsNumber(string strNumber)
        {
            if (s_ObjTwoMinusPattern == null)
            {
                s_ObjNotNumberPattern = new Regex("[^0-9.-]", RegexOptions.Compiled);
                s_ObjTwoDotPattern = new Regex("[0-9]*[.][0-9]*[.][0-9]*", RegexOptions.Compiled);
                s_ObjTwoMinusPattern = new Regex("[0-9]*[-][0-9]*[-][0-9]*", RegexOptions.Compiled);
                // Accepts forms such as "-5", ".5", "-.5", "1.5" and "5". A lone "-" fails,
                // because the first branch needs a final digit and the second needs an optional
                // sign followed by at least one digit.
                s_ObjNumberPattern = new Regex("(^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$)|(^[-]?[0-9]+$)",
                    RegexOptions.Compiled);
            }

            return !s_ObjNotNumberPattern.IsMatch(strNumber) &&
                !s_ObjTwoDotPattern.IsMatch(strNumber) &&
                !s_ObjTwoMinusPattern.IsMatch(strNumber) &&
                s_ObjNumberPattern.IsMatch(strNumber);
        }

        /// <summary>
        /// Returns true if string contains only letters.
        /// </summary>
        /// <param name="strToCheck">The string to test.</param>
        /// <returns>True if string contains only letters, false otherwise.</returns>
        public static bool IsAlpha(string strToCheck)
        {
            if (s_ObjAlphaPattern == null)
            {
                // Only ASCII letters count; accented letters fail. An empty string passes.
                s_ObjAlphaPattern = new Regex("[^a-zA-Z]", RegexOptions.Compiled);
            }

            return !s_ObjAlphaPattern.IsMatch(strToCheck);
        }

        /// <summary>
        /// Returns true if string contains only letters and numbers.
        /// </summary>
        /// <param name="strToCheck">The string to test.</param>
        /// <returns>True if string contains only letters and numbers, false otherwise.</returns>
        public static bool IsAlphaNumeric(string strToCheck)
        {
            if (s_ObjAlphaNumericPattern == null)
            {
                s_ObjAlphaNumericPattern = new Regex("[^a-zA-Z0-9]", RegexOptions.Compiled);
            }

            return !s_ObjAlphaNumericPattern.IsMatch(strToCheck);
        }

        /// <summary>
        /// This function is used to check if the string <c>s</c> is a valid number. It
        /// also check for a valid format without having to worry about exceptions.
        /// The mehod shall always return NumberFormatError.None if 
        /// Decimal.TryParse(s, style, mb.Decimal[Ext]Props.FormatSpec, out ignored)
        /// returns true bzw. weither no exceptions are thrown if same parameters
        /// are applied to Decimal.Parse(string, NumberStyles, IFormatProvider).
        /// This method can be used to check initial input bzw. values for items
        /// whose values will be calculated in the runtime while 
        /// Decimal.TryParse(s, style, mb.Decimal[Ext]Props.FormatSpec, out ignored)
        /// could result in a false positive for items with not initialized value
        /// property.
        /// </summary>
        /// <param name="s">The String value to be validated.</param>
        /// <param name="style">NumberStyle to check.</param>
        /// <param name="formatInfo">The format information to be used. If null, the current culture is used.</param>
        /// <returns>The detected format error, or NumberFormatError.None if the string is valid.</returns>
        public static NumberFormatError ValidateNumber(string s, NumberStyles style, NumberFormatInfo formatInfo)
        {
            // Null and empty both give NoDigits. Otherwise the steps run in parse order (leading
            // white, sign, digits, exponent, trailing white), and each step advances the shared
            // index.
            if (string.IsNullOrEmpty(s))
            {
                return NumberFormatError.NoDigits;
            }

            NumberFormatError result = NumberFormatError.None;
            int index = 0;

            char[] charsInInput = s.ToCharArray();

            // Check leading whitespaces
            result = CheckStringForCorrectUsageOfLeadingWhiteSpace(style, result, charsInInput, ref index);
            if (result != NumberFormatError.None)
            {
                return result;
            }


            // The culture is resolved only after leading whitespace, because that step does not
            // need it.
            if (formatInfo == null)
            {
                formatInfo = CultureInfo.CurrentCulture.NumberFormat;
            }

            // Check for/skip leading sign
            result = CheckForCorrectUsageOfLeadingSign(style, result, charsInInput, formatInfo, ref index);
            if (result != NumberFormatError.None)
            {
                return result;
            }


            result = CheckStringForCorrectUsageOfDigits(style, formatInfo, result, charsInInput, ref index);
            if ((result != NumberFormatError.None))
            {
                return result;
            }

            result = CheckStringForCorrectUsageOfExponentOfAFloat(style, result, charsInInput, formatInfo, ref index);
            if (result != NumberFormatError.None)
            {
                return result;
            }

            result = CheckStringForCorrectUsageOfTrailingWhiteSpace(style, result, charsInInput, ref index);
            if (result != NumberFormatError.None)
            {
                return result;
            }

            // Any characters left unconsumed, e.g. a trailing currency symbol or a second sign,
            // make the whole string a Format error.
            if ((result == NumberFormatError.None) && (index != charsInInput.Length))
            {
                result = NumberFormatError.Format;
            }

            return result;
        }

        #endregion

        #region private methods

        /// <summary>
        /// This method checks for the correct usage of leading whitespaces.
        /// </summary>
        private static NumberFormatError CheckStringForCorrectUsageOfLeadingWhiteSpace(NumberStyles style, NumberFormatError result, char[] str, ref int parseIndex)
        {
            // GetCharAt returns '\0' past the end. '\0' is not whitespace, so the loops stop at
            // the end of the array.
            char ch = GetCharAt(str, parseIndex);

            if (char.IsWhiteSpace(ch))
            {
                if ((style & NumberStyles.AllowLeadingWhite) == 0)
                {
                    result = NumberFormatError.LeadingWhite;
                    return result;
                }
                do
                {
                    parseIndex++;
                    ch = GetCharAt(str, parseIndex);
                } while (char.IsWhiteSpace(ch));
            }
            return result;
        }

        /// <summary>
        /// This method checks for the correct usage of a leading sign.
        /// </summary>
        /// <returns>The resulting error state.</returns>
        private static NumberFormatError CheckForCorrectUsageOfLeadingSign(NumberStyles style, NumberFormatError result, char[] str, 
            NumberFormatInfo formatInfo, ref int parseIndex)
        {
            int newIndex;
            var posLeadingSignStr = formatInfo.PositiveSign;
            var negLeadingSignStr = formatInfo.NegativeSign;
            // ReSharper disable once UnusedVariable
            var ch = GetCharAt(str, parseIndex);

            // Sign strings are compared ordinally at the current position. A string with neither
            // sign is left untouched.
            if (!CompareStringAt(str, parseIndex, posLeadingSignStr, out newIndex)
                && (!CompareStringAt(str, parseIndex, negLeadingSignStr, out newIndex)))
            {
                return result;
            }
            if ((style & NumberStyles.AllowLeadingSign) == 0)
            {
                result = NumberFormatError.LeadingSign;
            }
            else
            {
                parseIndex = newIndex;
            }
            return result;

        }

        /// <summary>
        /// This method checks for the correct usage of digits.
        /// </summary>
        private static NumberFormatError CheckStringForCorrectUsageOfDigits(NumberStyles style, NumberFormatInfo formatInfo, NumberFormatError result, char[] str, ref int parseIndex)
        {
            var decimalSep = formatInfo.NumberDecimalSeparator;
            var groupSep = formatInfo.NumberGroupSeparator;

            bool inDigit = false;
            bool foundDecPoint = false;
            int newIndex;

            while (parseIndex < str.Length)
            {
                char ch = GetCharAt(str, parseIndex);
                // char.IsNumber also accepts non-ASCII numerics such as superscripts. Hex letters
                // count as digits only when AllowHexSpecifier is set.
                if (char.IsNumber(ch) || ((style & NumberStyles.AllowHexSpecifier) != 0 && (((ch >= 'a') 
                    && (ch <= 'f')) || (((ch >= 'A') && (ch <= 'F'))))))
                {
                    inDigit = true;
                }
                else
                {
                    if (((style & NumberStyles.AllowDecimalPoint) != 0) 
                            && (!foundDecPoint && CompareStringAt(str, parseIndex, decimalSep, out newIndex)))
                    {
                        // CompareStringAt returns the index past the separator. Minus one offsets
                        // the shared increment at the end of the loop.
                        parseIndex = newIndex - 1;
                        foundDecPoint = true;
                    }
                    else
                    {
                        // A group separator is accepted only after at least one digit and before
                        // any decimal point, e.g. "1,000.5" is valid but ",100" and "1.0,0" stop
                        // at the comma.
                        if (((style & NumberStyles.AllowThousands) == 0) || !inDigit || foundDecPoint
                                || !CompareStringAt(str, parseIndex, groupSep, out newIndex))
                        {
                            break;
                        }
                        parseIndex = newIndex - 1;
                    }
                }
                parseIndex++;
            }

            // A bare separator such as "." therefore gives NoDigits.
            if (!inDigit)
            {
                result = NumberFormatError.NoDigits;
            }

            return result;
        }

        /// <summary>
        /// This method checks for the correct usage of exponential and of a mantissa.
        /// </summary>
        private static NumberFormatError CheckStringForCorrectUsageOfExponentOfAFloat(NumberStyles style, NumberFormatError result, char[] str,
            NumberFormatInfo formatInfo, ref int parseIndex)
        {
            int newIndex;
            var posLeadingSignStr = formatInfo.PositiveSign;
            var negLeadingSignStr = formatInfo.NegativeSign;

            char ch = GetCharAt(str, parseIndex);

            // Without AllowExponent an 'e' is left unconsumed and later yields Format.
            if (((ch != 'E') && (ch != 'e')) || ((style & NumberStyles.AllowExponent) == 0))
            {
                return result;
            }

            parseIndex++;
            ch = GetCharAt(str, parseIndex);
            if (CompareStringAt(str, parseIndex, posLeadingSignStr, out newIndex)
                        || CompareStringAt(str, parseIndex, negLeadingSignStr, out newIndex))
            {
                parseIndex = newIndex;
                ch = GetCharAt(str, parseIndex);
            }
            // An exponent marker with nothing after it, e.g. "1e" or "1e-", is Partial. Any other
            // non-digit after it is Format.
            if (char.IsNumber(ch))
            {
                do
                {
                    parseIndex++;
                    ch = GetCharAt(str, parseIndex);
                }
                while (char.IsNumber(ch));
            }
            else if (parseIndex == str.Length)
            {
                result = NumberFormatError.Partial;
            }
            else
            {
                result = NumberFormatError.Format;
            }
            return result;
        }

        /// <summary>
        /// This method checks for the correct usage of trailing whitespaces.
        /// </summary>
        private static NumberFormatError CheckStringForCorrectUsageOfTrailingWhiteSpace(NumberStyles style, NumberFormatError result,
            char[] str, ref int parseIndex)
        {
            char ch = GetCharAt(str, parseIndex);

            if (char.IsWhiteSpace(ch))
            {
                // Whitespace only counts as trailing once the number has been parsed. Whitespace
                // followed by more text still fails the final length check.
                if ((style & NumberStyles.AllowTrailingWhite) == 0)
                {
                    result = NumberFormatError.TrailingWhite;
                    return result;
                }
                do
                {
                    parseIndex++;
                    ch = GetCharAt(str, parseIndex);
                } while (char.IsWhiteSpace(ch));
            }
            return result;
        }

        private static char GetCharAt(char[] array, int index)
        {
            if (index <= -1 || index >= array.Length)
            {
                // Out-of-range reads return '\0' so callers can peek past the end without a bounds
                // check.
                return new char();
            }
            return array[index];
        }

        private static bool CompareStringAt(char[] array, int index, string str, out int newIndex)
        {
            newIndex = index;

            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            // A match must fit entirely within the array. newIndex stays at index on every
            // failure, so callers may use it only after a true result.
            if (index < 0 || index + str.Length > array.Length)
            {
                return false;
            }

            for (int i = 0; i < str.Length; i++)
            {
                if (array[index + i] != str[i])
                {
                    return false;
                }
            }
            newIndex = index + str.Length;
            return true;
        }
        #endregion
    }
}
