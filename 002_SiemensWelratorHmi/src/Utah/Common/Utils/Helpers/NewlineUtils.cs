using System;
using System.Text;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
	public class NewlineUtils
	{
		#region newline constants
		/// <summary>
		/// The internal model newline character can only consist of '\n' (Linux)
		/// </summary>
		private const string INTERNAL_NEWLINE = "\n";

		/// <summary>
		/// This is a static field, not a constant, because Environment.NewLine is only known at run
		/// time.
		/// </summary>
		private static string EXTERNAL_NEWLINE = Environment.NewLine;

		/// <summary>
		/// The display newline character '¶' that will be used in all display components of the hmi
		/// </summary>
		public const string DISPLAY_NEWLINE = "¶";

		#endregion newline constants
		#region methods
		/// <summary>
		/// Replaces the display newline character by the external newline character for windows
		/// </summary>
		/// <param name="text"></param>
		/// <returns>the text with replaced newline characters</returns>
		public static string ReplaceDisplayNewlineByExternalNewline(string text)
		{
			if ( text == null )
			{
				throw new System.ArgumentNullException("text", "Parameter string text is null");
			}
			return text.Replace(DISPLAY_NEWLINE, EXTERNAL_NEWLINE);
		}

		/// <summary>
		/// Replaces any newline character by the display newline character for the displaying
		/// component
		/// </summary>
		/// <param name="text"></param>
		/// <returns>the text with replaced newline characters</returns>
		public static string ReplaceAnyNewlineByDisplayNewline(string text)
		{
			return ReplaceAnyNewline(text, DISPLAY_NEWLINE);
		}

		/// <summary>
		/// replaces display newline character by the internal newline character.      
		/// </summary>
		/// <param name="text"></param>
		/// <returns>the text with replaced newline characters</returns>
		public static string ReplaceDisplayNewlineByInternalNewline(string text)
		{
			if ( text == null )
			{
				throw new System.ArgumentNullException("text", "Parameter string text is null");
			}
			return text.Replace(DISPLAY_NEWLINE, INTERNAL_NEWLINE);
		}

		/// <summary>
		/// Replaces any newline character by the internal newline character
		/// </summary>
		/// <param name="text"></param>
		/// <returns>the text with replaced newline characters</returns>
		public static string ReplaceAnyNewlineByInternalNewline(string text)
		{
			return ReplaceAnyNewline(text, INTERNAL_NEWLINE);
		}

		/// <summary>
		/// Replaces internal newline character by the external newline character for windows
		/// </summary>
		/// <param name="text"></param>
		/// <returns>the text with replaced newline characters</returns>
		public static string ReplaceInternalNewlineByExternalNewline(string text)
		{
			if ( text == null )
			{
				throw new System.ArgumentNullException("text", "Paramerer string text is null");
			}
			return text.Replace(INTERNAL_NEWLINE, EXTERNAL_NEWLINE);
		}

		/// <summary>
		/// Replaces any newline-Character by a given String
		/// </summary>
		/// <param name="text"></param>
		/// <param name="replaceBy"></param>
		/// <returns>the text with replaced newline characters</returns>
		public static string ReplaceAnyNewline(string text, string replaceBy) 
		{
			if(replaceBy == null)
			{
				throw new System.ArgumentNullException("replaceBy", "Parameter string replaceBy is null");
			}

			// A null text gives null instead of throwing; only replaceBy is checked.
			string result = null;
			// the length of the String to replace the linebreaks by
			int length = replaceBy.Length;
			// the first char of the String to replace the linebreaks in order
			// to know if newline character should be replaced at all.
			char firstChar = (length > 0) ? replaceBy[0] : '\0';

			if(text != null)
			{
				StringBuilder newString = new StringBuilder();
				for(int i = 0; i < text.Length; i++)
				{
					switch(text[i])
					{
						// conditions are to check if the replaceBy-string doesn't
						// begin with the newlineChar, to check if the replaceBy-String
						// shouldn't be replaced at all
						// if started by the \r it will skip the \n, so we need to 
						// increment the position i
						case '\r':
							// If replaceBy begins at this CR, as with "\r\n" replaced by "\r\n",
							// the index is moved past it so it is not replaced again; the
							// following test then also skips an LF.
							if((firstChar == '\r') && text.Substring(i).StartsWith(replaceBy))
							{
								// increment position of i
								i += (length - 1);
							}
							// ensure that \r\n is handled as one newline and not converted to two
							if( (text.Length > i + 1) && (text[i + 1] == '\n') )
							{
								// For example, "a\r\nb" with "¶" gives "a¶b", not "a¶¶b".
								i++;
							}
							newString.Append(replaceBy);
							break;
						// A vertical tab also counts as a line break and becomes replaceBy.
						case '\v':
							if((firstChar == '\v') && text.Substring(i).StartsWith(replaceBy))
							{
								// increment position of i
								i += (length - 1);
							}
							newString.Append(replaceBy);
							break;
						// the same for the following '\n'
						case '\n':
							if((firstChar == '\n') && text.Substring(i).StartsWith(replaceBy))
							{
								// increment position of i
								i += (length - 1);
							}
							newString.Append(replaceBy);
							break;
						default:
							newString.Append(text[i]);
							break;
					}
				}
				result = newString.ToString();
			}
			return result;
		}
		#endregion methods
	}
}
