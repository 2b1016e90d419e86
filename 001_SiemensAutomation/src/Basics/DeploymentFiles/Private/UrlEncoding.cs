/*
 * Converts strings to and from a percent-escaped form. Letters, digits, '_' and '.' stay as they
 * are, and every other character becomes '%' followed by hexadecimal digits.
 */
using System;
using System.Globalization;
using System.Text;

namespace Siemens.Automation.Basics.DeploymentFiles.Private
{
    internal static class UrlEncoding
    {
        internal static string UrlEncode(string s)
        {
            StringBuilder builder = new StringBuilder(4096);
            foreach (char c in s)
            {
                // Char.IsLetterOrDigit accepts Unicode letters and digits as well, not only ASCII
                // ones.
                if (Char.IsLetterOrDigit(c)
                    || ("_.".IndexOf(c) != -1))
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append('%');
                    // The following conversion transforms equally fast
                    // English and french windows plattform.
                    int iChar = Convert.ToInt32(c);
                    // Uppercase hex without padding: a space (32) becomes "%20" and '/' (47)
                    // becomes "%2F".
                    builder.Append(string.Format("{00:X}", iChar));
                }
            }

            return builder.ToString();
        }

        internal static string UrlDecode(string s)
        {
            StringBuilder sb = new StringBuilder(4096);
            // Counts characters since the last '%': 1 right after it and 2 after the first hex
            // digit. At 3, the digit before and the digit at the current index are parsed. For
            // example, in "a%2Fb", '%' sets 1, '2' makes 2, and 'F' makes 3, so "2F" is parsed as
            // 47 and '/' is appended before the counter resets.
            int incomingHexValue = 0;
            
            for (int i = 0; i < s.Length; i++)
            {
                if (incomingHexValue >= 1)
                {
                    incomingHexValue++;
                    // add to create a two char string.
                    if (incomingHexValue >= 3)
                    {
                        // the below conversion does not use current culture, so it transforms correctly for english and french 
                        // windows plattforms.
                        byte hex = byte.Parse(s.Substring(i - 1, 2), System.Globalization.NumberStyles.HexNumber);
                        sb.Append(Convert.ToChar(hex));
                        incomingHexValue = 0;
                    }
                }
                else if (s[i] == '%')
                {
                    incomingHexValue = 1;
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
