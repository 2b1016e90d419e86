using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	/// <summary>
	/// A helper class to to find and replace using regular expressions
	/// </summary>
	public class FindReplaceRegularExpression
	{
		/// <summary>
		/// Regular expression translated from the find text,
		/// the wildcards, and the all management, including substitution backreferences.
		/// </summary>
		private Regex m_RegularExpression;
		/// <summary>
		/// The Find Text. 
		/// Be sure to set the UseWildcards, WholeWordsOnly and MatchCase flags before or after.
		/// </summary>
		private string m_FindText;
		/// <summary>
		/// Requires the specified strings to be whole words. 
		/// </summary>
		private bool m_WholeWordsOnly;
		/// <summary>
		/// Distinguishes between upper- and lower-case. 
		/// </summary>
		private bool m_MatchCase = true;
		/// <summary>
		/// Uses wildcard characters in the specified string. 
		/// </summary>
		private bool m_UseWildCards = true;
		/// <summary>
		/// Pattern matching occurs from right to left.
		/// </summary>
		private bool m_RightToLeft;
		/// <summary>
		/// Current number of question marks in the find pattern. 
		/// Used as a back-reference in replacements. 
		/// This class assume it's run in a thread-safe manner.
		/// </summary>
		private int m_NumberOfQuestionMarksInFindPattern;
		/// <summary>
		/// Current number of asterisks in the find pattern. 
		/// Used as a back-reference in replacements. 
		/// </summary>
		private int m_NumberOfStarsInFindPattern;

		/// <summary>
		/// Should find the find text
		/// </summary>
		public string FindText
		{
			get { return m_FindText; }
			set
			{
				if(value != m_FindText)
				{
					// It could be another find text; destroy the
					// regular expression
					m_RegularExpression = null;
					m_FindText = value;
				}
			}
		}

		/// <summary>
		/// Requires the specified strings to be whole words. 
		/// </summary>
		public bool WholeWordsOnly
		{
			get { return m_WholeWordsOnly; }
			set
			{
				if(value != m_WholeWordsOnly)
				{
					// The regular expression is outdated
					m_RegularExpression = null;
					m_WholeWordsOnly = value;
				}
			}
		}
		/// <summary>
		/// Distinguishes between upper-/lower-case
		/// </summary>
		public bool MatchCase
		{
			get { return m_MatchCase; }
			set
			{
				if(value != m_MatchCase)
				{
					// The regular expression is outdated
					m_RegularExpression = null;
					m_MatchCase = value;
				}
			}
		}

		/// <summary>
		/// Wild cards will be translated into corresponding
		/// regular expression syntax
		/// </summary>
		public bool UseWildcards
		{
			get { return m_UseWildCards; }
			set
			{
				if(value != m_UseWildCards)
				{
					m_RegularExpression = null;
					m_UseWildCards = value;
				}
			}
		}
		/// <summary>
		/// Pattern matching occurs from right to left.
		/// </summary>
		public bool RightToLeft
		{
			get { return m_RightToLeft; }
			set
			{
				if(value != m_RightToLeft)
				{
					m_RegularExpression = null;
					m_RightToLeft = value;
				}
			}
		}



		/// <summary>
		/// Standard constructor. Initializes with default values, see the
		/// field definitions.
		/// </summary>
		public FindReplaceRegularExpression()
		{
		}

		/// <summary>
		/// Constructor to specify initializing values
		/// </summary>
		/// <param name="findText"></param>
		/// <param name="wholeWordOnly"></param>
		/// <param name="matchCase"></param>
		/// <param name="useWildcards"></param>
		public FindReplaceRegularExpression( string findText, bool wholeWordOnly, bool matchCase, bool useWildcards )
		{
			m_FindText = findText;
			m_WholeWordsOnly = wholeWordOnly;
			m_MatchCase = matchCase;
			m_UseWildCards = useWildcards;
		}

		/// <summary>
		/// Check if the given string is a match for the given search support
		/// </summary>
		/// <param name="checkText"></param>
		public bool CheckMatch( string checkText )
		{
			// CheckMatch passes a null checkText straight to IsMatch, which throws
			// ArgumentNullException; the overloads with startPos test for null first.
			if(RegularExpression != null)
			{
				if(RegularExpression.IsMatch(checkText))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Check if the given string is a match for the given search support
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="findText">The new find text to be used</param>
		public bool CheckMatch( string checkText, string findText )
		{
			FindText = findText;
			return CheckMatch(checkText);
		}

		/// <summary>
		/// Check if the given string is a match for the given search support
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="matchIndex">The position where the match occures</param>
		/// <param name="matchLength">The length of the matched string</param>
		public bool CheckMatch( string checkText, out int matchIndex, out int matchLength )
		{
			return CheckMatch(checkText, 0, out matchIndex, out matchLength);
		}

		/// <summary>
		/// Check if the given string is a match for the given search support
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="startPos">The position in the check text at which the matching should start</param>
		/// <param name="matchIndex">The position where the match occures</param>
		/// <param name="matchLength">The length of the matched string</param>
		public bool CheckMatch( string checkText, int startPos, out int matchIndex, out int matchLength )
		{
			if ( RegularExpression != null )
			{
				// startPos equal to the length is allowed, so an empty match at the end of the
				// text can still be found.
				if ( checkText != null &&
					startPos <= checkText.Length )
				{
					// IsMatch and then Match run the expression twice; only Match supplies the
					// index and length.
					if ( RegularExpression.IsMatch(checkText, startPos) )
					{
						Match match = RegularExpression.Match(checkText, startPos);
						matchIndex = match.Index;
						matchLength = match.Length;
						return true;
					}
				}
			}
			// On failure both out values are 0, which is also a valid index, so callers must check
			// the return value.
			matchIndex = 0;
			matchLength = 0;
			return false;
		}


		/// <summary>
		/// Check if the given string is a match for the given search support
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="startPos">The position in the check text at which the matching should start</param>
		/// <param name="length">The number of positions in the subject to search.</param>
		/// <param name="matchIndex">The position where the match occures</param>
		/// <param name="matchLength">The length of the matched string</param>
		public bool CheckMatch( string checkText, int startPos, int length, out int matchIndex, out int matchLength )
		{
			// The length argument is not checked here; Regex.Match throws if startPos plus length
			// is past the end of the text.
			if ( RegularExpression != null && checkText != null	&&
				startPos <= checkText.Length )
			{
				Match match = RegularExpression.Match(checkText, startPos, length);

				if (match.Success)
				{
					matchIndex = match.Index;
					matchLength = match.Length;
					return true;
				}
			}
			matchIndex = 0;
			matchLength = 0;
			return false;
		}

		/// <summary>
		/// Check if the given string is a match for the given search support
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="findText">The new find text to be used</param>
		/// <param name="matchIndex">The position where the match occures</param>
		/// <param name="matchLength">The length of the matched string</param>
		public bool CheckMatch( string checkText, string findText, out int matchIndex, out int matchLength )
		{
			FindText = findText;
			return CheckMatch(checkText, 0, out matchIndex, out matchLength);
		}

		/// <summary>
		/// Replace the given string with the replacement (also in Wildcard syntax)
		/// according to the find/replace criteria stated. Note that it replacess
		/// ALL occurances of the finsString!
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="replacementText"></param>
		public string Replace( string checkText, string replacementText )
		{
			if(RegularExpression != null)
			{
				string replacementString = PrepareBackrefInReplacementString(replacementText);
				// A null replacementText throws NullReferenceException in
				// PrepareBackrefInReplacementString before any replacement is done.
				return RegularExpression.Replace(checkText, replacementString);
			}
			return checkText;
		}


		/// <summary>
		/// Replace the given string with the replacement (also in Wildcard syntax)
		/// according to the find/replace criteria stated. Note that it replacess
		/// ALL occurances of the finsString!
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="replacementText"></param>
		/// <param name="count">The maximum number of possible replacements.</param>
		/// <param name="startPos">The position in the input string where replacement operations begin</param>
		public string Replace( string checkText, string replacementText, int count, int startPos )
		{
			if(RegularExpression != null &&
				checkText != null &&
				startPos <= checkText.Length)
			{
				string replacementString = PrepareBackrefInReplacementString(replacementText);
				// count -1 replaces every occurrence from startPos on; text before startPos is
				// returned unchanged.
				return RegularExpression.Replace(checkText, replacementString, count, startPos);
			}
			return checkText;
		}
 
		/// <summary>
		/// Replace the given string with the replacement (also in Wildcard syntax)
		/// according to the find/replace criteria stated. Note that it replacess
		/// ALL occurances of the finsString!
		/// </summary>
		/// <param name="checkText"></param>
		/// <param name="findText">The new find text to be used</param>
		/// <param name="replacementText"></param>
		public string Replace( string checkText, string findText, string replacementText )
		{
			FindText = findText;
			return Replace(checkText, replacementText);
		}

		/// <summary>
		/// Initializes (on demand) a regular expressions based on the finding
		/// parameters set and the given find text.
		/// </summary>
		private Regex RegularExpression
		{
			get
			{
				// Built lazily on first use and cached until FindText or one of the flags changes
				// to a different value.
				if(m_RegularExpression == null)
				{
					// The escaping below covers \ ( ) [ { + ^ $ | . but not ] or }; an unpaired
					// one of those is literal in .NET patterns anyway. The backslash must be
					// escaped first, or the backslashes added for the other characters would be
					// doubled.
					StringBuilder patternBuilder = new StringBuilder(FindText);
					// Escape special characters, so they will not be interpreted
					// later on by the RE pattern interpreter
					patternBuilder.Replace(@"\", @"\\");
					patternBuilder.Replace(@"(", @"\(");
					patternBuilder.Replace(@")", @"\)");
					patternBuilder.Replace(@"[", @"\[");
					patternBuilder.Replace(@"{", @"\{");
					patternBuilder.Replace(@"+", @"\+");
					patternBuilder.Replace(@"^", @"\^");
					patternBuilder.Replace(@"$", @"\$");
					patternBuilder.Replace(@"|", @"\|");
					patternBuilder.Replace(@".", @"\.");

					// ConvertWildcards also refreshes the star and question mark counts that
					// PrepareBackrefInReplacementString reads, so a Replace must always use the
					// pattern built here; every setter clears the cached expression for this
					// reason.
					if(UseWildcards)
          
          {
						// Convert wildcard characters into their 
						// regular expression counterparts
						patternBuilder = ConvertWildcards(patternBuilder);

						// Note: m_NumberOfStarsInFindPattern and 
						// m_NumberOfQuestionMarksInFindPattern now updated
					}
					else
					{
						// Assume all occurances of "*" and "?" in find text
						// is really the characters "*" and "?" and not
						// interpreted as wildcards!
						patternBuilder.Replace("?", @"\?");
						patternBuilder.Replace("*", @"\*");
					}

					// \b only matches at a word boundary, so a find text that starts or ends with
					// a non-word character such as "-" needs a word character next to it to match
					// at all.
					if(WholeWordsOnly)
					{
						// Specially whole word regular expression in interest of
						// SearchReplace
						patternBuilder.Insert(0, @"\b");
						patternBuilder.Append(@"\b");
					}

					string regularExpressionPattern = patternBuilder.ToString();
					// Create the regular expression
					RegexOptions regexOptions = RegexOptions.None;
					if(!MatchCase)
					{
						regexOptions |= RegexOptions.IgnoreCase;
					}
					if(RightToLeft)
					{
						regexOptions |= RegexOptions.RightToLeft;
					}

					// A find text with unbalanced characters not escaped above can make this
					// constructor throw ArgumentException, and it is thrown from inside the
					// getter.
					m_RegularExpression = new Regex(regularExpressionPattern, regexOptions);

				}
				return m_RegularExpression;
			}
		}

		/// <summary>
		/// Replaces the wildcards used in the replacement text by back references
		/// to the corresponding capture groups of the find pattern.
		/// </summary>
		/// <remarks>
		/// The find pattern is rewritten by ConvertWildcards into named capture
		/// groups "q(n)" and "s(n)", where "(n)" is the number of the corresponding
		/// question mark or star occurance in the source. Thereby "${q1}" is a back
		/// reference to the first question mark in the source pattern, and "${s1}"
		/// to the first star in the source pattern etc.
		/// </remarks>
		/// <param name="replacement"></param>
		private string PrepareBackrefInReplacementString( string replacement )
		{
			int numberOfQuestionMarks = 0;
			int numberOfStars = 0;
			StringBuilder textReplacement = new StringBuilder();

			for(int i = 0; i < replacement.Length; i++)
			{
				char ch = replacement[i];

				if(ch == '*')
				{
					if(UseWildcards)
					{
						// For example, find "a*b" and replacement "*x*" give "${s1}x": the second
						// star has no group to refer to and is dropped.
						if(++numberOfStars > m_NumberOfStarsInFindPattern)
						{
							// We have more stars in the replacement string than in the
							// find pattern
							// Note: This is not an error, since it is allowed to match no characters with
							// a "*", which means that a "*" in the replacement may safely be discarded.
							continue;
						}
						textReplacement.Append(@"${s");
						textReplacement.Append(numberOfStars);
						textReplacement.Append(@"}");						
					}
					else
					{
						// Lose it's special meaning as wildcard, and be interpreted
						// as then usual!
						textReplacement.Append(ch);
					}
				}
				else if(ch == '$')
				{
					// Need to refer back to literal "$" is escaped by an extra "$",
					// so it will NOT be interpreted as a back-reference
					textReplacement.Append(@"$$");
				}
				else if(ch == '?')
				{
					if(UseWildcards)
					{
						// Surplus question marks are dropped the same way, so a replacement never
						// refers to a group that is not in the pattern.
						if(++numberOfQuestionMarks > m_NumberOfQuestionMarksInFindPattern)
						{
							// We have more questions marks in the replacement string than in the
							// find pattern; the surplus question mark is discarded
							continue;
						}
	            
						textReplacement.Append(@"${q");
						textReplacement.Append(numberOfQuestionMarks);
						textReplacement.Append(@"}");
					}
					else
					{
						// Lose it's special meaning as wildcard, and be interpreted
						// as then usual!
						textReplacement.Append(ch);
					}
				}
				else
				{
					textReplacement.Append(ch);
				}
			}
			return textReplacement.ToString();
		}

		/// <summary>
		/// Convert wildcard characters into character classes
		/// </summary>
		/// <param name="pattern"></param>
		/// <returns></returns>
		private StringBuilder ConvertWildcards( StringBuilder pattern )
		{
			int numberOfQuestionMarks = 0;
			int numberOfStars = 0;
			StringBuilder patternReplacement = new StringBuilder();

			for(int i = 0; i < pattern.Length; i++)
			{
				char ch = pattern[i];

				if(ch == '*')
				{
					++numberOfStars;
					// Named groups s1, s2, ... and q1, q2, ... are numbered in order of
					// appearance; PrepareBackrefInReplacementString builds the same names. They
					// cannot match a CR or LF, so a wildcard never crosses a line.
					patternReplacement.Append(@"(?<s");
					patternReplacement.Append(numberOfStars);
					patternReplacement.Append(@">[^\r\n]*)");
				}
				else if(ch == '?')
				{
					++numberOfQuestionMarks;
					patternReplacement.Append(@"(?<q");
					patternReplacement.Append(numberOfQuestionMarks);
					patternReplacement.Append(@">[^\r\n])");
				}
				else
				{
					patternReplacement.Append(ch);
				}
			}
			// Store state for later use in ReplacementString
			m_NumberOfQuestionMarksInFindPattern = numberOfQuestionMarks;
			m_NumberOfStarsInFindPattern = numberOfStars;

			// A find text of only "*" is anchored to the whole input; without the anchors [^\r\n]*
			// would also match the empty string at every position.
			if(pattern.Length == 1 && pattern[0] == '*')
			{
				patternReplacement.Insert(0, '^');
				patternReplacement.Append('$');
			}

			return patternReplacement;
		}
	}
}
