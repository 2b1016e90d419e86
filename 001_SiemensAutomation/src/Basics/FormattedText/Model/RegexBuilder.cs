/*
 * Turns a search pattern with '?' and '*' wildcards into a Regex for FormattedString's wildcard
 * and whole-word search. The pattern goes through a fixed pipeline: wildcards are swapped for
 * marker words, and the rest is escaped so it matches literally. The markers then become regex
 * syntax, the result is grouped, and word-boundary anchors are added when requested. The
 * StringComparison picks the regex options.
 */
using System;
using System.Text.RegularExpressions;

namespace Siemens.Automation.Basics.FormattedText.Model
{
    internal static class RegexBuilder
    {
        /// <summary>
        /// Marker text appended to the placeholder words; the escape step must leave it unchanged
        /// so RestoreWildcards can find it again.
        /// </summary>
        private const string s_RandomGuid = "0877E8D6DE7E4EDA8C337E01264447F5";

        internal static Regex WildcardToRegex(string pattern, StringComparison comparisonType, bool wholeWordsOnly)
        {
            string patternAsRegex = WildcardToRegexSring(pattern, wholeWordsOnly);
            RegexOptions comparisonOptions = StringComparisonToRegExOptions(comparisonType);
            return new Regex(patternAsRegex, comparisonOptions);
        }

        private static string WildcardToRegexSring(string wildcardPattern, bool wholeWordsOnly)
        {
            string pattern = wildcardPattern.WildcardToRegex();
            return wholeWordsOnly ? pattern.WrapIntoWordBoundaryAnchors() : pattern;
        }

        private static string WrapIntoWordBoundaryAnchors(this string pattern)
        {
            return @"\b" + pattern + @"\b";
        }

        private static string WrapIntoBrackets(this string pattern)
        {
            return "(" + pattern + ")";
        }

        /// <summary>
        /// The order matters: escaping first would turn '*' into '\*' and the wildcard would be
        /// lost. For example, "a?b*" becomes "(a.b.*)".
        /// </summary>
        private static string WildcardToRegex(this string pattern)
        {
            return pattern
                .PreserveWildcardsFromEscaping()
                .EscapeRegexCharacters()
                .RestoreWildcards()
                .WrapIntoBrackets();
        }

        private static string EscapeRegexCharacters(this string pattern)
        {
            return Regex.Escape(pattern);
        }

        private static string PreserveWildcardsFromEscaping(this string patern)
        {
            return patern.Replace("?", "Question" + s_RandomGuid).Replace("*", "Asterisk" + s_RandomGuid);
        }

        private static string RestoreWildcards(this string patern)
        {
            // '?' becomes ".", so it matches exactly one char; '*' becomes ".*",
            // which is greedy and stops at a newline.
            return patern.Replace("Question" + s_RandomGuid, ".").Replace("Asterisk" + s_RandomGuid, ".*");
        }

        /// <summary>
        /// Culture-specific and ordinal comparisons both map to the default options, so only
        /// case-insensitivity and CultureInvariant carry over. Unlisted values throw, and Find
        /// passes that exception on to its caller.
        /// </summary>
        private static RegexOptions StringComparisonToRegExOptions(StringComparison comparisonType)
        {
            switch (comparisonType)
            {
                case StringComparison.CurrentCulture:
                    return RegexOptions.None;
                case StringComparison.CurrentCultureIgnoreCase:
                    return RegexOptions.IgnoreCase;
                case StringComparison.InvariantCulture:
                    return RegexOptions.CultureInvariant;
                case StringComparison.InvariantCultureIgnoreCase:
                    return RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
                case StringComparison.Ordinal:
                    return RegexOptions.None;
                case StringComparison.OrdinalIgnoreCase:
                    return RegexOptions.IgnoreCase;
                default:
                    throw new ArgumentOutOfRangeException("comparisonType");
            }
        }
    }
}
